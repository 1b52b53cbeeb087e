using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using SelvaTec.Common;

namespace SelvaTec.Service
{
    namespace Provider
    {
        /// <summary>
        /// Platform part of the game service used by GameServiceManager. This base works through Unity's social
        /// API and the plug-in's saved game; a platform with its own service (AppleService) overrides the Proc
        /// methods and the ids. Cloud results come back through CloudSaveComplete / CloudLoadComplete.
        /// </summary>
        public class BaseProvider
        {
            protected const string SAVE_NAME = "HeroC_Cloud";

            private Action<string> cloudSaveCallback;
            private Action<string> cloudLoadCallback;

            public virtual string AchievementCode(GameServiceManager.ACHIEVEMENTS achi)
            {
                return achi.ToString();
            }

            public virtual string LeaderboardID(CommonData.STAGE_TYPE st)
            {
                return st.ToString();
            }

            public void ShowLeaderboard(CommonData.STAGE_TYPE st)
            {
                ShowLeaderboardProc(st);
            }

            protected virtual void ShowLeaderboardProc(CommonData.STAGE_TYPE st)
            {
                Social.ShowLeaderboardUI();
            }

            /// <summary>
            /// Stores data in the saved game; the callback gets "SUCCESS" or "FAIL".
            /// </summary>
            public void CloudSave(string data, Action<string> callback)
            {
                cloudSaveCallback = callback;
                CloudSaveProc(data);
            }

            protected virtual void CloudSaveProc(string data)
            {
                SavedGame.Write(SAVE_NAME, data, (bool success) => {
                    CloudSaveComplete(success ? "SUCCESS" : "FAIL");
                });
            }

            /// <summary>
            /// Reads the saved game; the callback gets its data, or an empty string when there is none.
            /// </summary>
            public void CloudLoad(Action<string> callback)
            {
                cloudLoadCallback = callback;
                CloudLoadProc();
            }

            protected virtual void CloudLoadProc()
            {
                SavedGame.Read(SAVE_NAME, (bool success, string data) => {
                    CloudLoadComplete(success ? data : string.Empty);
                });
            }

            public void CloudSaveComplete(string result)
            {
                Action<string> callback = cloudSaveCallback;
                cloudSaveCallback = null;
                if (callback != null)
                {
                    callback(result);
                }
            }

            public void CloudLoadComplete(string data)
            {
                Action<string> callback = cloudLoadCallback;
                cloudLoadCallback = null;
                if (callback != null)
                {
                    callback(data);
                }
            }
        }
    }
}
