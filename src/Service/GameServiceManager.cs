/*
 * Front of the platform game service: sign-in, achievements, leaderboards and the cloud backup in the
 * service's saved game. The work goes through a provider (AppleService on iPhone, BaseProvider elsewhere).
 * Achievements already reported are kept in an AchievementChecker saved under GAME_SERVICE_ACHIEVEMENTS, so
 * each is reported once. Two loads exist: the static CloudLoad(string) takes that checker from the server's
 * cloud save, while the instance CloudLoad(callback) reads the whole backup from the service's saved game.
 */
using System;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Service.Provider;

namespace SelvaTec.Service
{
    public class GameServiceManager
    {
        /// <summary>
        /// Order matters: the value is the index into AchievementChecker and the providers' id tables.
        /// </summary>
        public enum ACHIEVEMENTS
        {
            ACHI1, ACHI2, ACHI3, ACHI4, ACHI5, ACHI6, ACHI7, ACHI8, ACHI9, ACHI10,
            ACHI11, ACHI12, ACHI13, ACHI14, ACHI15, ACHI16, ACHI17, ACHI18, ACHI19, ACHI20,
            ACHI21, ACHI22, ACHI23, ACHI24, ACHI25, ACHI26, ACHI27, ACHI28, ACHI29, ACHI30,
            ACHI31, ACHI32, ACHI33, ACHI34, ACHI35, ACHI36, ACHI37, ACHI38, ACHI39, ACHI40,
            ACHI41, ACHI42, ACHI43, ACHI44, ACHI45, ACHI46, ACHI47, ACHI48
        }

        private static GameServiceManager _instance;

        private AchievementChecker checker;
        private BaseProvider provider;

        private GameServiceManager()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                provider = new AppleService();
            }
            else
            {
                provider = new BaseProvider();
            }
        }

        public static GameServiceManager Instance
        {
            get
            {
                Load();
                return _instance;
            }
        }

        /// <summary>
        /// Makes the instance once, with the reported achievements from storage (none on a first run).
        /// </summary>
        public static void Load()
        {
            if (_instance == null)
            {
                _instance = new GameServiceManager();
                string data = SaveKeys.LoadData(SaveKeys.KEY.GAME_SERVICE_ACHIEVEMENTS);
                if (!CommonState.IsFirstRun && !string.Empty.Equals(data))
                {
                    _instance.checker = JsonUtility.FromJson<AchievementChecker>(data);
                }
                else
                {
                    _instance.checker = new AchievementChecker();
                }
                _instance.checker.Init();
            }
        }

        public static void Reload()
        {
            _instance = null;
            Load();
        }

        /// <summary>
        /// Takes the reported achievements from a cloud save and stores them locally; empty data changes nothing.
        /// </summary>
        public static void CloudLoad(string json)
        {
            if (json != null && !string.Empty.Equals(json))
            {
                Load();
                _instance.checker = JsonUtility.FromJson<AchievementChecker>(json);
                _instance.checker.Init();
                _instance.Save();
            }
        }

        private void Save()
        {
            SaveKeys.SaveData(SaveKeys.KEY.GAME_SERVICE_ACHIEVEMENTS, JsonUtility.ToJson(checker));
        }

        /// <summary>
        /// The callback gets whether the player is signed in.
        /// </summary>
        public void SignIn(Action<bool> callback)
        {
            Social.localUser.Authenticate((bool success) => {
                Util.Log("게임서비스 로그인 : " + success);
                callback(success);
            });
        }

        /// <summary>
        /// The player's id on the service; empty until signed in.
        /// </summary>
        public string GameID
        {
            get
            {
                return Social.localUser.id;
            }
        }

        public string GameNick
        {
            get
            {
                return Social.localUser.userName;
            }
        }

        /// <summary>
        /// Reports the achievement once; it is marked and saved only when the service accepted it, so a report
        /// made while signed out is tried again next time.
        /// </summary>
        public void AchievementComplete(ACHIEVEMENTS achi)
        {
            int idx = (int)achi;
            if (!checker.IsClear(idx))
            {
                Social.ReportProgress(provider.AchievementCode(achi), 100.0, (bool success) => {
                    if (success)
                    {
                        checker.SetClear(idx);
                        Save();
                    }
                });
            }
        }

        public void SendScore(CommonData.STAGE_TYPE st, long score)
        {
            Social.ReportScore(score, provider.LeaderboardID(st), (bool success) => {
                Util.Log("점수 등록 : " + st + " " + score + " " + success);
            });
        }

        public void ShowAchievement()
        {
            Social.ShowAchievementsUI();
        }

        public void ShowLeaderboard(CommonData.STAGE_TYPE st)
        {
            provider.ShowLeaderboard(st);
        }

        /// <summary>
        /// Backs up every save in the service's saved game. The callback gets "FAIL" or the backup's time as
        /// text.
        /// </summary>
        public void CloudSave(Action<string> callback)
        {
            CloudData data = new CloudData();
            data.LoadLocalData();
            string saveTime = new DateTime(data.SaveTime).ToString("yyyy-MM-dd HH:mm:ss");

            provider.CloudSave(data.GetJson(), (string result) => {
                callback("FAIL".Equals(result) ? "FAIL" : saveTime);
            });
        }

        /// <summary>
        /// Reads the backup from the service's saved game. The callback gets the CloudData JSON, or an empty
        /// string when there is none.
        /// </summary>
        public void CloudLoad(Action<string> callback)
        {
            provider.CloudLoad(callback);
        }
    }
}
