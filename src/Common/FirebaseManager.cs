/*
 * Starts Firebase once its native dependencies are available. It then tags the user with a sign-up
 * platform, subscribes the device to push topics and logs a login event. Callers use one lazily
 * created shared instance and call Init first. Later they call the Set*Property methods, which
 * read rebirth, stage and purchase counts from save data and reduce them to coarse bucket labels
 * stored as Firebase user properties. Incoming push messages are relayed through
 * OnMessageReceivedEvent, and the registration token is kept in PlayerPrefs. Handlers attached in
 * InitPush stay on Firebase's static events until OnDestroy is called.
 */
using UnityEngine;

using System;
using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;

namespace SelvaTec.Common
{
    public class FirebaseManager
    {
        /// <summary>
        /// Has the same signature as Firebase's MessageReceived handler, so OnMessageReceived can
        /// pass sender and args through unchanged.
        /// </summary>
        public delegate void FirebaseManagerMessageDelegate(object sender, MessageReceivedEventArgs e);

        /// <summary>
        /// Set on the first read of Instance; objects made through the public constructor are not
        /// stored here.
        /// </summary>
        private static FirebaseManager _instance;

        public const string Data = "data"; // 푸시 메세지 데이터 키 (PushMessage JSON)

        public event FirebaseManagerMessageDelegate OnMessageReceivedEvent;

        /// <summary>
        /// Holds the result of the last dependency check; it starts as UnavailableOther and changes
        /// only inside Init.
        /// </summary>
        private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

        public FirebaseManager()
        {
        }

        /// <summary>
        /// Creates the shared object on first access and returns the same one on every later read.
        /// </summary>
        public static FirebaseManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FirebaseManager();
                }

                return _instance;
            }
        }

        public void Init()
        {
            // When the check already reports Available, setup runs synchronously; otherwise
            // FixDependenciesAsync tries a repair and the continuation checks again, so Init
            // returns before InitializeFirebase has run.
            dependencyStatus = FirebaseApp.CheckDependencies();
            if(dependencyStatus != DependencyStatus.Available)
            {
                FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if(dependencyStatus == DependencyStatus.Available)
                    {
                        InitializeFirebase();
                    }
                    else
                    {
                        // On this path nothing is set up: no user property, no topic subscriptions
                        // and no login event.
                        Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }
            else
            {
                InitializeFirebase();
            }            
        }


        private void InitializeFirebase()
        {


            string pStr = string.Empty;

			// Android maps to Google and iPhone to Apple; the editor and every other platform fall
			// back to Local.
			switch(Application.platform)
			{
				case RuntimePlatform.Android:
					pStr = "Google";
				break;

				case RuntimePlatform.IPhonePlayer:
					pStr = "Apple";
				break;

				default:
					pStr = "Local";
				break;
			}      
            
            // Collection is switched on before the property and the login event so that both are
            // recorded.
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
            FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, pStr);
                       
            // Push setup sits between the sign-up property and the login event, so topic
            // subscription happens on every successful initialisation.
            InitPush();

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
        }

        public void InitPush()
        {
            // Detaching first keeps repeated InitPush calls from adding the handlers twice;
            // removing a handler that was never attached has no effect.
            FirebaseMessaging.MessageReceived -= OnMessageReceived;
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
            
            Util.Log("주제구독");

            FirebaseMessaging.Subscribe("tester");
            FirebaseMessaging.Subscribe("/topics/all");
            FirebaseMessaging.Subscribe("/topics/tester");

            // Platforms other than Android and iPhone get only the three common topics above.
            switch(Application.platform)
            {
                case RuntimePlatform.Android:
                    FirebaseMessaging.Subscribe("/topics/android");
                break;

                case RuntimePlatform.IPhonePlayer:
                    FirebaseMessaging.Subscribe("/topics/iphone");
                break;
            }

            FirebaseMessaging.MessageReceived += OnMessageReceived;
            FirebaseMessaging.TokenReceived += OnTokenReceived;
            Util.Log("Firebase Messaging Initialized");
        }

        public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // The event is null while no one has subscribed, so the check avoids invoking an empty
            // delegate.
            if(OnMessageReceivedEvent != null)
            {
                OnMessageReceivedEvent(sender, e);
            }
        }
        
        public enum UserProperty
        {
            NONE = 0
            , PURCHASE = 1      // 구매 여부
            , REBIRTH = 2       // 환생 여부
            , IAPUser = 3
            , STAGE_PLAY = 4     // 스테이지 별 도달 정도.
        };

        /// <summary>
        /// Maps a property to its analytics key; NONE and any unlisted value give an empty string.
        /// </summary>
        private string PropertyKey(UserProperty p)
        {
            string v = string.Empty;

            switch(p)
            {
                case UserProperty.PURCHASE:
                    v = "Purchase";
                break;

                case UserProperty.REBIRTH:
                    v = "Rebirth";
                break;

                case UserProperty.IAPUser:
                    v = "IAPUser";
                break;

                case UserProperty.STAGE_PLAY:
                    v = "StagePlay";
                break;
            }

            return v;
        }

        /// <summary>
        /// The analytics key does not always repeat the enum name: GRAVE_TOMB is reported as
        /// ST_HORRIFYING_GRAVE. Stage types not listed here give an empty key.
        /// </summary>
        private string StagePropertyKey(CommonData.STAGE_TYPE s)
        {
            string pKey = string.Empty;

            switch(s)
            {
                case CommonData.STAGE_TYPE.FOREST_OF_WARRIOR:
                    pKey = "ST_WARRIOR_FOREST";
                break;

                case CommonData.STAGE_TYPE.ENDLESS_DESERT:
                    pKey = "ST_ENDLESS_DESERT";
                break;

                case CommonData.STAGE_TYPE.FANTASY_FOREST:
                    pKey = "ST_FANTASY_FOREST";
                break;

                case CommonData.STAGE_TYPE.GRAVE_TOMB:
                    pKey = "ST_HORRIFYING_GRAVE";
                break;

                case CommonData.STAGE_TYPE.HELLFIRE_HILL:
                    pKey = "ST_HELLFIRE_HILL";
                break;
            }

            return pKey;
        }

        public void SetRebirthProperty()
        {
            int rC = Save.StageData.Instance.RebirthAllCount;

            string v = string.Empty;
            // Thresholds are tested from highest to lowest and the first match wins: 45 rebirths
            // give OVER_30, 100 or more give OVER_100, and 0 or a negative count gives NONE.
            if(rC >= 100)
            {
                v = "OVER_100";
            }
            else
            if(rC >= 80)
            {
                v = "OVER_80";
            }
            else
            if(rC >= 50)
            {
                v = "OVER_50";
            }
            else
            if(rC >= 30)
            {
                v = "OVER_30";
            }
            else
            if(rC >= 10)
            {
                v = "OVER_10";
            }
            else
            if(rC >= 5)
            {
                v = "OVER_5";
            }
            else
            if(rC >= 1)
            {
                v = "FIRST";
            }
            else
            {
                v = "NONE";
            } 

            if(!string.Empty.Equals(v))
            {
                FirebaseAnalytics.SetUserProperty(PropertyKey(UserProperty.REBIRTH), v);
            }       
        }

        /// <summary>
        /// Order matters. Each SetStageProperty call writes all five stage keys, so the last call
        /// decides the final values. Later stages are only processed once reached (max level of 1
        /// or more), so the furthest reached stage gets its own level bucket.
        /// </summary>
        public void SetPlayProperty()
        {
            SetStageProperty(CommonData.STAGE_TYPE.FOREST_OF_WARRIOR);
            if(Save.StageData.Instance.GetStageMaxLevel(CommonData.STAGE_TYPE.ENDLESS_DESERT) >= 1)
                SetStageProperty(CommonData.STAGE_TYPE.ENDLESS_DESERT);
            if(Save.StageData.Instance.GetStageMaxLevel(CommonData.STAGE_TYPE.FANTASY_FOREST) >= 1)
                SetStageProperty(CommonData.STAGE_TYPE.FANTASY_FOREST);
            if(Save.StageData.Instance.GetStageMaxLevel(CommonData.STAGE_TYPE.GRAVE_TOMB) >= 1)
                SetStageProperty(CommonData.STAGE_TYPE.GRAVE_TOMB);
            if(Save.StageData.Instance.GetStageMaxLevel(CommonData.STAGE_TYPE.HELLFIRE_HILL) >= 1)
                SetStageProperty(CommonData.STAGE_TYPE.HELLFIRE_HILL);
        }



        /// <summary>
        /// Writes all five stage keys. The stage s gets its level bucket, stages listed before it
        /// get NEXT_STAGE and later ones get NONE. For example, FANTASY_FOREST at max level 7 gives
        /// FOREST_OF_WARRIOR and ENDLESS_DESERT NEXT_STAGE, FANTASY_FOREST LV5_OVER, and GRAVE_TOMB
        /// and HELLFIRE_HILL NONE.
        /// </summary>
        private void SetStageProperty(CommonData.STAGE_TYPE s)
        {
            int sLv = Save.StageData.Instance.GetStageMaxLevel(s);  // 스테이지 레벨
            string pKey = StagePropertyKey(s);  // 스테이지 프로퍼티 키

            string v = string.Empty;

            string v1 = "NONE", v2 = "NONE", v3 = "NONE", v4 = "NONE", v5 = "NONE";
            // Level 12 gives Lv10_OVER, 7 gives LV5_OVER, 1 to 4 give LV1_OVER, and 0 or below
            // gives NONE; the label spellings are sent exactly as written.
            if(sLv >= 10)
            {
                v = "Lv10_OVER";
            }
            else
            if(sLv >= 5)
            {
                v = "LV5_OVER";
            }
            else
            if(sLv >= 1)
            {
                v = "LV1_OVER";
            }
            else
            {
                v = "NONE";
            }


            // Each case marks every stage up to and including s; the slot for s itself is then
            // replaced by v in the calls below.
            switch(s)
            {
                case CommonData.STAGE_TYPE.FOREST_OF_WARRIOR:
                    v1 = "NEXT_STAGE";
                break;
                        
                case CommonData.STAGE_TYPE.ENDLESS_DESERT:
                    v1 = "NEXT_STAGE";
                    v2 = "NEXT_STAGE";
                break;

                case CommonData.STAGE_TYPE.FANTASY_FOREST:
                    v1 = "NEXT_STAGE";
                    v2 = "NEXT_STAGE";
                    v3 = "NEXT_STAGE";
                break;

                case CommonData.STAGE_TYPE.GRAVE_TOMB:
                    v1 = "NEXT_STAGE";
                    v2 = "NEXT_STAGE";
                    v3 = "NEXT_STAGE";
                    v4 = "NEXT_STAGE";
                break;

                case CommonData.STAGE_TYPE.HELLFIRE_HILL:
                    v1 = "NEXT_STAGE";
                    v2 = "NEXT_STAGE";
                    v3 = "NEXT_STAGE";
                    v4 = "NEXT_STAGE";
                    v5 = "NEXT_STAGE";
                break;
            }

            // Each key receives the level bucket only when it is the stage being processed, and
            // otherwise the NEXT_STAGE or NONE marker chosen above.
            SetStagePropertyValue(CommonData.STAGE_TYPE.FOREST_OF_WARRIOR, s == CommonData.STAGE_TYPE.FOREST_OF_WARRIOR ? v : v1);
            SetStagePropertyValue(CommonData.STAGE_TYPE.ENDLESS_DESERT, s == CommonData.STAGE_TYPE.ENDLESS_DESERT ? v : v2);
            SetStagePropertyValue(CommonData.STAGE_TYPE.FANTASY_FOREST, s == CommonData.STAGE_TYPE.FANTASY_FOREST ? v : v3);
            SetStagePropertyValue(CommonData.STAGE_TYPE.GRAVE_TOMB, s == CommonData.STAGE_TYPE.GRAVE_TOMB ? v : v4);
            SetStagePropertyValue(CommonData.STAGE_TYPE.HELLFIRE_HILL, s == CommonData.STAGE_TYPE.HELLFIRE_HILL ? v : v5);
        }

        private void SetStagePropertyValue(CommonData.STAGE_TYPE s, string v)
        {
            // Null or empty values are skipped, so that key keeps whatever was set earlier.
            if(v != null && !string.Empty.Equals(v))
            {
                FirebaseAnalytics.SetUserProperty(StagePropertyKey(s), v);
            }
        }



        public void SetPurchaseProperty()
        {
            long pC = Save.AchievementsData.Instance.ItemPurchase;

            string v = string.Empty;
            // Same top-down bucketing as rebirths, on different thresholds: 4 purchases give
            // OVER_3, 25 give OVER_20, and 0 gives NONE.
            if(pC >= 20)
            {
                v = "OVER_20";
            }
            else
            if(pC >= 10)
            {
                v = "OVER_10";
            }
            else
            if(pC >= 5)
            {
                v = "OVER_5";
            }
            else
            if(pC >= 3)
            {
                v = "OVER_3";
            }
            else
            if(pC >= 1)
            {
                v = "FIRST";
            }
            else
            {
                v = "NONE";
            }

            if(!string.Empty.Equals(v))
            {    
                FirebaseAnalytics.SetUserProperty(PropertyKey(UserProperty.PURCHASE), v);
            }
        }

        /// <summary>
        /// Each setter writes its own keys from its own save data, so none depends on another
        /// having run.
        /// </summary>
        public void SetAllProperty()
        {
            SetRebirthProperty();
            SetPlayProperty();
            SetPurchaseProperty();
        }


        #region Log 끝.
        /// <summary>
        /// Thin pass-throughs to FirebaseAnalytics.LogEvent; C# overload resolution picks the
        /// parameter type from v, so an int argument uses the int version rather than long.
        /// </summary>
        public void Log(string key)
        {
            FirebaseAnalytics.LogEvent(key);
        }

        public void Log(string key, params Parameter[] p)
        {
            FirebaseAnalytics.LogEvent(key, p);
        }

        public void Log(string key, string n, string v)
        {
            FirebaseAnalytics.LogEvent(key, n, v);
        }

        public void Log(string key, string n, long v)
        {
            FirebaseAnalytics.LogEvent(key, n, v);
        }

        public void Log(string key, string n, int v)
        {
            FirebaseAnalytics.LogEvent(key, n, v);
        }

        public void Log(string key, string n, float v)
        {
            FirebaseAnalytics.LogEvent(key, n, v);
        }
        #endregion


        #region push

		public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
		{
			UnityEngine.Debug.Log("Received Registration Token");
			
			// The token is stored under PUSH_KEY, and Save writes PlayerPrefs to disk right away
			// instead of waiting for the application to quit.
			PlayerPrefs.SetString(CommonData.KEY_PUSH_KEY, token.Token);
			PlayerPrefs.Save();

			SendMember(token.Token);
		}

		private void SendMember(string token)
		{
		}

		private void Instance_OnAPICompleteEvent(bool isSuccess, string message)
		{
			UnityEngine.Debug.Log("Result > " + isSuccess + " / " + message);
		}

		#endregion

        /// <summary>
        /// The class is not a MonoBehaviour, so Unity never calls this itself; its owner must call
        /// it to detach the static Firebase handlers from this instance.
        /// </summary>
        public void OnDestroy()
        {
            FirebaseMessaging.MessageReceived -= OnMessageReceived;
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
        }

        public void ClearEvent()
        {
            // Removes all subscribers. The Firebase handlers stay attached, so messages still
            // reach OnMessageReceived but are no longer forwarded.
            OnMessageReceivedEvent = null;
        }
    }
}
