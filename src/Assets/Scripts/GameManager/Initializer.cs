/*
 * Sets up the app once when its scene object starts. It logs device information, stops the screen
 * from sleeping and applies the frame rate. It then creates the ad, purchase, system, option,
 * share, touch and record managers, and enables analytics and game services according to the
 * inspector flags. The order matters: initPurchase uses PurchaseManager.Instance, which only
 * exists after initDefaultManager has called PurchaseManager.Create.
 */
using UnityEngine;
using System;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
	public class Initializer : MonoBehaviour {
    /// <summary>
    /// Copied into Application.targetFrameRate in Start; changing it later has no effect.
    /// </summary>
    public int TargetFrameRate = 60;
    
    public bool UseGoogleAdmob;
    
    public bool UseGoogleAnalytics = false;

    public bool UseGameService = false;
    
    public bool UseChartBoost = false;
    
    public bool UseNoAdPurchase = false;
    
    public bool UseUnityAds = false;
    
    public string IosNoAdProductId = string.Empty;
    
    public string AndroidNoAdProductId = string.Empty;
    
    public string IosDonationProductId = string.Empty;
    
    public string AndroidDonationProductId = string.Empty;
    
    public string UnityAdsAndroidId = string.Empty;
    public string UnityAdsIOSId = string.Empty;
    
    void Start()
    {
     Debug.Log("deviceModel" + SystemInfo.deviceModel);
     Debug.Log("deviceName" + SystemInfo.deviceName);
     Debug.Log("deviceType" + SystemInfo.deviceType);
     Debug.Log("graphicsDeviceID" + SystemInfo.graphicsDeviceID);
     Debug.Log("graphicsDeviceVendorID" + SystemInfo.graphicsDeviceVendorID);
     Debug.Log("graphicsDeviceName" + SystemInfo.graphicsDeviceName);
     Debug.Log("graphicsDeviceVendor" + SystemInfo.graphicsDeviceVendor);
     Debug.Log("graphicsDeviceVersion" + SystemInfo.graphicsDeviceVersion);

     // Set for the current process before any manager is created, so code that reads it later sees
     // the value.
     Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER","yes");
     
     Screen.sleepTimeout = SleepTimeout.NeverSleep;
     
     Debug.Log(Screen.dpi.ToString());

     Application.targetFrameRate = TargetFrameRate;

     // The ad manager is created first, so its Instance is available to the managers created
     // afterwards.
     initAd();

     initDefaultManager();
     
     initPurchase();
     
     if(UseGoogleAnalytics)
     {
      GoogleAnalytics.StartTracking();
     }
     
     if(UseGameService)
     {
      GameServiceManager.Create();
     }
    }

    private void initDefaultManager()
    {
     PurchaseManager.Create();
     
     SystemManager.Create();
     
     OptionManager.Create();
     
     ShareManager.Create();
     
     TouchManager.Create();
     
     RecordManager.Create();
    }

    private void initAd()
    {
     SPASAdManager.Create();

     var adManager = SPASAdManager.Instance;

     if(UseGoogleAdmob)
     {
      adManager.InitAdMob();
     }

     if(UseChartBoost)
     {
      adManager.InitChartBoost();
     }

     if(UseUnityAds)
     {
      // Only Android and iOS players get Unity Ads; on any other platform, including the editor,
      // nothing is initialized even when UseUnityAds is true.
      switch(Application.platform)
      {
      case RuntimePlatform.Android:
       adManager.InitUnityAds(UnityAdsAndroidId);
       break;
      case RuntimePlatform.IPhonePlayer:
       adManager.InitUnityAds(UnityAdsIOSId);
       break;
      }
     }
    }
    
    private void initPurchase()
    {
     // On platforms other than Android and iOS, no products are registered, so purchases have no
     // product ids there.
     switch(Application.platform)
     {
     case RuntimePlatform.Android:
      PurchaseManager.Instance.InitBasicProduct(AndroidNoAdProductId, AndroidDonationProductId);
      break;
     case RuntimePlatform.IPhonePlayer:
      PurchaseManager.Instance.InitBasicProduct(IosNoAdProductId, IosDonationProductId);
      break;
     }
    }
   }
}
