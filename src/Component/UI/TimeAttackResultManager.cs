/*
 * Shows the time attack result: the key count, the best and current scores drawn as digit sprites,
 * and a new-best icon, all read from CommonState. The ranking, retry and exit buttons stay hidden
 * until OnShowComplete, then raise events for the owner. Retry first waits one second behind a
 * progress message, then asks the server to confirm the weekday's time attack. On failure it sends
 * the player back to the BossLobby scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Lang;
using UnityEngine.UI;
using SelvaTec.Api.Data.BossMode;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Component.Loader;

namespace SelvaTec.Component.UI
{
    public class TimeAttackResultManager : MonoBehaviour
    {
        public delegate void TimeAttackResultDelegate();
        public event TimeAttackResultDelegate OnShowRankEvent;
        public event TimeAttackResultDelegate OnRetryEvent;
        public event TimeAttackResultDelegate OnExitEvent;


        public GameObject NewIcon;
        /// <summary>
        /// Indexed by digit value, so entry 0 is the sprite for 0; a digit with no entry gets a
        /// null sprite, and its slot keeps its old image.
        /// </summary>
        public Sprite[] NumSprite;
        public RectTransform BestRect;
        public TimeAttackNumber[] BestNumber;

        public RectTransform CurrentRect;
        public TimeAttackNumber[] CurrentNumber;

        public Text KeyCountText;

        public UIButton RankingBtn;
        public UIButton RetryBtn;
        public UIButton ExitBtn;

        /// <summary>
        /// Cached so that every retry reuses one WaitForSeconds object.
        /// </summary>
        WaitForSeconds waitTime = new WaitForSeconds(1);
        void Start()
        {
            RankingBtn.OnClickEvent += RankingBtn_OnClickEvent;
            RetryBtn.OnClickEvent += RetryBtn_OnClickEvent;
            ExitBtn.OnClickEvent += ExitBtn_OnClickEvent;
        }

        void ExitBtn_OnClickEvent()
        {
            if (OnExitEvent != null)
            {
                OnExitEvent();
            }
        }

        void RetryBtn_OnClickEvent()
        {
            SystemMessageManager.Instance.Progress("잠시만 기다려 주세요..", false);
            StartCoroutine("RetryDelay");
        }

        IEnumerator RetryDelay()
        {
            yield return waitTime;
            APIManager.Instance.DayTimeAttackConfirm(CommonState.TimeAttackWeekDay, TimeAttackConfirm);
        }

        private void TimeAttackConfirm(ResultData r)
        {
            SystemMessageManager.Instance.Close();
            if(r.ResultState == ResultData.RESULT_STATE.SUCCESS)
            {
                if(OnRetryEvent != null)
                {
                    OnRetryEvent();
                }
            }
            else
            {
                // Any answer to this message, confirmed or not, loads BossLobby.
                SystemMessageManager.Instance.Show("종료된 타임어택입니다.\r\n전투의 전당으로 이동합니다", WeekDayChangeConfirm);
            }
        }

        private void WeekDayChangeConfirm(bool isConfirm)
        {
            LoaderManager.Instance.Loading("BossLobby");
        }

        void RankingBtn_OnClickEvent()
        {
            if (OnShowRankEvent != null)
            {
                OnShowRankEvent();
            }
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
            RankingBtn.Hide();
            RetryBtn.Hide();
            ExitBtn.Hide();

            KeyCountText.text = string.Format("{0}", CommonState.TimeAttackKeyCount);

            // The second argument is the digit spacing used to shift each block: 22 for the best
            // score, 30 for the current one.
            setScore(CommonState.TimeAttackBestScore, 22,BestRect, BestNumber);
            setScore(CommonState.TimeAttackScore, 30, CurrentRect , CurrentNumber);

            CommonUtil.SetActive(NewIcon, CommonState.TimeAttackNewBest == true);
            if (CommonState.TimeAttackNewBest == true)
            {
                Debug.Log("베스트 등록!");
            }
            
        }

        private void TimeAttackRankRegistComplete(ResultData rd)
        {
            Debug.Log("전송완료");
        }

        private void setScore(long score, float numTerm, RectTransform rect, TimeAttackNumber[] numbers)
        {
            // Requires a non-negative score with no more digits than numbers has slots, since each
            // character is parsed as one digit and indexes numbers.
            string s = score.ToString();
            int l = s.Length;
            for (int i = 0; i < l; i++)
            {
                TimeAttackNumber nb = numbers[i];
                int v = int.Parse(s[i].ToString());
                Sprite sp = null;
                if (v >= 0 && v < NumSprite.Length)
                {
                    sp = NumSprite[v];
                }
                nb.SetSprite(sp);
            }

            // Slots past the last digit are hidden, so a shorter score leaves no digits behind
            // from an earlier one.
            for (int i = l, j = numbers.Length; i < j; i++)
            {
                TimeAttackNumber nb = numbers[i];
                nb.Hide();
            }

            // Both offsets move left by the spacing times one less than the digit count, e.g.
            // score 1234 with numTerm 30 gives l = 4 and tw = 90, so x becomes -90.
            float tw = numTerm * (l - 1);
            rect.offsetMin = new Vector2(-tw, rect.offsetMin.y);
            rect.offsetMax = new Vector2(-tw, rect.offsetMax.y);

        }

        public void OnShowComplete()
        {
            RankingBtn.Show();
            RetryBtn.Show();
            ExitBtn.Show();
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
