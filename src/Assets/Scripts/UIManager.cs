/*
 * Finds each UI panel under the scene's "UI Root" object, keeps typed references to them, and
 * keeps one list of them sorted by depth. It also routes back presses and application pauses from
 * SystemManager. Initialize fills every field, so it has to run before any accessor or callback is
 * used. A missing child or component fails at that point. A back press is offered to each panel in
 * turn until one reports that it handled it, and otherwise the exit panel opens.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor;
using PelbeLor.Library.Unity;

public class UIManager : TMonoSingleton<UIManager>
{
 private UITitle m_uiTitle;
 
 public UITitle UITitle
 {
  get {
    return m_uiTitle;
  }
 }
 
 private UIStage m_uiStage;
 
 public UIStage UIStage
 {
  get {
    return m_uiStage;
  }
 }
 
 private UIFade m_uiFade;
 
 public UIFade UIFade
 {
  get {
    return m_uiFade;
  }
 }

 private UIGame m_uiGame;
 
 public UIGame UIGame
 {
  get {
    return m_uiGame;
  }
 }

 private UIPause m_uiPause;
 
 public UIPause UIPause
 {
  get {
    return m_uiPause;
  }
 }
 
 private UIExit m_uiExit;
 
 public UIExit UIExit
 {
  get {
    return m_uiExit;
  }
 }
 
 private UIGameService m_uiGameService;
 
 public UIGameService UIGameService
 {
  get {
    return m_uiGameService;
  }
 }
 
 private UIClear m_uiClear;
 
 public UIClear UIClear
 {
  get {
    return m_uiClear;
  }
 }
 
 private Transform m_uiRoot;
 
 private List<IUI> m_uiList;
 
 private Object m_backPressedLock;
 
 public override void Initialize ()
 {
  m_uiList = new List<IUI>();
  
  m_uiRoot = GameObject.Find("UI Root").transform;
  
  // Of these panels, only the title panel is initialized here.
  m_uiTitle = m_uiRoot.FindChild("UITitle").GetComponent<UITitle>();
  m_uiTitle.Initialize();
  m_uiList.Add(m_uiTitle);
  
  m_uiStage = m_uiRoot.FindChild("UIStage").GetComponent<UIStage>();
  m_uiList.Add(m_uiStage);
  
  m_uiFade = m_uiRoot.FindChild("UIFade").GetComponent<UIFade>();
  m_uiList.Add(m_uiFade);
  
  m_uiGame = m_uiRoot.FindChild("UIGame").GetComponent<UIGame>();
  m_uiList.Add(m_uiGame);
  
  m_uiPause = m_uiRoot.FindChild("UIPause").GetComponent<UIPause>();
  m_uiList.Add(m_uiPause);
  
  m_uiExit = m_uiRoot.FindChild("UIExit").GetComponent<UIExit>();
  m_uiList.Add(m_uiExit);
  
  m_uiGameService = m_uiRoot.FindChild("UIGameService").GetComponent<UIGameService>();
  m_uiList.Add(m_uiGameService);
  
  m_uiClear = m_uiRoot.FindChild("UIClear").GetComponent<UIClear>();
  m_uiList.Add(m_uiClear);

  // The sort is descending by depth: for depths 3 and 1, 1 - 3 = -2, so the depth-3 panel comes
  // first and gets the first chance at a back press.
  m_uiList.Sort(delegate(IUI x, IUI y) {
   return y.GetDepth() - x.GetDepth();
  });
  
  SystemManager.Instance.SetOnBackPressCallback(OnBackPressed);
  SystemManager.Instance.SetOnApplicationPauseCallback(OnApplicationPauseCallback);
 }
 
 public void OnBackPressed()
 {
  // The first panel whose OnBackPressed returns true stops the loop, and the panels after it are
  // not asked.
  foreach(IUI uiBase in m_uiList)
  {
   if(uiBase.OnBackPressed())
   {
    return;
   }
  }

  m_uiExit.Open();
 }
 
 public void OnApplicationPauseCallback(bool pauseStatus)
 {
  // Pausing the application pauses the game only in the in-game state.
  if(GameManager.State.kGame == GameManager.Instance.GetState())
  {
   GameManager.Instance.Pause();
  }
 }
}
