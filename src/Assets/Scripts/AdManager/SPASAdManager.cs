/*
 * Central switchboard for the app's ads and rate prompt. Separate Init calls turn on AdMob banners
 * and interstitials, Chartboost, Unity Ads video and a native rate-us popup. The IsUse properties
 * combine each network's init flag with a no-ads flag that CheckNoAds or OnNoAdsPurchase sets.
 * Interstitial pacing keeps a request counter and a last-shown time that is persisted in
 * PlayerPrefs. When idle ads are enabled, Update reads TouchManager's last touch time and pushes a
 * video or interstitial after a stretch without input, and the ad close callbacks restart that
 * clock.
 */
using ChartboostSDK;
using UnityEngine;
using System;
using UnityEngine.Advertisements;

namespace PelbeLor
{
    public class SPASAdManager : Library.Unity.TMonoSingleton<SPASAdManager>
    {
#region Constant
        /// <summary>
        /// PlayerPrefs key holding the last interstitial time as an int timestamp, so pacing
        /// carries over between app runs.
        /// </summary>
        private const string m_kLastAdMobInterstitialTimeKey = "LastAdmobInterstisialTimeAd";
#endregion
    
#region Variable
        private bool m_isUseAdMob = false;
        /// <summary>
        /// 0 means no bottom banner is tracked; the load-failure callback resets it to 0 so the
        /// next ShowAdMobBanner creates a new one.
        /// </summary>
        private int m_adMobBannerId = 0;
        /// <summary>
        /// Middle rectangle banner id; stays 0 until LoadAdMobMiddleBanner has run.
        /// </summary>
        private int m_adMobMiddleBannerId = 0;
        private bool m_isUseChartBoost = false;
        /// <summary>
        /// Once set, nothing here clears it; while it is true the AdMob, Chartboost, Unity Ads and
        /// idle-ad properties all return false.
        /// </summary>
        private bool m_isNoAdModeActivate = false;
        private bool m_isInitRateUs = false;
        private bool m_isInitUseUnityAds = false;

        /// <summary>
        /// Minimum minutes between non-forced interstitials; Initialize also uses it to back-date
        /// the first stored time.
        /// </summary>
        public int AdMobInterstiscialMinute;
        
        /// <summary>
        /// Counts ShowAdMobInterstitial calls since the last shown ad; reset to 0 after each show.
        /// </summary>
        private int m_adMobInterstitialRequestCount = 0;
        /// <summary>
        /// A non-forced interstitial needs at least this many requests; with 4, calls 1 to 3 never
        /// show one.
        /// </summary>
        public int AdMobInterstiscialDelayCount = 4;
        
        private DateTime m_lastAdMobInterstitialTime = new DateTime();
        /// <summary>
        /// Set by the loaded event and cleared by the closed event.
        /// </summary>
        private bool m_isInterstitialLoaded = false;
        
        private bool m_isNoTouchAdsEnable = false;
        /// <summary>
        /// Seconds without a touch before Update pushes an idle ad.
        /// </summary>
        private float m_kNoTouchAdsTime = 20.0f;

        /// <summary>
        /// Percent chance, out of 100, that a non-forced interstitial passing every other check is
        /// actually shown.
        /// </summary>
        private float m_kAdMobInterstitialProb = 50.0f;
        
        private string m_rateUsAppId = string.Empty;
#endregion
    
#region Property
        /// <summary>
        /// Each of these properties is true only when its Init ran and no-ads mode is off.
        /// </summary>
        public bool IsUseAdMob
        {
            get
            {
                return m_isUseAdMob && !m_isNoAdModeActivate;
            }
        }
        
        public bool IsUseChartBoost
        {
            get
            {
                return m_isUseChartBoost && !m_isNoAdModeActivate;
            }
        }

        /// <summary>
        /// Unlike the other properties, not affected by no-ads mode.
        /// </summary>
        public bool IsInitRateUs
        {
            get
            {
                return m_isInitRateUs;
            }
        }

        public bool IsUseUnityAds
        {
            get
            {
                return m_isInitUseUnityAds && !m_isNoAdModeActivate;
            }
        }

        public bool IsNoTouchAdsEnable
        {
            get
            {
                return m_isNoTouchAdsEnable && !m_isNoAdModeActivate;
            }
            set
            {
                m_isNoTouchAdsEnable = value;
            }
        }
#endregion

#region Unity API
        private void Update()
        {
            if(false == IsNoTouchAdsEnable)
            {
                return;
            }

            DateTime lastTouchTime = TouchManager.Instance.LastTouchTime;
            // With the 20-second limit, a last touch at time t fires this branch on the first
            // frame at or after t + 20 s.
            if(lastTouchTime.AddSeconds(m_kNoTouchAdsTime) <= DateTime.UtcNow)
            {
                if(SPASAdManager.Instance.IsUnityAdsReady())
                {
                    // The result callback restarts the idle clock when the video ends, so the next
                    // idle ad counts from the ad's end, not its start.
                    SPASAdManager.Instance.ShowUnityAds(
                        zone : "defaultVideoAndPictureZone",
                        option : new ShowOptions{   pause = true,
                                                    resultCallback = result =>
                                                                     {
                                                            TouchManager.Instance.UpdateLastTouchTime();
                                                    }});
                }
                else
                {
                    // Forced, so it skips the counter, elapsed-time and probability checks.
                    SPASAdManager.Instance.ShowAdMobInterstitial(true);
                }

                // Restarts the clock at once so this branch does not fire again on the next frame
                // while the ad is opening.
                TouchManager.Instance.UpdateLastTouchTime();
            }
        }
#endregion
    
#region Public API
        public override void Initialize()
        {
            // Restores the persisted time; on first run it back-dates by AdMobInterstiscialMinute
            // so the time check lets the first interstitial through almost at once.
            if (PlayerPrefs.HasKey(m_kLastAdMobInterstitialTimeKey))
            {
                m_lastAdMobInterstitialTime = Library.Utility.ConvertFromUnixTimestamp(PlayerPrefs.GetInt(m_kLastAdMobInterstitialTimeKey));
            }
            else
            {
                m_lastAdMobInterstitialTime = DateTime.UtcNow.AddMinutes(-AdMobInterstiscialMinute);
                PlayerPrefs.SetInt(m_kLastAdMobInterstitialTimeKey, Library.Utility.ConvertToUnixTimestamp(m_lastAdMobInterstitialTime));
            }
        }


        /// <summary>
        /// Call once purchase state is available; it can only turn no-ads mode on, never off.
        /// </summary>
        public void CheckNoAds()
        {
            if(PurchaseManager.Instance.IsNoAdsPurchased())
            {
                ActivateNoAds();
                return ;
            }
        }

        /// <summary>
        /// Hides the bottom banner right away; the IsUse properties block later shows.
        /// </summary>
        public void ActivateNoAds()
        {
            m_isNoAdModeActivate = true;
            HideAdMobBanner();
        }

        /// <summary>
        /// m_isUseAdMob is set before the controller check; without a controller no interstitial
        /// events are subscribed, so m_isInterstitialLoaded stays false.
        /// </summary>
        public void InitAdMob()
        {
            m_isUseAdMob = true;
            UM_AdManager.instance.Init ();
            GameObject.DontDestroyOnLoad(UM_AdManager.instance);
            
            if(null == GoogleMobileAd.controller)
            {
                return ;
            }
            
            GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", OnAdMobInterstitialLoaded);
            GoogleMobileAd.controller.addEventListener("on_interstitial_ad_failed_loading", OnAdMobInterstitialLoadFailed);
            GoogleMobileAd.controller.addEventListener("on_interstitial_ad_closed", OnAdMobInterstitialClosed);
        }
#region Banner
        /// <summary>
        /// The middle banner is preloaded, hidden, the first time the bottom banner loads.
        /// </summary>
        public void OnAdMobBannerLoaded()
        {
            if(0 == m_adMobMiddleBannerId)
            {
                LoadAdMobMiddleBanner();
            }
        }
        
        public void OnAdMobBannerLoadFailed()
        {
            m_adMobBannerId = 0;
        }
        
        // http://developer.android.com/reference/com/google/android/gms/ads/AdSize.html
        public void ShowAdMobBanner(TextAnchor anchor = TextAnchor.LowerCenter)
        {
            if(false == IsUseAdMob)
            {
                return ;
            }

            // With no banner, or one that is not loaded, a new one is created set to show on load
            // and the method returns; the position is applied at creation.
            if(0 == m_adMobBannerId)
            {
                LoadAdMobBanner(anchor, GADBannerSize.SMART_BANNER, true);
                return ;
            }
            
            if(false == UM_AdManager.instance.IsBannerLoaded(m_adMobBannerId))
            {
                LoadAdMobBanner(anchor, GADBannerSize.SMART_BANNER, true);
                return ;
            }

            // An existing loaded banner is only repositioned and shown.
            GoogleMobileAdBanner banner = UM_AdManager.instance.GetBanner(m_adMobBannerId);
            banner.SetBannerPosition(anchor);
            UM_AdManager.instance.ShowBanner(m_adMobBannerId);
        }

        public void LoadAdMobBanner(TextAnchor anchor = TextAnchor.LowerCenter, GADBannerSize bannerSize = GADBannerSize.SMART_BANNER, bool isOnShow = false)
        {
            // Overwrites the stored id, so any earlier banner is no longer tracked here.
            m_adMobBannerId = UM_AdManager.instance.CreateAdBanner(anchor, bannerSize, isOnShow,
                                                                    OnAdMobBannerLoaded,
                                                                    OnAdMobBannerLoadFailed);
        }
        
        public void HideAdMobBanner()
        {
            if(0 != m_adMobBannerId)
            {
                UM_AdManager.instance.HideBanner(m_adMobBannerId);
            }
        }
#endregion
#region Middle Banner
        public void LoadAdMobMiddleBanner()
        {
            // Created hidden in the screen centre as a medium rectangle.
            m_adMobMiddleBannerId = UM_AdManager.instance.CreateAdBanner(TextAnchor.MiddleCenter,
                                                                            GADBannerSize.MEDIUM_RECTANGLE,
                                                                            false,
                                                                            OnAdMobMiddleBannerLoaded,
                                                                            OnAdMobMiddleBannerLoadFailed);
        }
        
        public void OnAdMobMiddleBannerLoaded()
        {
        }
        
        public void OnAdMobMiddleBannerLoadFailed()
        {
            // Retries at once by creating another banner.
            LoadAdMobMiddleBanner();
        }
        
        // http://developer.android.com/reference/com/google/android/gms/ads/AdSize.html
        public void ShowAdMobMiddleBanner()
        {
            if(false == IsUseAdMob)
            {
                return ;
            }

            if(0 == m_adMobMiddleBannerId)
            {
                LoadAdMobMiddleBanner();
            }

            // A banner just created above is shown only if it already reports loaded; otherwise
            // this call returns and a later call shows it.
            if(false == UM_AdManager.instance.IsBannerLoaded(m_adMobMiddleBannerId))
            {
                return ;
            }
            
            UM_AdManager.instance.ShowBanner(m_adMobMiddleBannerId);
        }
        
        
        public void HideAdMobMiddleBanner()
        {
            if(0 != m_adMobMiddleBannerId)
            {
                UM_AdManager.instance.HideBanner(m_adMobMiddleBannerId);
            }
        }

        public GoogleMobileAdBanner GetMiddleBanner()
        {
            // Returns null unless the middle banner exists and is loaded.
            if(0 != m_adMobMiddleBannerId && UM_AdManager.instance.IsBannerLoaded(m_adMobMiddleBannerId))
            {
                return GoogleMobileAd.controller.GetBanner(m_adMobMiddleBannerId);
            }
            
            return null;
        }
#endregion
#region Interstitial
        public void OnAdMobInterstitialLoaded()
        {
            m_isInterstitialLoaded = true;
        }

        public void OnAdMobInterstitialLoadFailed()
        {
            // Retries the load immediately after each failure.
            LoadAdMobInterstitial();
        }
        
        public void OnAdMobInterstitialClosed()
        {
            // Clears the flag, preloads the next ad and restarts the idle clock.
            m_isInterstitialLoaded = false;
            LoadAdMobInterstitial();

            TouchManager.Instance.UpdateLastTouchTime();
        }
        
        public void LoadAdMobInterstitial()
        {
            UM_AdManager.instance.LoadInterstiticalAd();
        }
        
        /// <summary>
        /// Non-forced trace with DelayCount 4, Minute 3 and the 50 percent chance: call 1 only
        /// loads an ad; calls 2 and 3 return on the count check; call 4 shows an ad only if one is
        /// loaded, more than 3 minutes have passed since the last one and the roll is at most 50.
        /// Early returns leave the counter growing, so later calls keep passing the count check.
        /// </summary>
        public void ShowAdMobInterstitial(bool isForce = false)
        {
            if(false == IsUseAdMob)
            {
                return ;
            }
            
            m_adMobInterstitialRequestCount++;

            if(false == isForce)
            {
                // The first request after each reset only preloads.
                if(1 == m_adMobInterstitialRequestCount)
                {
                    LoadAdMobInterstitial();
                    return;
                }

                if(false == m_isInterstitialLoaded)
                {
                    return ;
                }

                if(AdMobInterstiscialDelayCount > m_adMobInterstitialRequestCount)
                {
                    return ;
                }

                if(AdMobInterstiscialMinute >= (DateTime.UtcNow - m_lastAdMobInterstitialTime).TotalMinutes)
                {
                    return ;
                }

                // A roll above 50 skips the show, so about half of eligible calls show an ad.
                if(m_kAdMobInterstitialProb < UnityEngine.Random.Range(0.0f, 100.0f))
                {
                    return ;
                }
                
                UM_AdManager.instance.ShowInterstiticalAd();
            }
            else
            {
                // Forced path: starts a load-and-show if nothing is loaded, otherwise shows the
                // loaded ad.
                if(false == m_isInterstitialLoaded)
                {
                    UM_AdManager.instance.StartInterstitialAd();
                }
                else
                {
                    UM_AdManager.instance.ShowInterstiticalAd();
                }
            }
            
            // Reached only after a show or a forced request; the time is persisted and the counter
            // reset, so the next request starts the cycle again at 1.
            m_lastAdMobInterstitialTime = DateTime.UtcNow;
            PlayerPrefs.SetInt(m_kLastAdMobInterstitialTimeKey, Library.Utility.ConvertToUnixTimestamp(m_lastAdMobInterstitialTime));
            m_adMobInterstitialRequestCount = 0;
        }
#endregion
#region ChartBoost
        public void InitChartBoost()
        {
            m_isUseChartBoost = true;
            
            // Caches interstitial, more-apps and rewarded video at the default location up front.
            Chartboost.cacheInterstitial(CBLocation.Default);
            Chartboost.cacheMoreApps(CBLocation.Default);
            Chartboost.cacheRewardedVideo(CBLocation.Default);
            
            // Closing a Chartboost interstitial restarts the idle clock, as AdMob closes do.
            Chartboost.didCloseInterstitial += didCloseInterstitial;
        }

        private void didCloseInterstitial(CBLocation location)
        {
            TouchManager.Instance.UpdateLastTouchTime();
        }
        
        public void ShowChartBoostInterstitial()
        {
            if(false == IsUseChartBoost)
            {
                return ;
            }
            
            Chartboost.showInterstitial(CBLocation.Default);
        }
        
        public void ShowChartBoostMoreApps()
        {
            Debug.Log("Show More Apps 1");
            Debug.Log("Show More Apps 2");
            Chartboost.showMoreApps(CBLocation.Default);
        }
        
        public void ShowChartBoostVideo()
        {
            if(false == IsUseChartBoost)
            {
                return ;
            }
            
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
#endregion
#region UnityAds (Video)
        public void InitUnityAds(string appId)
        {
            // The flag is set even when the platform is unsupported.
            m_isInitUseUnityAds = true;
            
            if(Advertisement.isSupported)
            { 
                Advertisement.allowPrecache = true;
                Advertisement.Initialize(appId, false);

                Debug.Log("Unity Ads Init");
            }
            else
            {
                Debug.Log("Platform not supported");
            }
        }

        /// <summary>
        /// Update calls this without a zone to choose between a video and an AdMob interstitial.
        /// </summary>
        public bool IsUnityAdsReady(string zone = null)
        {
            return Advertisement.isReady(zone);
        }

        public void ShowUnityAds(string zone = null, ShowOptions option = null)
        {
            Advertisement.Show(zone, option);
        }
#endregion
#region RateUs
        public void InitRateUs(string appId)
        {
            m_isInitRateUs = true;
            m_rateUsAppId = appId;
        }
        
        public void ShowRateUsPopup()
        {
            if(false == IsInitRateUs)
            {
                return ;
            }
            
            // The one stored id is given to both the Apple and the Android setter.
            MobileNativeRateUs rateUsPopUp = new MobileNativeRateUs("Like this game?", "Please rate to support future updates!");
            rateUsPopUp.SetAppleId(m_rateUsAppId);
            rateUsPopUp.SetAndroidAppUrl(m_rateUsAppId);
            rateUsPopUp.Start ();
        }
#endregion
        /// <summary>
        /// SystemManager runs its own back-press callbacks only when this returns false.
        /// </summary>
        public bool OnBackPressed()
        {
            return CBExternal.onBackPressed();
        }

        public void OnNoAdsPurchase()
        {
            // Same effect as ActivateNoAds, called from the purchase flow.
            ActivateNoAds();
        }
#endregion
    }
}
