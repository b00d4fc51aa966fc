/*
 * Pause panel. Open shows it, displays the middle banner ad and pauses the system, and Close
 * undoes all three. Both buttons close the panel first and then either stop or resume the game.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class UIPause : UIBase {
 public override void Initialize ()
 {
  m_isInitialized = true;
 }
 public void Open()
 {
  checkInitialize();
  gameObject.SetActive(true);
  SPASAdManager.Instance.ShowAdMobMiddleBanner();
  SystemManager.Instance.Pause();
 }
 
 public override void Close()
 {
  gameObject.SetActive(false);
  SPASAdManager.Instance.HideAdMobMiddleBanner();
  SystemManager.Instance.Resume();
 }
 
 public override int GetDepth()
 {
  return 2;
 }
 
 /// <summary>
 /// Back press acts like the resume button, but only while the panel is active.
 /// </summary>
 public override bool OnBackPressed()
 {
  if(IsActive())
  {
   OnClickBtResume();
   return true;
  }
  
  return false;
 }
 
 public void OnClickBtPause()
 {
  Close();
  GameManager.Instance.Stop();
 }
 
 public void OnClickBtResume()
 {
  Close();
  GameManager.Instance.Resume();
 }
}
