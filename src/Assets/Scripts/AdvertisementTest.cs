/*
 * Initializes Unity Ads in Awake if the platform supports it; otherwise it only logs a message. It
 * then draws three immediate-mode buttons, each showing an ad from its own zone with the game
 * paused and logging the result when the ad finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;
// UnityEngine.Advertisements을 꼭 사용 선언 해 준다. 

public class AdvertisementTest : MonoBehaviour {

 private void Awake()
 {
  if (Advertisement.isSupported) 
  {
   Advertisement.allowPrecache = true;
   Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
  }
  else 
  {
   Debug.Log("Platform not supported");
  }
 }
 
 void OnGUI()
 {
  // The label only reflects isReady; a click calls Show whether or not an ad is ready.
  if (GUI.Button(new Rect(10,10,200,100), Advertisement.isReady() ? "Show Video Ad" : "Waiting...")) 
  {
   Advertisement.Show("defaultVideoAndPictureZone", new ShowOptions {
    pause = true,
    resultCallback = result => {
     Debug.Log(result.ToString());
    }
   });
  }  
  
  if (GUI.Button(new Rect(10,210,200,100), Advertisement.isReady() ? "Show Picture Ad" : "Waiting...")) 
  {
   Advertisement.Show("pictureZone", new ShowOptions {
    pause = true,
    resultCallback = result => {
     Debug.Log(result.ToString());
    }
   });
  }  
  if (GUI.Button(new Rect(10,410,200,100), Advertisement.isReady() ? "Show Rewarded Ad" : "Waiting...")) 
  {
   Advertisement.Show("rewardedVideoZone", new ShowOptions {
    pause = true,
    resultCallback = result => {
     Debug.Log(result.ToString());
    }
   });
  }  
 }

}
