/*
 * Title panel, shown and hidden by toggling its tween. Buttons lead to the stage panel, the
 * game-service panel, purchases, replays and more-apps ads. A back press while it is active opens
 * the exit dialog.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class UITitle : UIBase {

 private GameObject m_soundDisabled;
 
 public override void Initialize()
 {
  m_soundDisabled = transform.FindChild("BtSound/Disabled").gameObject;
  m_soundDisabled.SetActive(!OptionManager.Instance.SoundEnable);

  // Android shows Google Play; every other platform shows Game Center.
  transform.FindChild("BtGameService/LbGameService").GetComponent<UILabel>().text = Application.platform == RuntimePlatform.Android ? "Google Play" : "Game Center";
  
  m_isInitialized = true;
 }

 public void Open()
 {
  checkInitialize();
  GetComponent<UITweener>().Toggle();
 }
 
 public override void Close()
 {
  checkInitialize();
  GetComponent<UITweener>().Toggle();
 }
 
 /// <summary>
 /// As in the stage panel, being active means sitting at local y 0 after the tween.
 /// </summary>
 public override bool IsActive()
 {
  return ( 0 == transform.localPosition.y);
 }

 public void OnClickBtPlay()
 {
  Close();
  UIManager.Instance.UIStage.Open();
 }

 public void OnClickBtMoreApps()
 {
  SPASAdManager.Instance.ShowChartBoostMoreApps();
 }

 public void OnClickBtGameService()
 {
  UIManager.Instance.UIGameService.Open();
 }
 
 public override bool OnBackPressed()
 {
  if(IsActive())
  {
   UIManager.Instance.UIExit.Open();
   return true;
  }
  
  return false;
 }
 
 public void OnClickBtSound()
 {
  OptionManager.Instance.ToggleSound();
  // The marker is re-read from OptionManager after toggling, so it matches the stored setting.
  m_soundDisabled.SetActive(!OptionManager.Instance.SoundEnable);
 }

 public void OnClickBtBuyPremium()
 {
  Application.OpenURL("market://details?id=com.PelbeLor.Stop");
 }

 public void OnClickBtNoAds()
 {
  PurchaseManager.Instance.PurchaseNoAds();
 }

 public void OnClickBtWatch()
 {
  RecordManager.Instance.ShowWatchView();
 }
}
