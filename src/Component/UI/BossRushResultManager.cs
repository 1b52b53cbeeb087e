/*
 * Shows the boss-rush result screen. Show activates the panel, hides the three buttons and draws
 * the best and current scores from CommonState as rows of digit sprites, and OnShowComplete brings
 * the buttons back. Each button only forwards its click to the matching event when a listener is
 * attached; the panel never hides itself on a click.
 */
namespace SelvaTec.Component.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using SelvaTec.Common;
    using SelvaTec.Lang;

    public class BossRushResultManager : MonoBehaviour
    {
        public GameObject NewIcon;
        public Sprite[] NumSprite;
        public RectTransform BestRect;
        public TimeAttackNumber[] BestNumbers;
        public RectTransform CurrentRect;
        public TimeAttackNumber[] CurrentNumbers;
        public UIButton RankingBtn;
        public UIButton RetryBtn;
        public UIButton ExitBtn;

        public event BossRushDelegate OnRankingEvent;
        public event BossRushDelegate OnRetryEvent;
        public event BossRushDelegate OnExitEvent;

        public delegate void BossRushDelegate();

        void Start()
        {
            RankingBtn.OnClickEvent += RankingBtn_OnClickEvent;
            RetryBtn.OnClickEvent += RetryBtn_OnClickEvent;
            ExitBtn.OnClickEvent += ExitBtn_OnClickEvent;
        }

        private void ExitBtn_OnClickEvent()
        {
            if(OnExitEvent != null)
            {
                OnExitEvent.Invoke();
            }
        }

        private void RetryBtn_OnClickEvent()
        {
            if (OnRetryEvent != null)
            {
                OnRetryEvent.Invoke();
            }
        }

        private void RankingBtn_OnClickEvent()
        {
            if (OnRankingEvent != null)
            {
                OnRankingEvent.Invoke();
            }
        }

        /// <summary>
        /// Draws the score one decimal digit per slot: slot i gets the sprite for the i-th
        /// character, and slots beyond the digit count are hidden. A digit with no matching sprite
        /// passes null to SetSprite. If the score has more digits than slots, the extra digits are
        /// not drawn but still count toward the shift below.
        /// </summary>
        private void setScore(long score, float numTerm, RectTransform rect, TimeAttackNumber[] numbers)
        {
            string s = score.ToString();
            int len = s.Length;
            
            for (int i = 0; i < numbers.Length; i++)
            {
                TimeAttackNumber n = numbers[i];
                if (i < len)
                {
                    Sprite sp = null;
                    int v = int.Parse(s[i].ToString());
                    if (v >= 0 && v < NumSprite.Length)
                    {
                        sp = NumSprite[v];
                    }
                    n.SetSprite(sp);
                }
                else
                {
                    n.Hide();
                }
            }

            // 리사이즈
            float tx = numTerm * (len - 1);
            rect.offsetMin = new Vector2(-tx, rect.offsetMin.y);
            rect.offsetMax = new Vector2(-tx, rect.offsetMax.y);
        }

        public void OnShowComplete()
        {
            RankingBtn.Show();
            RetryBtn.Show();
            ExitBtn.Show();
        }
        
        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
            RankingBtn.Hide();
            RetryBtn.Hide();
            ExitBtn.Hide();

            setScore(CommonState.BossRushBestScore, 22f, BestRect, BestNumbers);
            setScore(CommonState.BossRushScore, 30f, CurrentRect, CurrentNumbers);
        }

        private void BossRushRankRegistComplete(Api.Data.ResultData r)
        {
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
