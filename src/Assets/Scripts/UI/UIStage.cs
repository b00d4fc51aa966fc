/*
 * Stage-select panel with a fixed pool of buttons, one per slot on a page, built once in
 * Initialize. Paging reuses the pool by renumbering its buttons rather than creating new ones.
 * UpdateStatus enables buttons up to the next unplayed stage and shows the arrows only when a
 * neighbouring page exists. It must run after SetPage.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class UIStage : UIBase {
 private const string m_kBtStagePrefabPath = "UI/BtStage";
 
 private int m_page;
 
 private int m_firstPage;
 
 private int m_lastPage;
 
 private UIGrid m_gridStage;
 
 private List<UIBtStage> m_btStageList;
 
 private UIButton m_btLeft;
 
 private UIButton m_btRight;
 
 public override void Initialize()
 {
  m_firstPage = 1;
  // Ceiling division. With kMaxStage 50 and kNumStageInPage 12, (50 + 11) / 12 = 5 pages.
  m_lastPage = (LogicConstants.kMaxStage + LogicConstants.kNumStageInPage - 1) / LogicConstants.kNumStageInPage;
  m_btLeft = transform.FindChild("BtLeft").GetComponent<UIButton>();
  m_btRight = transform.FindChild("BtRight").GetComponent<UIButton>();
  
  m_btStageList = new List<UIBtStage>();
  
  m_gridStage = transform.FindChild("GridStage").GetComponent<UIGrid>();
  
  // Stage numbers given here are placeholders; SetPage renumbers them right after.
  for (int i = 1; i <= LogicConstants.kNumStageInPage; i++) 
  {
   var obj = Instantiate(Resources.Load<GameObject>(m_kBtStagePrefabPath)) as GameObject;

   var btStage = obj.GetComponent<UIBtStage>();
   btStage.SetStage(i);
   btStage.transform.parent = m_gridStage.transform;
   btStage.transform.localScale = new Vector3(1, 1, 1);
   
   m_btStageList.Add(btStage);
  }
  
  m_gridStage.repositionNow = true;

  // Page holding the next stage to play. With LastClearStage 12 and 12 stages per page, (12 + 1 +
  // 11) / 12 = 2, so stage 13 is on page 2.
  int page = (UserManager.Instance.LastClearStage() + 1 + LogicConstants.kNumStageInPage - 1) / LogicConstants.kNumStageInPage;        

  // With 50 stages and 12 per page, page 5 gives 60 > 50, so it becomes page 4.
  if(page * LogicConstants.kNumStageInPage > LogicConstants.kMaxStage)
  {
   page --;
  }

  SetPage(page);
  
  m_isInitialized = true;
 }
 
 public void Open()
 {
  checkInitialize();
  UpdateStatus();
  GetComponent<UITweener>().Toggle();
 }
 
 public override void Close()
 {
  checkInitialize();
  GetComponent<UITweener>().Toggle();
 }
 
 /// <summary>
 /// Active only when the tween has moved the panel to local y of exactly 0.
 /// </summary>
 public override bool IsActive()
 {
  return ( 0 == transform.localPosition.y);
 }
 
 public void SetPage(int page)
 {
  int firstStage = LogicConstants.kNumStageInPage * (page - 1) + 1;
  int lastStage = (LogicConstants.kNumStageInPage * page);
  
  for(int i = firstStage; i <= lastStage; i++)
  {
   // The index is i minus the page's first stage, so it runs from 0 to kNumStageInPage - 1.
   var btStage = m_btStageList[i - LogicConstants.kNumStageInPage * (page - 1) - 1];
   btStage.SetStage(i);
  }
  
  m_page = page;
 }
 
 public void ClearBtStage()
 {
  foreach(var btStage in m_btStageList)
  {
   Destroy(btStage.gameObject);
  }
  
  m_btStageList.Clear();
 }
 
 public void UpdateStatus()
 {
  foreach(var btStage in m_btStageList)
  {
   // On a partly filled last page, slots numbered above kMaxStage stay disabled.
   btStage.GetComponent<UIButton>().isEnabled = btStage.Stage <= UserManager.Instance.LastClearStage() + 1 
    && btStage.Stage <= LogicConstants.kMaxStage;
  }

  m_btLeft.gameObject.SetActive(m_page - 1 >= m_firstPage);
  m_btRight.gameObject.SetActive(m_page + 1 <= m_lastPage);
 }
 
 public void OnClickBtBack()
 {
  Close();
  UIManager.Instance.UITitle.Open(); 
 }
 
 public void OnClickBtLeft()
 {
  SetPage(m_page - 1);
  UpdateStatus();
 }
 
 public void OnClickBtRight()
 {
  SetPage(m_page + 1);
  UpdateStatus();
 }
 
 public override bool OnBackPressed()
 {
  if(IsActive())
  {
   OnClickBtBack();
   return true;
  }
  
  return false;
 }
}
