/*
 * Client of the game's server. Every call sends its fields to ROOT/<route> through WWW inside a
 * coroutine, parses the reply as ResultData and hands it to the caller's callback. Replies in a
 * server-event state (ban, server down, version, reconnect, ...) are also raised through the
 * handler set by SetServerEvent, and letter counts through the handler set by SetLetterEvent. A
 * request that cannot reach the server comes back as a DISCONNECTED result. The manager lives on
 * a persistent "APIManager" object created on first access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.BossMode;
using SelvaTec.Api.Data.Letter;
using SelvaTec.Common;
using SelvaTec.Component.Letter;
using SelvaTec.Save;
using SelvaTec.Service;

namespace SelvaTec.Api
{
    public class APIManager : MonoBehaviour
    {
        public delegate void APIManagerResultDelegate(ResultData r);
        public delegate void APIManagerLetterDelegate(int count);
        public delegate void APIManagerServerDelegate(ResultData.RESULT_STATE state, string message);

        private static APIManager _instance;
        private static GameObject Container;

        private event APIManagerLetterDelegate OnLetterEvent;
        private event APIManagerServerDelegate OnServerEvent;

        /// <summary>
        /// 핑 주기(초)
        /// </summary>
        private const float PING_TIME = 60f;
        private WaitForSeconds pingWait = new WaitForSeconds(PING_TIME);

        public static APIManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    if (Container == null)
                    {
                        Container = new GameObject();
                        DontDestroyOnLoad(Container);
                        Container.name = "APIManager";
                    }
                    _instance = Container.AddComponent(typeof(APIManager)) as APIManager;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Server root: the API_SERVER_ROOT environment setting, or CommonState.API_SERVER_ROOT.
        /// </summary>
        public string ROOT
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("API_SERVER_ROOT");
                if (string.IsNullOrEmpty(root))
                {
                    root = CommonState.API_SERVER_ROOT;
                }
                return root;
            }
        }

        #region Events
        public void SetLetterEvent(APIManagerLetterDelegate e)
        {
            OnLetterEvent += e;
        }

        public void SetServerEvent(APIManagerServerDelegate e)
        {
            OnServerEvent += e;
        }

        public void ReleaseEvent()
        {
            OnLetterEvent = null;
            OnServerEvent = null;
        }

        /// <summary>
        /// States in which the server ends or refuses the session are passed to the scene.
        /// </summary>
        private void ServerEventCheck(ResultData rd)
        {
            switch (rd.ResultState)
            {
                case ResultData.RESULT_STATE.AUTH:
                case ResultData.RESULT_STATE.BANNED:
                case ResultData.RESULT_STATE.SERVER_DOWN:
                case ResultData.RESULT_STATE.VERSION:
                case ResultData.RESULT_STATE.WRONG_ACCESS:
                case ResultData.RESULT_STATE.DB_ERROR:
                case ResultData.RESULT_STATE.NONE_MEMBER:
                case ResultData.RESULT_STATE.RE_CONNECT:
                    if (OnServerEvent != null)
                    {
                        string msg = rd.ResultState == ResultData.RESULT_STATE.BANNED ? rd.bannMessage : rd.message;
                        OnServerEvent(rd.ResultState, msg);
                    }
                    break;
            }
        }

        private void LetterCountEvent(ResultData rd)
        {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS && OnLetterEvent != null)
            {
                LetterCount lc = rd.GetData<LetterCount>();
                OnLetterEvent(lc.count);
            }
        }
        #endregion

        #region Request
        private void Send(string route, WWWForm form, APIManagerResultDelegate e)
        {
            StartCoroutine(Request(route, form, e));
        }

        private IEnumerator Request(string route, WWWForm form, APIManagerResultDelegate e)
        {
            string url = string.Format("{0}/{1}", ROOT, route);
            WWW www = (form == null) ? new WWW(url) : new WWW(url, form);

            yield return www;

            ResultData rd;
            if (www.error == null)
            {
                rd = JsonUtility.FromJson<ResultData>(www.text);
                if (rd.Init() == false)
                {
                    rd.SetDisconnected("DECODE_FAIL");
                }
            }
            else
            {
                rd = new ResultData();
                rd.SetDisconnected(www.error);
            }
            www.Dispose();

            ServerEventCheck(rd);

            if (e != null)
            {
                e(rd);
            }
        }

        /// <summary>
        /// Fields that name the signed-in member.
        /// </summary>
        private WWWForm MemberForm()
        {
            WWWForm form = new WWWForm();
            form.AddField("game_id", GameServiceManager.Instance.GameID);
            form.AddField("login_key", PlayData.Instance.LoginKey);
            return form;
        }
        #endregion

        #region Member
        /// <summary>
        /// Login: the member record goes with the provider token and the chosen nickname; the
        /// reply is the member with its index, login key and ban state.
        /// </summary>
        public void RegistMember(APIManagerResultDelegate e)
        {
            Member m = new Member();
            m.game_id = GameServiceManager.Instance.GameID;
            m.loginKey = PlayData.Instance.LoginKey;

            WWWForm form = new WWWForm();
            form.AddField("data", m.Login());
            form.AddField("token", PlayData.Instance.Token);
            form.AddField("nick", PlayData.Instance.NickName);
            form.AddField("version", CommonState.VERSION);
            Send("MEMBER/REGIST", form, e);
        }

        /// <summary>
        /// Asks whether the provider token belongs to a member; a stranger gets FAIL "NOT_MEMBER".
        /// </summary>
        public void JoinAuth(APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("token", PlayData.Instance.Token);
            form.AddField("provider", ((int)PlayData.Instance.LoginPrivider).ToString());
            Send("MEMBER/JOIN_AUTH", form, e);
        }

        /// <summary>
        /// Fetches the member's saved data; none gives FAIL "NONE_DATA".
        /// </summary>
        public void UserSync(APIManagerResultDelegate e)
        {
            Send("MEMBER/SYNC", MemberForm(), e);
        }

        public void NickCheck(string nick, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("nick", nick);
            Send("MEMBER/NICK_CHECK", form, e);
        }

        public void NickUpdate(string nick, APIManagerResultDelegate e)
        {
            WWWForm form = MemberForm();
            form.AddField("nick", nick);
            Send("MEMBER/NICK_UPDATE", form, e);
        }

        /// <summary>
        /// Starts (true) or stops (false) the periodic ping that keeps the session and brings the
        /// letter count and server events.
        /// </summary>
        public void PingCheck(bool isStart)
        {
            StopCoroutine("PingProc");
            if (isStart)
            {
                StartCoroutine("PingProc");
            }
        }

        private IEnumerator PingProc()
        {
            while (true)
            {
                yield return pingWait;
                yield return Request("PING", MemberForm(), LetterCountEvent);
            }
        }

        public void TimeSync(APIManagerResultDelegate e)
        {
            Send("TIME", null, e);
        }

        public string ReviewUrl()
        {
            return string.Format("{0}/REVIEW?market={1}", ROOT, CommonState.MARKET);
        }
        #endregion

        #region Google web login
        /// <summary>
        /// Gets a match key; the web login page then ties it to a Google account.
        /// </summary>
        public void GoogleMatch(APIManagerResultDelegate e)
        {
            Send("GOOGLE/MATCH", null, e);
        }

        /// <summary>
        /// Asks which Google account logged in with the match key.
        /// </summary>
        public void GoogleAuthMath(string matchKey, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("match_key", matchKey);
            Send("GOOGLE/MATCH_CHECK", form, e);
        }
        #endregion

        #region Letter
        public void GetLetterCount(APIManagerResultDelegate e)
        {
            Send("LETTER/COUNT", MemberForm(), (ResultData rd) =>
            {
                LetterCountEvent(rd);
                e(rd);
            });
        }

        public void GetLetterList(string gameId, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("game_id", gameId);
            Send("LETTER/LIST", form, e);
        }

        /// <summary>
        /// Receives one letter; the reply lists the rewards it carried.
        /// </summary>
        public void GetLetterReceive(string gameId, LetterItem item, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("game_id", gameId);
            form.AddField("idx", item.LetterData.idx.ToString());
            Send("LETTER/RECEIVE", form, e);
        }
        #endregion

        #region Rank
        /// <summary>
        /// Sends the player's travel points and gets the travel ranking with the player's place.
        /// </summary>
        public void GetTravelRank(APIManagerResultDelegate e)
        {
            WWWForm form = MemberForm();
            form.AddField("nick", PlayData.Instance.NickName);
            form.AddField("score", StageData.Instance.TravelPoint.ToString());
            Send("RANK/TRAVEL", form, e);
        }

        /// <summary>
        /// Sends the player's best level of the stage and gets that stage's ranking.
        /// </summary>
        public void GetStageRank(CommonData.STAGE_TYPE st, APIManagerResultDelegate e)
        {
            WWWForm form = MemberForm();
            form.AddField("nick", PlayData.Instance.NickName);
            form.AddField("stage", ((int)st).ToString());
            form.AddField("score", StageData.Instance.GetStageMaxLevel(st).ToString());
            Send("RANK/STAGE", form, e);
        }
        #endregion

        #region Boss mode
        /// <summary>
        /// This week's time attacks up to today, with the player's best score of today's.
        /// </summary>
        public void DayTimeAttack(string gameId, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("game_id", gameId);
            Send("TIMEATTACK/INFO", form, e);
        }

        /// <summary>
        /// Succeeds only while the time attack of weekDay is still running.
        /// </summary>
        public void DayTimeAttackConfirm(int weekDay, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("week_day", weekDay.ToString());
            Send("TIMEATTACK/CONFIRM", form, e);
        }

        public void DayTimeAttackRankList(int rankIdx, string gameId, int page, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("rank_idx", rankIdx.ToString());
            form.AddField("game_id", gameId);
            form.AddField("page", page.ToString());
            Send("TIMEATTACK/RANK", form, e);
        }

        public void RegistDayTimeAttackRank(APIManagerResultDelegate e)
        {
            BossRankRegistData data = new BossRankRegistData(CommonState.TimeAttackIndex, CommonState.TimeAttackScore);

            WWWForm form = new WWWForm();
            form.AddField("data", JsonUtility.ToJson(data));
            form.AddField("nick", PlayData.Instance.NickName);
            Send("TIMEATTACK/REGIST", form, e);
        }

        public void BossRushRankList(string gameId, int page, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("game_id", gameId);
            form.AddField("page", page.ToString());
            Send("BOSSRUSH/RANK", form, e);
        }

        public void RegistBossRushRank(APIManagerResultDelegate e)
        {
            BossRankRegistData data = new BossRankRegistData(CommonState.BossRushScore);

            WWWForm form = new WWWForm();
            form.AddField("data", JsonUtility.ToJson(data));
            form.AddField("nick", PlayData.Instance.NickName);
            Send("BOSSRUSH/REGIST", form, e);
        }
        #endregion

        #region Cloud save
        /// <summary>
        /// Sends the saved text of each listed key (ALL: every key); the server keeps it for
        /// UserSync.
        /// </summary>
        public void CloudSave(APIManagerResultDelegate e, List<SaveKeys.KEY> keys)
        {
            CloudSaveData save = new CloudSaveData();
            for (int i = 0, cnt = keys.Count; i < cnt; i++)
            {
                SetCloudData(save, keys[i]);
            }

            WWWForm form = MemberForm();
            form.AddField("data", JsonUtility.ToJson(save));
            Send("CLOUD/SAVE", form, e);
        }

        private void SetCloudData(CloudSaveData save, SaveKeys.KEY k)
        {
            switch (k)
            {
                case SaveKeys.KEY.ALL:
                    foreach (SaveKeys.KEY key in Enum.GetValues(typeof(SaveKeys.KEY)))
                    {
                        if (key != SaveKeys.KEY.ALL)
                        {
                            SetCloudData(save, key);
                        }
                    }
                    break;
                case SaveKeys.KEY.PLAY_DATA:
                    save.PlayData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.STAGE_DATA:
                    save.StageData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.HERO_DATA:
                    save.HeroData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.STORE_DATA_KEY:
                    save.StoreData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.SETUP_DATA:
                    save.SetupData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.QUEST_DATA:
                    save.QuestData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.LETTER_DATA:
                    save.LetterData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.ACHIEVEMENTS:
                    save.AchievementsData = SaveKeys.LoadData(k);
                    break;
                case SaveKeys.KEY.GAME_SERVICE_ACHIEVEMENTS:
                    save.GameServiceData = SaveKeys.LoadData(k);
                    break;
            }
        }
        #endregion

        #region Balance
        public void GetBalanceList(APIManagerResultDelegate e)
        {
            Send("BALANCE/LIST", null, e);
        }

        public void GetBalanceData(int idx, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("idx", idx.ToString());
            Send("BALANCE/DATA", form, e);
        }

        public void GetSkillList(APIManagerResultDelegate e)
        {
            Send("SKILL/LIST", null, e);
        }

        public void GetSkillData(int idx, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("idx", idx.ToString());
            Send("SKILL/DATA", form, e);
        }

        public void GetWeaponBalanceList(APIManagerResultDelegate e)
        {
            Send("WEAPON/LIST", null, e);
        }

        public void GetWeaponBalanceData(int idx, APIManagerResultDelegate e)
        {
            WWWForm form = new WWWForm();
            form.AddField("idx", idx.ToString());
            Send("WEAPON/DATA", form, e);
        }
        #endregion
    }
}
