/*
 * Drives a boss-fight HUD: an energy gauge for normal or boss-rush fights, a countdown timer drawn
 * with digit sprites, and score readouts that pop in large and shrink back, for boss-rush and
 * time-attack modes. InitBoss or InitTimeAttack sets up the views for the current
 * CommonState.GameMode. StartTime then fixes an end moment through SystemTimer and sets
 * isTimeCheck, so Update polls the remaining time each frame while the play state is PLAY. Damage
 * callbacks from the monster redraw the gauge as a fraction of full energy. Update also runs a
 * small intro state machine and eases popped elements back down whenever their flags are set. When
 * time runs out the timer stops and OnTimeOverEvent is raised.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Player;

namespace SelvaTec.Game.Component
{
    public class BossTimerManager : MonoBehaviour
    {
        [HeaderAttribute("일반 보스전 에너지바")]
        public GameObject NormalView;
        public Text BossNameText;
        public GameObject EnergyView;
        public RectTransform EnergyGaugeRect;
        public Text EnergyText;

        [HeaderAttribute("보스러시 에너지바")]
        public GameObject BossRushEnergyView;
        public RectTransform BossRushEnergyGaugeRect;
        public Text BossRushEnergyText;
        public Text BossRushNameText;
        public RectTransform BossRushScoreRect;
        public TimeAttackNumber[] BossRushNumberList;
        public Text BossRushBestText;
        /// <summary>
        /// Resting scale of the boss-rush score, chosen by digit count in UpdateBossRushScore;
        /// bossRushScoreUpdate snaps back to this value rather than to 1 when its pop ends.
        /// </summary>
        private float BossRushScoreScale;

        [HeaderAttribute("시간바")]
        public GameObject TimeView;
        public RectTransform TimeGaugeRect;
        public Text TimeTitleText;
        public Text TimeText;
        public RectTransform TimeTextRect;
        public GameObject TimeNumsView;
        /// <summary>
        /// Read in pairs by SetTimeView, with indexes 0-1 for minutes, 2-3 for seconds and 4-5 for
        /// hundredths, so the array needs at least six entries.
        /// </summary>
        public SpriteRenderer[] TimeNums;
        public SpriteRenderer[] TimeSubs;

        [HeaderAttribute("타임어택점수")]
        public GameObject TimeAttackScoreView;
        public RectTransform TimeAttackScoreViewRect;
        public RectTransform TimeAttackBackRect;
        public RectTransform TimeAttackScoreRect;
        public TimeAttackNumber[] NumberList;
        public Sprite[] NumberImage;

        public BossTimerAnimManager TimerAnim;
        public GameObject NewView;
        public Text BestScoreText;

        /// <summary>
        /// Each start/width pair feeds DrawGauge: the left offset is the start and the right offset
        /// is the width times the energy fraction.
        /// </summary>
        private const float EnergyStart = 0f;
        private const float EnergyWidth = 833f;

        private const float BossRushEnergyStart = 0f;
        private const float BossRushEnergyWidth = 728f;

        private const float TimeStart = 0f;
        private const float TimeWidth = 825.5f;

        /// <summary>
        /// Holds Time.time from the moment the intro shrink ends; IntroDelayUpdate waits
        /// IntroDelayTime seconds after it.
        /// </summary>
        private float IntroDelayStart;
        private const float IntroDelayTime = 1f;

        public delegate void BossTimerDelegate();
        /// <summary>
        /// Raised from UpdateTimer when the remaining time reaches zero. isTimeCheck is cleared in
        /// the same step, so polling stops after that frame.
        /// </summary>
        public event BossTimerDelegate OnTimeOverEvent;

        private float TimeLimit;
        /// <summary>
        /// Absolute end moment from SystemTimer.CompleteTime. The remaining time is recomputed from
        /// it on every poll instead of being counted down per frame.
        /// </summary>
        private DateTime EndTime;

        private string bossName;
        /// <summary>
        /// Character pool from which DisplayUpdate picks one random entry per call, shown after the
        /// part of the name already revealed.
        /// </summary>
        private string randomStr = "가왕허초블긴방충파옴우부장홍길동박보람엑스퀘스트화이밍풍몽마롱이베이비슈";

        /// <summary>
        /// Intro stages for a normal boss: INTRO shrinks the name, INTRO_DELAY waits, and
        /// DISPLAY_NAME writes the final name before moving to READY. In NONE and READY, Update
        /// takes no intro action.
        /// </summary>
        private enum TIME_ACT
        {
            NONE,
            INTRO,
            INTRO_DELAY,
            DISPLAY_NAME,
            READY,
        }
        private TIME_ACT State = TIME_ACT.NONE;

        private MonsterBase monster;

        /// <summary>
        /// The base width fits a score of up to two digits. Each digit beyond the second adds
        /// TIMEATTACK_BACK_ADD_WIDTH, applied in setTimeAttackScorePos.
        /// </summary>
        private const float TIMEATTACK_BASE_WIDTH = 513f;
        private const float TIMEATTACK_BACK_ADD_WIDTH = 45f;

        void Start()
        {
            // Registers for language changes so the boss name and timer title are rewritten in the
            // new language.
            CommonLang.Instance.AddLangChangeEvent(LanguageUpdateEvent);
        }

        /// <summary>
        /// All three mode views are hidden first, so only the view for the current mode is shown
        /// again; for any mode other than NORMAL or BOSS_RUSH, none is shown. isTimeCheck is
        /// cleared so the timer stays idle until StartTime.
        /// </summary>
        public void InitBoss(MonsterBase m)
        {
            CommonUtil.SetActive(gameObject, true);
            isTimeCheck = false;

            this.monster = m;
            // Hooks the damage callback that keeps the gauge and energy text in step with the
            // monster.
            monster.SetOnDamagedEven(Monster_OnDamagedEvent);

            CommonUtil.SetActive(NormalView, false);
            CommonUtil.SetActive(BossRushEnergyView, false);
            CommonUtil.SetActive(TimeAttackScoreView, false);

            TimeTitleText.text = Language.Instance.UI_189;

            switch (CommonState.GameMode)
            {
                case CommonData.GAME_MODE.NORMAL:
                    initNormal();
                    break;

                case CommonData.GAME_MODE.BOSS_RUSH:
                    initBossRush();
                    break;
            }
        }

        void initNormal()
        {
            CommonUtil.SetActive(NormalView, true);

            bossName = string.Empty;
            CommonUtil.SetActive(BossNameText.gameObject, true);
            BossNameText.text = string.Format("<color='red'><size='70'>{0}</size></color>", Language.Instance.UI_188);
            BossNameText.color = Color.red;
            // The name starts at scale 10; IntroUpdate lerps it down each frame and snaps it to 1
            // once it drops below 2.
            BossNameText.gameObject.transform.localScale = new Vector3(10f, 10f, 10f);

            // Both slots show full energy because the fight starts untouched; DrawGauge's default
            // fraction of 1 draws the bar at full width.
            EnergyText.text = string.Format("{0} / {0}", Util.GoldDisplay(monster.FullEnergy));
            DrawGauge(EnergyGaugeRect, EnergyStart, EnergyWidth);

            State = TIME_ACT.INTRO;
        }

        /// <summary>
        /// State is left unchanged here, so boss-rush fights skip the intro animation and show the
        /// localized monster name at once.
        /// </summary>
        void initBossRush()
        {
            CommonUtil.SetActive(BossRushEnergyView, true);
            BossRushNameText.text = Language.Instance.Monster(monster.Monster);
            BossRushEnergyText.text = string.Format("{0} / {0}", Util.GoldDisplay(monster.FullEnergy));
            DrawGauge(BossRushEnergyGaugeRect, BossRushEnergyStart, BossRushEnergyWidth);
            BossRushBestText.text = string.Format("최고처치 {0}", CommonState.BossRushBestScore);
        }

        /// <summary>
        /// Resets the stored boss-rush score, re-centers the score rect with zero horizontal
        /// offsets, and leaves only a "0" sprite visible in the first digit slot.
        /// </summary>
        public void InitBossRushScore()
        {
            CommonState.InitBossRushScore();

            BossRushScoreScale = 1f;
            BossRushScoreRect.offsetMin = new Vector2(0f, BossRushScoreRect.offsetMin.y);
            BossRushScoreRect.offsetMax = new Vector2(0f, BossRushScoreRect.offsetMax.y);
            BossRushScoreRect.localScale = new Vector3(BossRushScoreScale, BossRushScoreScale, BossRushScoreScale);

            TimeAttackNumber t = BossRushNumberList[0];
            t.SetSprite(NumberImage[0]);
            t.Show();

            for (int i = 1, max = BossRushNumberList.Length; i < max; i++)
            {
                TimeAttackNumber ii = BossRushNumberList[i];
                ii.Hide();
            }
        }

        /// <summary>
        /// time is in seconds. For 95, minutes is 1 and seconds is 35, giving "01:35" before the
        /// fixed fraction. The time-attack score and its layout are reset through
        /// initTimeAttackScore.
        /// </summary>
        public void InitTimeAttack(float time)
        {
            CommonUtil.SetActive(gameObject, true);
            CommonUtil.SetActive(BossNameText.gameObject, false);
            CommonUtil.SetActive(EnergyView, false);

            CommonUtil.SetActive(TimeAttackScoreView, true);
            CommonUtil.SetActive(NewView, false);

            CommonUtil.SetActive(BestScoreText.gameObject, true);
            CommonUtil.SetActive(TimeText.gameObject, true);

            initTimeAttackScore();

            float minutes = Mathf.Floor(time / 60f);
            float seconds = time - minutes * 60f;

            TimeText.text = string.Format("{0:00}:{1:00}</size><size='50'>.00</size>", minutes, seconds);

            BestScoreText.text = string.Format("최고기록\r\n{0}", CommonState.TimeAttackBestScore);

            isTimeCheck = false;
        }

        /// <summary>
        /// Fraction of energy left: 250 of 1000 gives 0.25, so the normal gauge's right offset
        /// becomes 833 × 0.25 = 208.25. A negative fraction is clamped to 0 by DrawGauge. Other
        /// modes leave the display unchanged.
        /// </summary>
        void Monster_OnDamagedEvent()
        {
            float val = (float)monster.CurrentEnergy / (float)monster.FullEnergy;
            switch (CommonState.GameMode)
            {
                case CommonData.GAME_MODE.NORMAL:
                    DrawGauge(EnergyGaugeRect, EnergyStart, EnergyWidth, val);
                    EnergyText.text = string.Format("{0} / {1}", Util.GoldDisplay(monster.CurrentEnergy), Util.GoldDisplay(monster.FullEnergy));
                    break;

                case CommonData.GAME_MODE.BOSS_RUSH:
                    DrawGauge(BossRushEnergyGaugeRect, BossRushEnergyStart, BossRushEnergyWidth, val);
                    BossRushEnergyText.text = string.Format("{0} / {1}", Util.GoldDisplay(monster.CurrentEnergy), Util.GoldDisplay(monster.FullEnergy));
                    break;
            }
        }

        void LanguageUpdateEvent()
        {
            SetLanguage();
        }

        /// <summary>
        /// Runs only after a monster is set, and writes the name in its final form whatever the
        /// intro state is.
        /// </summary>
        void SetLanguage()
        {
            if (monster != null)
            {
                BossNameText.text = string.Format("<color='red'>{1}</color> - {0}", Language.Instance.Monster(monster.Monster), Language.Instance.UI_187);
                TimeTitleText.text = Language.Instance.UI_189;
            }
        }

        /// <summary>
        /// The intro state machine runs first, then the timer poll, then the three independent pop
        /// animations, each gated by its own flag.
        /// </summary>
        void Update()
        {
            switch (State)
            {
                case TIME_ACT.INTRO:
                    IntroUpdate();
                    break;

                case TIME_ACT.INTRO_DELAY:
                    IntroDelayUpdate();
                    break;

                case TIME_ACT.DISPLAY_NAME:
                    // DISPLAY_NAME lasts a single frame: it moves straight to READY and writes the
                    // full localized name.
                    State = TIME_ACT.READY;
                    BossNameText.text = string.Format("<color='red'>{1}</color> - {0}", Language.Instance.Monster(monster.Monster), Language.Instance.UI_187);
                    break;
            }

            // The timer is polled only while the game is in the PLAY state and StartTime has armed
            // it; PauseTime, Hide-free time over, and Init calls disarm it.
            if (CommonState.State == CommonData.PLAY_STATE.PLAY && isTimeCheck)
            {
                UpdateTimer();
            }

            if (timeAttackScoreAction)
            {
                timeAttackUpdate();
            }

            if (bossRushScoreAction)
            {
                bossRushScoreUpdate();
            }

            if (timePop)
            {
                timePopUpdate();
            }
        }

        /// <summary>
        /// Scale each countdown pop starts from before timePopUpdate eases it back.
        /// </summary>
        float timePopSize = 5f;

        /// <summary>
        /// The lerp factor is 15 × deltaTime, 0.25 at 60 fps: from 5 the scale goes 4, 3.25, 2.69
        /// and so on. It stops on the first value under 1.2, about 1.17 in this trace, and keeps
        /// that value.
        /// </summary>
        void timePopUpdate()
        {
            float nowScale = TimeNumsView.transform.localScale.x;
            float scale = Mathf.Lerp(nowScale, 1f, 15f * Time.deltaTime);
            TimeNumsView.transform.localScale = new Vector3(scale, scale, scale);
            if (scale < 1.2f)
            {
                TimeNumsView.transform.localScale = new Vector3(scale, scale, scale);
                timePop = false;
            }
        }

        Vector3 bossRushBig = new Vector3(3f, 3f, 3f);
        /// <summary>
        /// Eases from the scale of 3 set in UpdateBossRushScore with factor 10 × deltaTime. Once
        /// the scale is under 1.5 it snaps to BossRushScoreScale, for example 0.7 for a five-digit
        /// score.
        /// </summary>
        void bossRushScoreUpdate()
        {
            float nowScale = BossRushScoreRect.localScale.x;
            float scale = Mathf.Lerp(nowScale, 1f, 10f * Time.deltaTime);
            BossRushScoreRect.localScale = new Vector3(scale, scale, scale);
            if (scale < 1.5f)
            {
                BossRushScoreRect.localScale = new Vector3(BossRushScoreScale, BossRushScoreScale, BossRushScoreScale);
                bossRushScoreAction = false;
            }
        }

        /// <summary>
        /// Same easing as the boss-rush score, from 3 with factor 10 × deltaTime, but it snaps to 1
        /// once the scale is under 1.5.
        /// </summary>
        void timeAttackUpdate()
        {
            float nowScale = TimeAttackScoreViewRect.localScale.x;
            float scale = Mathf.Lerp(nowScale, 1f, 10f * Time.deltaTime);
            TimeAttackScoreViewRect.localScale = new Vector3(scale, scale, scale);
            if (scale < 1.5f)
            {
                TimeAttackScoreViewRect.localScale = new Vector3(1f, 1f, 1f);
                timeAttackScoreAction = false;
            }
        }

        /// <summary>
        /// At 60 fps the factor is about 1/6, so the scale goes from 10 to about 8.5, 7.25 and so
        /// on. Below 2 it snaps to 1, records the delay start and enters INTRO_DELAY.
        /// </summary>
        void IntroUpdate()
        {
            Transform t = BossNameText.transform;
            float nowScale = t.localScale.x;
            float scale = Mathf.Lerp(nowScale, 1f, 10f * Time.deltaTime);
            t.localScale = new Vector3(scale, scale, scale);
            if (scale < 2f)
            {
                t.localScale = new Vector3(1f, 1f, 1f);
                IntroDelayStart = Time.time;
                State = TIME_ACT.INTRO_DELAY;
            }
        }

        /// <summary>
        /// After IntroDelayTime seconds the name turns white, displayCheck is reset for
        /// DisplayUpdate, and the energy text is rewritten as full over full.
        /// </summary>
        void IntroDelayUpdate()
        {
            if (Time.time - IntroDelayStart >= IntroDelayTime)
            {
                displayCheck = 0;
                State = TIME_ACT.DISPLAY_NAME;
                BossNameText.color = Color.white;
                EnergyText.text = string.Format("{0} / {0}", Util.GoldDisplay(monster.FullEnergy));
            }
        }

        int displayCheck;
        int displayCount = 15;
        /// <summary>
        /// Reveals the localized name one character at a time. Each call shows the revealed prefix
        /// plus one random character, and every displayCount calls (15) adds the next real
        /// character. A three-character name therefore takes 45 calls; once the prefix equals the
        /// name, the state becomes READY.
        /// </summary>
        void DisplayUpdate()
        {
            displayCheck++;

            int r = UnityEngine.Random.Range(0, randomStr.Length);
            BossNameText.text = string.Format("<color='red'>{2}</color> - {0}{1}", bossName, randomStr[r], Language.Instance.UI_188);

            if (displayCheck >= displayCount)
            {
                displayCheck = 0;
                string name = Language.Instance.Monster(monster.Monster);

                int len = bossName.Length;
                if (len < name.Length)
                {
                    bossName += name[len];
                }

                if (bossName.Equals(name))
                {
                    State = TIME_ACT.READY;
                    BossNameText.text = string.Format("<color='red'>{1}</color> - {0}", bossName, Language.Instance.UI_188);
                }
            }
        }

        /// <summary>
        /// Digit count picks the shift and resting scale. For score 12 the length is 2, so sx is
        /// 37.5 and the scale is 1; for 12345, sx is 106 and the scale is 0.7. Lengths above 6 keep
        /// (len - 1) × 37.5 and the previous scale, and only as many digits as BossRushNumberList
        /// has slots are drawn.
        /// </summary>
        public void UpdateBossRushScore()
        {
            string score = CommonState.BossRushScore.ToString();
            int len = score.Length;
            float sx = (len - 1) * 37.5f;
            switch (len)
            {
                case 1:
                case 2:
                case 3:
                    BossRushScoreScale = 1f;
                    break;

                case 4:
                    sx = 100f;
                    BossRushScoreScale = 0.9f;
                    break;

                case 5:
                    sx = 106f;
                    BossRushScoreScale = 0.7f;
                    break;

                case 6:
                    sx = 114f;
                    BossRushScoreScale = 0.6f;
                    break;
            }

            BossRushScoreRect.offsetMin = new Vector2(-sx, BossRushScoreRect.offsetMin.y);
            BossRushScoreRect.offsetMax = new Vector2(-sx, BossRushScoreRect.offsetMax.y);

            for (int i = 0, max = BossRushNumberList.Length; i < max; i++)
            {
                TimeAttackNumber t = BossRushNumberList[i];

                if (i < len)
                {
                    t.Show();
                    Sprite sp = null;
                    // Each character of the decimal string is a single digit, and the bounds check
                    // guards against a NumberImage array shorter than ten; a digit with no sprite
                    // gets null.
                    int n = int.Parse(score[i].ToString());
                    if (0 <= n && n < NumberImage.Length)
                    {
                        sp = NumberImage[n];
                    }

                    t.SetSprite(sp);
                }
                else
                {
                    t.Hide();
                }
            }

            // Starts the pop at scale 3, which bossRushScoreUpdate eases back down.
            BossRushScoreRect.localScale = bossRushBig;
            bossRushScoreAction = true;

            if (CommonState.BossRushNewBest)
            {
                BossRushBestText.text = string.Format("최고처치 {0}", CommonState.BossRushBestScore);
            }

            TimerAnim.Hide();
        }

        /// <summary>
        /// Converts to seconds, so 2 minutes and 30 seconds becomes 150.
        /// </summary>
        public void StartTime(float min, float sec)
        {
            float time = min * 60 + sec;
            StartTime(time);
        }

        /// <summary>
        /// Records the limit, fixes EndTime, shows only the views for the current mode, and arms
        /// polling. The time-attack branch also resets the score through initTimeAttackScore.
        /// </summary>
        public void StartTime(float timeLimit)
        {
            this.TimeLimit = timeLimit;
            EndTime = SystemTimer.Instance.CompleteTime(TimeLimit);

            CommonUtil.SetActive(gameObject, true);
            TimerAnim.Show();

            switch (CommonState.GameMode)
            {
                case CommonData.GAME_MODE.NORMAL:
                    CommonUtil.SetActive(BossRushEnergyView, false);
                    CommonUtil.SetActive(TimeAttackScoreView, false);

                    CommonUtil.SetActive(NormalView, true);
                    CommonUtil.SetActive(BossNameText.gameObject, true);

                    CommonUtil.SetActive(BestScoreText, false);
                    CommonUtil.SetActive(BossRushBestText, false);
                    break;

                case CommonData.GAME_MODE.BOSS_RUSH:
                    CommonUtil.SetActive(TimeAttackScoreView, false);

                    CommonUtil.SetActive(NormalView, false);
                    CommonUtil.SetActive(BossRushEnergyView, true);

                    CommonUtil.SetActive(BestScoreText, false);
                    CommonUtil.SetActive(BossRushBestText, true);
                    break;

                case CommonData.GAME_MODE.TIME_ATTACK:
                    CommonUtil.SetActive(NormalView, false);
                    CommonUtil.SetActive(BossRushEnergyView, false);

                    CommonUtil.SetActive(BestScoreText, true);
                    CommonUtil.SetActive(BossRushBestText, false);

                    CommonUtil.SetActive(TimeAttackScoreView, true);
                    initTimeAttackScore();
                    break;
            }

            // The countdown pops start at 10 seconds left; UpdateTimer decrements this after each
            // pop.
            countdown = 10;
            isTimeCheck = true;
        }

        /// <summary>
        /// Scores of zero or less are ignored. When CommonState reports a new best, the NEW marker
        /// and best text are refreshed before the digits are redrawn.
        /// </summary>
        public void AddTimeAttackScore(long score)
        {
            if (score > 0)
            {
                if (CommonState.AddTimeAttackScore(score))
                {
                    CommonUtil.SetActive(NewView, true);
                    BestScoreText.text = string.Format("최고기록\r\n{0}", CommonState.TimeAttackBestScore);
                }

                updateTimeAttackScore();
            }
        }

        /// <summary>
        /// Resets the stored score and hides every digit. The first slot gets the "0" sprite but
        /// stays hidden, and the layout is set for length 0, giving sx = -42.5 and the base
        /// background width.
        /// </summary>
        void initTimeAttackScore()
        {
            CommonState.InitTimeAttackScore();

            for (int i = 0, max = NumberList.Length; i < max; i++)
            {
                TimeAttackNumber num = NumberList[i];
                num.Hide();
            }

            NumberList[0].SetSprite(NumberImage[0]);

            setTimeAttackScorePos(0);
        }

        /// <summary>
        /// Shows as many digits as fit in NumberList, hides the remaining slots, re-lays out for
        /// the string length, and starts a pop at scale 3.
        /// </summary>
        void updateTimeAttackScore()
        {
            string score = CommonState.TimeAttackScore.ToString();
            int len = score.Length;

            for (int i = 0, max = len; i < max; i++)
            {
                if (i < NumberList.Length)
                {
                    int n = int.Parse(score[i].ToString());
                    var sp = (0 <= n && n < NumberImage.Length) ? NumberImage[n] : null;
                    TimeAttackNumber num = NumberList[i];
                    num.SetSprite(sp);
                    num.Show();
                }
            }

            for (int i = len, max = NumberList.Length; i < max; i++)
            {
                TimeAttackNumber num = NumberList[i];
                num.Hide();
            }

            setTimeAttackScorePos(len);

            TimeAttackScoreViewRect.localScale = new Vector3(3f, 3f, 3f);
            timeAttackScoreAction = true;
        }

        /// <summary>
        /// For a 4-digit score, sx = 3 × 42.5 = 127.5 shifts the digits left. The background width
        /// becomes 513 + 2 × 45 = 603, set as offsets of ±301.5. The current width is read back as
        /// twice the right offset, which assumes symmetric offsets.
        /// </summary>
        private void setTimeAttackScorePos(int scoreLen)
        {
            float sx = (scoreLen - 1) * (42.5f);
            TimeAttackScoreRect.offsetMin = new Vector2(-sx, TimeAttackScoreRect.offsetMin.y);
            TimeAttackScoreRect.offsetMax = new Vector2(-sx, TimeAttackScoreRect.offsetMax.y);

            float nowBackW = TimeAttackBackRect.offsetMax.x * 2f;
            float targetBackW = TIMEATTACK_BASE_WIDTH;

            if (scoreLen >= 3)
            {
                int plusCount = scoreLen - 2;
                targetBackW += plusCount * TIMEATTACK_BACK_ADD_WIDTH;
            }

            if (targetBackW != nowBackW)
            {
                float origin = targetBackW / 2f;
                TimeAttackBackRect.offsetMin = new Vector2(-origin, TimeAttackBackRect.offsetMin.y);
                TimeAttackBackRect.offsetMax = new Vector2(origin, TimeAttackBackRect.offsetMax.y);
            }
        }

        /// <summary>
        /// Resets State so no intro step runs if the object is shown again, then deactivates the
        /// whole HUD.
        /// </summary>
        public void Hide()
        {
            TimerAnim.Hide();
            State = TIME_ACT.NONE;
            CommonUtil.SetActive(gameObject, false);
        }

        /// <summary>
        /// Only stops polling; EndTime is untouched, and a later StartTime computes a fresh end
        /// from its own limit.
        /// </summary>
        public void PauseTime()
        {
            isTimeCheck = false;
        }

        /// <summary>
        /// Remaining seconds until EndTime as reported by SystemTimer.
        /// </summary>
        public double GetTime()
        {
            return SystemTimer.Instance.GetTimeSpan(EndTime).TotalSeconds;
        }

        private bool timeAttackScoreAction;
        private bool bossRushScoreAction;

        private bool isTimeCheck;
        private bool timePop;

        private int countdown;
        /// <summary>
        /// Three bands of remaining time: zero or less ends the timer, 30 s or less draws red
        /// digits with countdown pops, and anything above draws white digits.
        /// </summary>
        private void UpdateTimer()
        {
            System.TimeSpan ts = SystemTimer.Instance.GetTimeSpan(EndTime);

            if (ts.TotalSeconds <= 0)
            {
                SetTimeView(0, 0, 0, true);
                State = TIME_ACT.NONE;
                isTimeCheck = false;
                if (OnTimeOverEvent != null)
                {
                    OnTimeOverEvent();
                }
            }
            else if (ts.TotalSeconds <= 30)
            {
                SetTimeView(ts.Minutes, ts.Seconds, ts.Milliseconds, true);

                // Matches the seconds component against countdown, so pops fire at 10, 9 and so on
                // down to 0 left, each with a sound. The forced talk line plays only on the first
                // pop.
                if (ts.Seconds == countdown)
                {
                    timePop = true;
                    TimeNumsView.transform.localScale = new Vector3(timePopSize, timePopSize, timePopSize);

                    SoundManager.Instance.Play(SoundManager.SOUND.TIME_COUNT);
                    if (countdown == 10)
                    {
                        CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1803);
                    }
                    countdown--;
                }
            }
            else
            {
                SetTimeView(ts.Minutes, ts.Seconds, ts.Milliseconds);
            }
        }

        /// <summary>
        /// Milliseconds are divided by 10 into hundredths: 1 min 5 s 470 ms draws 01, 05 and 47.
        /// The red flag tints every number and separator sprite.
        /// </summary>
        private void SetTimeView(int min, int sec, int msec, bool red = false)
        {
            SetNumber(min, 0, 1);
            SetNumber(sec, 2, 3);
            SetNumber(msec / 10, 4, 5);

            Color c = Color.white;
            if (red) { c = Color.red; }

            for (int i = 0, max = TimeNums.Length; i < max; i++)
            {
                TimeNums[i].color = c;
            }

            for (int i = 0, max = TimeSubs.Length; i < max; i++)
            {
                TimeSubs[i].color = c;
            }
        }

        /// <summary>
        /// Always fills two sprites. A single-digit value gets a leading zero, and only the first
        /// two digits of a longer value are used. Hundredths of 0 to 99 therefore show as two
        /// digits, or 0 plus the digit when below 10.
        /// </summary>
        private void SetNumber(int t, int n1, int n2)
        {
            int[] digit = Util.DigitArr(t);

            if (digit.Length >= 2)
            {
                TimeNums[n1].sprite = HeroResourceManager.Instance.TimeNumber(digit[0]);
                TimeNums[n2].sprite = HeroResourceManager.Instance.TimeNumber(digit[1]);
            }
            else
            {
                TimeNums[n1].sprite = HeroResourceManager.Instance.TimeNumber(0);
                TimeNums[n2].sprite = HeroResourceManager.Instance.TimeNumber(digit[0]);
            }
        }

        /// <summary>
        /// A null rect is skipped. The right offset is maxValue × p, clamped at 0 so the bar never
        /// extends left of its start.
        /// </summary>
        private void DrawGauge(RectTransform rect, float startPosition, float maxValue, float p = 1f)
        {
            if (rect != null)
            {
                float val = maxValue * p;

                if (val <= 0f) { val = 0f; }
                rect.offsetMin = new Vector2(startPosition, rect.offsetMin.y);
                rect.offsetMax = new Vector2(val, rect.offsetMax.y);
            }
        }

        /// <summary>
        /// Moves the timer animation only in NORMAL mode; other modes leave it in place.
        /// </summary>
        public void TimerUp()
        {
            if (CommonState.GameMode == CommonData.GAME_MODE.NORMAL)
                TimerAnim.MoveUp();
        }

        /// <summary>
        /// Mirror of TimerUp; it also acts only in NORMAL mode.
        /// </summary>
        public void TimerDown()
        {
            if (CommonState.GameMode == CommonData.GAME_MODE.NORMAL)
                TimerAnim.MoveDown();
        }

        /// <summary>
        /// Passes straight through to the animation manager's own reset.
        /// </summary>
        public void TimerInit()
        {
            TimerAnim.Init();
        }
    }
}
