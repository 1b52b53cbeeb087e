/*
 * Manages in-game advertising as a lazily created singleton. On Awake it initializes Google Mobile
 * Ads, preloads three top-positioned banners that stay hidden until ShowBanner or HideBanner
 * toggles them by ADTYPE, and prepares the Unity Ads show options. A rewarded-ad request goes
 * through RewardAD, which stores the caller's callback and a call label, then shows a Unity Ads
 * video if one is ready. Provider result callbacks restore play state through SetADPlay and report
 * an AD_RESULT via RewardADEvent. That step waits 0.2 seconds, logs an "AD_View" analytics event
 * and invokes the stored callback, then clears it. While an ad is showing, game time is frozen and
 * background music is paused.
 */
using UnityEngine;
using SelvaTec.Component;
using System.Collections;
using System.Collections.Generic;
using SelvaTec.Data;
using System;
using GoogleMobileAds.Api;
using Firebase.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

namespace SelvaTec.Common
{
    public class AdmobManager : MonoBehaviour
    {
        /// <summary>
        /// FORGE, WEAPON and COSTUME each select one banner in ShowBanner and HideBanner; NONE and
        /// REWARD match no case there, so passing them does nothing.
        /// </summary>
        public enum ADTYPE
        {
            NONE,
            REWARD,
            FORGE,
            WEAPON,
            COSTUME
        }

        /// <summary>
        /// Passed to the caller's delegate and logged as the "State" analytics parameter through
        /// its ToString() name.
        /// </summary>
        public enum AD_RESULT
        {
            NONE,
            LOAD_FAIL,
            REWARD,
            REWARD_FAIL,
            NOT_READY,
        }

        public delegate void AdmobManagerDelegate(AD_RESULT result);

        private enum AD_PROVIDER
        {
            NONE,
            UNITY,            
            GOOGLE,
            AD_COLONY,
        }

        private ADTYPE adType = ADTYPE.NONE;
        private static AdmobManager manager = null;

        private BannerView ForgeBanner = null;
        private BannerView WeaponBanner = null;
        private BannerView CostumeBanner = null;

        /// <summary>
        /// Holds one pending callback at a time: each RewardAD call with a non-null delegate
        /// overwrites it, and RewardADEventAct clears it after invoking it.
        /// </summary>
        private AdmobManagerDelegate reward = null;
        private UnityEngine.Advertisements.ShowOptions adsOption = null;

        private bool ADFlag = false;
        /// <summary>
        /// Reset to false in CallRewardVideo before each show and set to true by a provider's
        /// reward event; close handlers read it to choose REWARD or REWARD_FAIL.
        /// </summary>
        private bool rewardConfirm = false;
        /// <summary>
        /// Label passed to RewardAD, logged as the "Call" analytics parameter so results can be
        /// grouped by where the ad was requested.
        /// </summary>
        private string callReward = string.Empty;

        const string AM_APPID = "ADMOB_APP_ID";
        const string AM_FORGE = "ADMOB_FORGE_BANNER_UNIT_ID";
        const string AM_WEAPON_INFO = "ADMOB_WEAPON_INFO_BANNER_UNIT_ID";
        const string AM_COSTUME_INFO = "ADMOB_COSTUME_INFO_BANNER_UNIT_ID";
        const string AM_REWARD = "ADMOB_REWARD_UNIT_ID";

        const string AC_APPID = "ADCOLONY_APP_ID";
        List<string> AC_ZONES = new List<string>() { "ADCOLONY_ZONE_ID" };

        AdColony.InterstitialAd[] _adColonys = null;
        bool[] AcZoneLoaded = null;
        int adColonyIndex = 0;

        /// <summary>
        /// Set only by the Call* method that actually shows an ad. A LOAD_FAIL or editor result
        /// does not change it, so the logged "Provider" is then NONE or the provider of an earlier
        /// ad.
        /// </summary>
        AD_PROVIDER adProvider = AD_PROVIDER.NONE;

        private bool adColonyLoaded = false;
        private bool adColonyInit = false;

        /// <summary>
        /// Lazily creates a hidden GameObject with this component on first access; Awake runs during
        /// the getter call, so the ad options exist before the first ad is shown.
        /// </summary>
        public static AdmobManager Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so a fresh
                // ADManager object is created if the previous one was destroyed.
                if (manager == null) {
                    manager = new GameObject("ADManager").AddComponent<AdmobManager>();                    
                }

                return manager;
            }

        }

        private void Awake()
        {      
            // Banners are created here; reward providers other than Unity Ads are not set up from
            // Awake.
            initAdmob();
            initUnity();            

        }              

        void initUnity()
        {                     
            // Created once and reused for every Unity Ads show; resultCallback routes each show
            // result into OnUnityAdsResultCallback.
            adsOption = new UnityEngine.Advertisements.ShowOptions();
            adsOption.resultCallback = OnUnityAdsResultCallback;

        }

        private void initAdmob()
        {
            // The SDK is initialized before loadAdmobBanner builds any BannerView.
            MobileAds.Initialize(AM_APPID);
            loadAdmobBanner();            
        }

        private void initAdmobReward()
        {
            RewardBasedVideoAd.Instance.OnAdRewarded += Instance_OnAdRewarded;
            RewardBasedVideoAd.Instance.OnAdClosed += Instance_OnAdClosed;
            RewardBasedVideoAd.Instance.OnAdFailedToLoad += Instance_OnAdFailedToLoad;

            loadAdmobRewardVideo();
        }

        void initAdColony()
        {
            _adColonys = new AdColony.InterstitialAd[AC_ZONES.Count];
            AcZoneLoaded = new bool[AC_ZONES.Count];

            AdColony.Ads.OnConfigurationCompleted += (obj) => {

                for (int i = 0, cnt = AC_ZONES.Count; i < cnt; i++)
                {
                    loadAdColonyRewardVideo(i);
                }

            };

            AdColony.Ads.OnRequestInterstitial += (ad) =>
            {                
                int adIdx = AC_ZONES.IndexOf(ad.ZoneId);

                if (adIdx != -1)
                {
                    if(adIdx >= 0 && adIdx < _adColonys.Length)
                        _adColonys[adIdx] = ad;
                    
                    if(adIdx >= 0 && adIdx < AcZoneLoaded.Length)
                        AcZoneLoaded[adIdx] = true;
                }       
                
                Util.Log("광고로딩완료 : " + ad.ZoneId);

            };

            AdColony.Ads.OnRequestInterstitialFailed += () =>
            {
            };

            AdColony.Ads.OnRequestInterstitialFailedWithZone += (zoneId) =>
            {
                int adIdx = AC_ZONES.IndexOf(zoneId);                

                if (adIdx != -1)
                {                    
                    AcZoneLoaded[adIdx] = false;
                }

                Util.Log("광고읽기 실패 : " + zoneId);
            };

            AdColony.Ads.OnClosed += (obj) =>
            {
                SetADPlay(false);

                if (rewardConfirm)
                {
                    RewardADEvent(AD_RESULT.REWARD, true);
                }
                else
                {
                    RewardADEvent(AD_RESULT.REWARD_FAIL, true);
                }

                loadAdColonyRewardVideo();
                Util.Log("애드콜로니 닫힘");
            };
                        
            AdColony.Ads.OnRewardGranted += (zoneId, confirm, message, num) =>
            {
                rewardConfirm = true;                
            };

            AdColony.Ads.OnExpiring += (ad) => {
                SetADPlay(false);
                Util.Log("광고만료 설정");
            };           
            
            AdColony.Ads.Configure(AC_APPID, null, AC_ZONES.ToArray());
        }

        void loadAdColonyRewardVideo()
        {            
            int zoneIdx = adColonyIndex - 1;            
            
            if (zoneIdx < 0)
                zoneIdx = _adColonys.Length-1;            

            if(zoneIdx >= 0 && zoneIdx < AC_ZONES.Count)
                loadAdColonyRewardVideo(zoneIdx);
        }

        void loadAdColonyRewardVideo(int idx)
        {
            string zone = string.Empty;

            if (idx >= 0 && idx < AcZoneLoaded.Length)
            {
                zone = AC_ZONES[idx];
                AcZoneLoaded[idx] = false;
            }

            if (!string.Empty.Equals(zone))
            {
                Util.Log("광고를 요청 : " + zone);
                AdColony.Ads.RequestInterstitialAd(zone, null);
            }
        }
        
        /// <summary>
        /// Finished maps to REWARD; Failed and Skipped map to REWARD_FAIL. Any other ShowResult
        /// reports nothing, and the stored callback then stays pending.
        /// </summary>
        void OnUnityAdsResultCallback(ShowResult result)
        {
            // Time scale must be restored before the result is reported. RewardDelay waits with
            // WaitForSeconds, which counts scaled time, so at timeScale 0 the 0.2 s wait would
            // never end and the callback would not run.
            SetADPlay(false);

            if (result == ShowResult.Finished)
            {
                RewardADEvent(AD_RESULT.REWARD, true);                
            }
            else if(result == ShowResult.Failed)
            {
                // A failed Unity show is reported to the caller as REWARD_FAIL.
                RewardADEvent(AD_RESULT.REWARD_FAIL, true);                
            }
            else if(result == ShowResult.Skipped)
            {
                RewardADEvent(AD_RESULT.REWARD_FAIL, true);                
            }
        }

        void loadAdmobBanner()
        {
            // One request object is shared by all three banners. Each banner is loaded and then
            // hidden right away, so it is already loaded when ShowBanner makes it visible.
            AdRequest request = new AdRequest.Builder().Build();
            
            ForgeBanner = new BannerView(AM_FORGE, AdSize.Banner, AdPosition.Top);            
            ForgeBanner.LoadAd(request);
            ForgeBanner.Hide();


            WeaponBanner = new BannerView(AM_WEAPON_INFO, AdSize.Banner, AdPosition.Top);            
            WeaponBanner.LoadAd(request);
            WeaponBanner.Hide();

            CostumeBanner = new BannerView(AM_COSTUME_INFO, AdSize.Banner, AdPosition.Top);            
            CostumeBanner.LoadAd(request);
            CostumeBanner.Hide();
        }

        /// <summary>
        /// Only toggles visibility of banners created in Awake; it never reloads or recreates them.
        /// </summary>
        public void ShowBanner(ADTYPE at)
        {
            switch (at)
            {
                case ADTYPE.FORGE:
                    if (ForgeBanner != null)
                        ForgeBanner.Show();
                    break;
                case ADTYPE.WEAPON:
                    if (WeaponBanner != null)
                        WeaponBanner.Show();
                    break;
                case ADTYPE.COSTUME:
                    if (CostumeBanner != null)
                        CostumeBanner.Show();
                    break;
            }
        }

        public void HideBanner(ADTYPE at)
        {
            switch (at)
            {
                case ADTYPE.FORGE:
                    if (ForgeBanner != null)
                        ForgeBanner.Hide();
                    break;
                case ADTYPE.WEAPON:
                    if (WeaponBanner != null)
                        WeaponBanner.Hide();
                    break;
                case ADTYPE.COSTUME:
                    if (CostumeBanner != null)
                        CostumeBanner.Hide();
                    break;
            }
        }

        /// <summary>
        /// Only logs the failure. It neither retries nor notifies the caller's delegate.
        /// </summary>
        private void Instance_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log("AD Load Fail.............");
            Debug.Log("Message : " + e.Message);
            Debug.Log("-------------------------");
        }


        private void loadAdmobRewardVideo()
        {
            AdRequest.Builder request = new AdRequest.Builder();
            RewardBasedVideoAd.Instance.LoadAd(request.Build(), AM_REWARD);
        }

        private void Instance_OnAdClosed(object sender, EventArgs e)
        {           
            if (rewardConfirm)
            {
                RewardADEvent(AD_RESULT.REWARD, true);
            }
            else
            {
                RewardADEvent(AD_RESULT.REWARD_FAIL, true);
            }

            loadAdmobRewardVideo();
        }

        private void Instance_OnAdRewarded(object sender, Reward e)
        {
            rewardConfirm = true;
        }

        /// <summary>
        /// Every call site in this class uses the default delay; passing false would invoke the
        /// callback in the same frame.
        /// </summary>
        void RewardADEvent(AD_RESULT result, bool isDelay = true)
        {            
            if (isDelay)
            {
                StartCoroutine(RewardDelay(result));
            }
            else
            {
                RewardADEventAct(result);
            }
        }

        IEnumerator RewardDelay(AD_RESULT result)
        {
            // Counted in scaled seconds, so it only elapses while Time.timeScale is above zero.
            yield return new WaitForSeconds(0.2f);

            RewardADEventAct(result);
        }

        /// <summary>
        /// Analytics are logged even when no callback is stored. If the callback itself calls
        /// RewardAD with a new delegate, the reset that follows the invocation clears that new
        /// delegate, so the next result would reach no callback.
        /// </summary>
        void RewardADEventAct(AD_RESULT result)
        {            
            FirebaseManager.Instance.Log("AD_View",
                new Firebase.Analytics.Parameter("Call", callReward),
                new Firebase.Analytics.Parameter("Provider", adProvider.ToString()),
                new Firebase.Analytics.Parameter("State", result.ToString()));

            if (reward != null)
            {                
                reward(result);
            }

            reward = null;
        }

        /// <summary>
        /// A null delegate keeps whatever callback is already stored, so a result may go to an
        /// earlier caller.
        /// </summary>
        public void RewardAD(string call, AdmobManagerDelegate e)
        {
            if (e != null)
            {
                reward = e;
            }

            callReward = call;

            // In the Windows editor no ad is shown and REWARD is always reported. Because of the
            // 0.2 s delay, both log lines print before the callback runs, and play state is not
            // touched.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                Util.Log("광고시작...");
                RewardADEvent(AD_RESULT.REWARD);
                Util.Log("광고완료...");
            }
            else
            {
                CallRewardVideo();
            }
        }

        /// <summary>
        /// Only Unity Ads is tried here. If no video is ready, LOAD_FAIL reaches the caller after
        /// the usual delay without SetADPlay being called, so game time is left as it was.
        /// </summary>
        void CallRewardVideo()
        {
            rewardConfirm = false;

            if (!CallUnity())
            {
                RewardADEvent(AD_RESULT.LOAD_FAIL);
            }

        }

        void ADCancel(bool isConfirm)
        {
            SetADPlay(false);
        }

        bool CallUnity()
        {
            bool result = false;

            // IsReady() with no placement argument checks the default placement. Play state is
            // frozen before Show so the game is already paused when the video appears.
            if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                result = true;
                SetADPlay(true);
                adProvider = AD_PROVIDER.UNITY;
                UnityEngine.Advertisements.Advertisement.Show(adsOption);
            }

            return result;
        }

        bool CallAdmob()
        {
            bool result = false;

            RewardBasedVideoAd ad = RewardBasedVideoAd.Instance;
            if (ad.IsLoaded())
            {
                result = true;
                SetADPlay(true);
                adProvider = AD_PROVIDER.GOOGLE;
                ad.Show();
            }
            else
            {
                loadAdmobRewardVideo();
            }

            return result;
        }

        bool CallAdColony()
        {
            bool result = false;

            AdColony.InterstitialAd ad = _adColonys[adColonyIndex];
            _adColonys[adColonyIndex] = null;
            bool zoneLoaded = AcZoneLoaded[adColonyIndex];

            adColonyIndex++;
            if (adColonyIndex >= _adColonys.Length)
                adColonyIndex = 0;

            if (ad != null && !ad.Expired && zoneLoaded)
            {
                result = true;
                SetADPlay(true);
                adProvider = AD_PROVIDER.AD_COLONY;
                AdColony.Ads.ShowAd(ad);
            }
            else
            {
                loadAdColonyRewardVideo();
            }

            return result;
        }

        /// <summary>
        /// Sets the shared CommonState.AD_PLAY flag, the time scale and the background-music pause
        /// together, so a start call must always be matched by SetADPlay(false) in the result
        /// handlers.
        /// </summary>
        void SetADPlay(bool isStart)
        {
            CommonState.AD_PLAY = isStart;
            // Restoring always sets the time scale to 1 rather than to its value before the ad.
            // For example, a game running at 0.5 returns at 1, and a game paused at 0 resumes
            // after the ad.
            Time.timeScale = isStart == true ? 0 : 1;
            // The null check lets ads run in scenes with no SoundManager instance; time is still
            // frozen there.
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.SetBGMPause(isStart);
            }
        }
    }
}
