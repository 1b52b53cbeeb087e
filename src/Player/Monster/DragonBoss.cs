/*
 * Drives a boss that alternates between fighting on the ground and timed flights. While grounded,
 * UpdateExtend ticks a skill timer, and SkillAct rolls per-skill chances from the rows set up by
 * AddBossSkillPer. Damage taken in SetDanageAct can start a flight instead: once energy drops
 * below two-thirds and then one-third of fullEnergy, or after every 250 idle hits in time-attack
 * mode. A flight runs as a chain: FlyStart and the up motion, three timed shots in UpdateBreath, a
 * short coroutine delay, then the down motion, whose Down event fires skills[0]. DState picks the
 * per-frame update, actSkill carries a chosen skill until an animation event uses it, and
 * AnimationComplete moves the chain on when each motion ends.
 */
using System.Collections;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Game;
using SelvaTec.Player.Hero;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Player.Monster
{
    public class DragonBoss : MonsterBase
    {
        private const string D_IDLE = "B_Dragon_Idle";
        private const string D_UP = "B_Dragon_Up";
        private const string D_DOWN = "B_Dragon_Down";
        private const string D_Attack = "B_Dragon_Attack1";
        private const string D_Skill = "B_Dragon_Magic";

        public DragonDustManager DustManager;

        /// <summary>
        /// Flight phase of the boss, kept apart from the base State field; UpdateExtend switches on
        /// it to pick the per-frame update.
        /// </summary>
        private enum DRAGON_STATE
        {
            IDLE,
            TO_SKY,
            TO_GROUND,
            BREATH,
        }

        private DRAGON_STATE DState;

        /// <summary>
        /// Set when a flight is requested during a skill or attack motion; AnimationComplete then
        /// starts the flight instead of returning to idle.
        /// </summary>
        private bool isBreathReady = false;
        /// <summary>
        /// Index of the next entry in breathEnergy to check; it only grows until MonsterInit resets
        /// it, so each threshold starts at most one flight per fight.
        /// </summary>
        private int breathCount = 0;
        /// <summary>
        /// Row of fires used by UpdateBreath; it starts at -1 and is raised when each up motion
        /// completes, so the first flight uses row 0 and later flights go past the last row, which
        /// UpdateBreath clamps.
        /// </summary>
        private int breathLevel = -1;
        /// <summary>
        /// Energy thresholds, highest first, rebuilt by InitComplete.
        /// </summary>
        private List<long> breathEnergy;
        /// <summary>
        /// Seconds between breath shots.
        /// </summary>
        private float breathTerm = 0.5f;

        /// <summary>
        /// Ground position of the animation object, captured once in InitMonster and restored on
        /// each MonsterInit and each landing.
        /// </summary>
        private UnityEngine.Vector3 DefaultPos;
        /// <summary>
        /// Flight target, 20 units along x from DefaultPos.
        /// </summary>
        private UnityEngine.Vector3 ToSkyPos;
        /// <summary>
        /// Skill queued for the next Skill1, Skill2 or Down animation event; it is cleared once
        /// fired, so one motion applies it only once.
        /// </summary>
        private SkillBase actSkill;
        private List<SkillBase> skills;
        /// <summary>
        /// Chance row picked by ChooseSkillPer, indexed in the same order as skills.
        /// </summary>
        private float[] skillActPer;

        /// <summary>
        /// breathCheck adds up seconds toward the next shot, isShot blocks further shots until
        /// DragonBreathEndProc clears it, and shotCount counts shot ticks in the current flight.
        /// </summary>
        private float breathCheck = 0;
        private bool isShot = false;
        private int shotCount = 0;
        /// <summary>
        /// Counts Voice events so the voice sound plays on every third one.
        /// </summary>
        private int voiceCount = 0;
        /// <summary>
        /// Hits taken while idle in time-attack mode; reaching 250 starts a flight and resets the
        /// count.
        /// </summary>
        private int timeAttackCount = 0;

        /// <summary>
        /// Breath target rows, one per flight. UpdateBreath picks one element at random with equal
        /// odds, so repeated values act as weights. In row 1, values 3 to 5 appear twice and 0 to 2
        /// once, giving each of 3 to 5 a 2/9 chance and each of 0 to 2 a 1/9 chance; in row 2, 6
        /// appears three times, a 3/9 chance.
        /// </summary>
        int[][] fires = new int[][]
        {
            new int[]{0, 1, 2},
            new int[]{0, 1, 2, 3, 4, 5, 3, 4, 5},
            new int[]{3, 4, 5, 6, 3, 4, 5, 6, 6},
        };

        /// <summary>
        /// Returns to ground idle. Resetting SkillActTime makes the skill timer start over after
        /// every action, and lifting the critical lock undoes SetMotionToSky.
        /// </summary>
        private void SetMotionIdle()
        {
            SkillActTime = 0;
            SetCriticalLock(false);
            DState = DRAGON_STATE.IDLE;
            SetMotion(D_IDLE, true);
        }
        /// <summary>
        /// Starts the rise; the boss stays invincible and critical-locked until landing, when
        /// AnimationComplete sets State back to PLAY and SetMotionIdle lifts the lock.
        /// </summary>
        private void SetMotionToSky()
        {
            SetCriticalLock(true);
            State = CommonData.MONSTER_STATE.INVINCIBILITY;
            DState = DRAGON_STATE.TO_SKY;
            SetMotion(D_UP);
        }
        /// <summary>
        /// Starts the descent. It shows the animation object hidden at the end of the rise and
        /// queues skills[0], replacing any pending skill, so the Down event fires it on landing.
        /// </summary>
        private void SetMotionToGround()
        {
            SpineAnim.gameObject.SetActive(true);
            DState = DRAGON_STATE.TO_GROUND;
            actSkill = skills[0];
            SetMotion(D_DOWN);
        }
        private void SetMotionAttack()
        {
            SetMotion(D_Attack);
        }
        private void SetMotionSkill()
        {
            SetMotion(D_Skill);
        }

        /// <summary>
        /// Skills are registered in the order that SkillAct's switch expects: index 0 uses the
        /// attack motion and indices 1 to 4 use the skill motion.
        /// </summary>
        protected override void InitMonster()
        {
            isBoss = true;
            SetMonster(CommonData.MONSTER.DRAGON_BOSS, CommonData.STAND_TYPE.GROUND);
            monsterName = CommonData.BossName(Monster);
            skills = new List<SkillBase>();
            skills.Add(new Skill_1001());       // 화이어볼
            skills.Add(new Skill_1003());       // 동형
            skills.Add(new Skill_1004());       // 공격력다운
            skills.Add(new Skill_1005());       // 속도감소
            skills.Add(new Skill_1006());       // 침묵
            // Each row's float array has one entry per skill, in list order. With the first rows
            // only skills 0 and 3 can fire: one SkillAct attempt picks a skill at random and
            // succeeds with chance (0.2 + 0.2) / 5 = 0.08, so five attempts give about 1 - 0.92^5
            // ≈ 0.34.
            AddBossSkillPer(5, 10, 5f, new float[] { 0.2f, 0, 0, 0.2f, 0 });
            AddBossSkillPer(10, 9.5f, 5f, new float[] { 0.2f, 0, 0, 0.2f, 0 });
            AddBossSkillPer(15, 8.8f, 5f, new float[] { 0.2f, 0, 0, 0.2f, 0 });
            AddBossSkillPer(20, 8f, 4.5f, new float[] { 0.2f, 0.1f, 0.1f, 0.2f, 0.1f });
            AddBossSkillPer(25, 7.5f, 4.5f, new float[] { 0.2f, 0.1f, 0.1f, 0.2f, 0.1f });
            AddBossSkillPer(30, 6.5f, 4.5f, new float[] { 0.2f, 0.1f, 0.1f, 0.2f, 0.1f });
            AddBossSkillPer(35, 6.2f, 4.5f, new float[] { 0.2f, 0.1f, 0.1f, 0.2f, 0.1f });
            AddBossSkillPer(40, 5.8f, 4f, new float[] { 0.3f, 0.15f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(45, 5.3f, 4f, new float[] { 0.3f, 0.15f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(50, 4.8f, 4f, new float[] { 0.3f, 0.15f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(55, 4.4f, 4f, new float[] { 0.3f, 0.15f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(60, 4f, 3.5f, new float[] { 0.4f, 0.2f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(65, 3.4f, 3.5f, new float[] { 0.4f, 0.2f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(70, 2.9f, 3.5f, new float[] { 0.4f, 0.2f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(80, 2.5f, 3.5f, new float[] { 0.4f, 0.2f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(85, 2.2f, 3f, new float[] { 0.5f, 0.15f, 0.3f, 0.3f, 0.3f });
            AddBossSkillPer(90, 1.8f, 3f, new float[] { 0.5f, 0.15f, 0.3f, 0.3f, 0.3f });
            AddBossSkillPer(95, 1.5f, 3f, new float[] { 0.5f, 0.15f, 0.3f, 0.3f, 0.3f });
            AddBossSkillPer(100, 1.2f, 3f, new float[] { 0.5f, 0.15f, 0.3f, 0.3f, 0.3f });
            breathEnergy = new List<long>();
            SetDefence(GameData.Instance.DragonBoss.p_defence);
            SetMagicDefence(GameData.Instance.DragonBoss.m_defence);
            SetEnergyRange(GameData.Instance.DragonBoss.min_energy, GameData.Instance.DragonBoss.max_energy);
            // Read while the animation object is still at its placed position, since every later
            // reset and landing returns to this value.
            DefaultPos = Position;
            ToSkyPos = new UnityEngine.Vector3(DefaultPos.x + 20, DefaultPos.y, DefaultPos.z);
        }

        /// <summary>
        /// Resets flight progress, timers, counters and position for a new fight; it calls
        /// InitComplete so the breath thresholds follow the current fullEnergy.
        /// </summary>
        protected override void MonsterInit()
        {
            State = CommonData.MONSTER_STATE.PLAY;
            DState = DRAGON_STATE.IDLE;
            breathLevel = -1;
            InitSkillCheckTime();
            skillActPer = ChooseSkillPer();
            breathCheck = 0;
            shotCount = 0;
            Position = DefaultPos;
            breathCount = 0;
            InitComplete();
            SetIDLE();
        }

        protected override void SetMotionName()
        {
            SetIdleName(D_IDLE);
        }

        /// <summary>
        /// Builds two falling thresholds from fullEnergy using integer division: for fullEnergy
        /// 1000, perEnergy is 333 and the thresholds are 667 and 334. Clearing first stops repeated
        /// setup from adding extra entries.
        /// </summary>
        protected override void InitComplete()
        {
            breathEnergy.Clear();
            long perEnergy = fullEnergy / 3;
            breathEnergy.Add(fullEnergy - perEnergy);
            breathEnergy.Add(fullEnergy - perEnergy * 2);
        }

        /// <summary>
        /// Moves the motion chain on. After an attack or skill motion, the boss either starts a
        /// flight that ActionModeStart put off or goes idle. After the rise it hides the animation
        /// and enters BREATH with its shot counters reset. After the descent it snaps to
        /// DefaultPos, because the Lerp in UpdateToGround only approaches it, and then goes idle.
        /// </summary>
        protected override void AnimationComplete(string currentName)
        {
            if (D_Attack.Equals(currentName) || D_Skill.Equals(currentName))
            {
                State = CommonData.MONSTER_STATE.PLAY;
                if (isBreathReady)
                {
                    isBreathReady = false;
                    FlyStart();
                }
                else
                {
                    SetMotionIdle();
                }
            }

            else if (D_UP.Equals(currentName))   // 올라가는 모션 끝
            {
                DragonFlyComplete();
                SpineAnim.gameObject.SetActive(false);
                shotCount = 0;
                isShot = false;
                DState = DRAGON_STATE.BREATH;
                // The first flight moves from -1 to row 0 of fires.
                breathLevel++;
            }

            else if (D_DOWN.Equals(currentName))   // 내려오는 모션 끝
            {
                DragonGroundComplete();
                State = CommonData.MONSTER_STATE.PLAY;
                SpineAnim.gameObject.transform.localPosition = DefaultPos;
                SetMotionIdle();
                CommonUtil.SetActive(StateView, true);
            }
        }


        /// <summary>
        /// Skill1, Skill2 and Down each fire and clear actSkill, so whichever of them a motion
        /// sends first applies the queued skill once. FLY1 and FLY2 also run flight steps and show
        /// dust.
        /// </summary>
        protected override void AnimationEvent(string eventName)
        {
            if ("Fly".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS5_FLY);
            }

            else if ("FLY1".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS5_FLY);
                DragonFly1();
                DustManager.Show();
            }

            else if ("FLY2".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS5_FLY);
                DragonFly2();
                DustManager.Show();
            }

            else if ("FLY3".Equals(eventName) || "FLY4".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS5_FLY);
            }

            else if ("Voice".Equals(eventName))
            {
                voiceCount++;
                if (voiceCount >= 3)
                {
                    voiceCount = 0;
                    SoundManager.Instance.Play(SoundManager.SOUND.BOSS5_VOICE);
                }
            }

            else if ("AttackVoice".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS5_VOICE);
            }

            else if ("Skill1".Equals(eventName))
            {
                if (actSkill != null)
                {
                    SkillEventAct(actSkill);
                    actSkill = null;
                }
                SoundManager.Instance.Play(SoundManager.SOUND.EARTH_QUAKE);
            }
            else if ("Skill2".Equals(eventName))
            {
                if (actSkill != null)
                {
                    SkillEventAct(actSkill);
                    actSkill = null;
                }
            }

            // 내려오는 중
            else if ("Down".Equals(eventName))
            {
                if (actSkill != null)
                {
                    SkillEventAct(actSkill);
                    actSkill = null;
                }
                DustManager.Show();
                SoundManager.Instance.Play(SoundManager.SOUND.EARTH_QUAKE);
            }
        }

        /// <summary>
        /// Reacts only while idle on the ground. Outside time attack, each hit checks only the next
        /// threshold: with thresholds 667 and 334, a hit taking energy from 700 to 300 starts one
        /// flight, and the second threshold fires on a later idle hit. Once breathCount reaches 2,
        /// no more flights start this way.
        /// </summary>
        protected override void SetDanageAct(long dmg)
        {
            if (DState == DRAGON_STATE.IDLE)
            {
                bool act = false;
                if (CommonState.GameMode == CommonData.GAME_MODE.TIME_ATTACK)
                {
                    timeAttackCount++;
                    if (timeAttackCount >= 250)
                    {
                        timeAttackCount = 0;
                        act = true;
                    }
                }
                else
                {
                    if (breathCount < breathEnergy.Count)
                    {
                        long energy = breathEnergy[breathCount];
                        // While HeroStateOver is set, breathCount stays the same, so the same
                        // threshold is checked again on the next hit.
                        if (currentEnergy < energy && !CommonState.HeroStateOver)
                        {
                            breathCount++;
                            act = true;
                        }
                    }
                }

                if (act)
                {
                    ActionModeStart();
                }
            }
        }

        /// <summary>
        /// A flight cannot interrupt a skill or attack motion, so in those states it is put off
        /// through isBreathReady until AnimationComplete.
        /// </summary>
        public override void ActionModeStart()
        {
            if (State != CommonData.MONSTER_STATE.ABSOLUTE_SKILL && State != CommonData.MONSTER_STATE.SKILL)
            {
                FlyStart();
            }
            else
            {
                isBreathReady = true;
            }
        }

        /// <summary>
        /// StateView is hidden and the aim released before the rise; AnimationComplete shows
        /// StateView again after landing.
        /// </summary>
        private void FlyStart()
        {
            CommonUtil.SetActive(StateView, false);
            ReleaseAim();
            DragonFlyStart();
            SetMotionToSky();
            if (StageData.Instance.Stage5BossTip2 == false)
            {
                TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE5, 1);
            }
        }

        /// <summary>
        /// Runs every frame. In normal play, DState picks the update, and the animation is unpaused
        /// if a skill pause froze it. During a global skill pause, the animation freezes only if
        /// this boss is in the middle of a skill. In any other play state, movement goes on only
        /// while rising or descending.
        /// </summary>
        protected override void UpdateExtend()
        {
            if (CommonData.PLAY_STATE.PLAY == CommonState.State)
            {
                switch (DState)
                {
                    case DRAGON_STATE.IDLE:
                        UpdateSkill();
                        break;
                    case DRAGON_STATE.TO_SKY:
                        UpdateToSky();
                        break;
                    case DRAGON_STATE.TO_GROUND:
                        UpdateToGround();
                        break;
                    case DRAGON_STATE.BREATH:
                        UpdateBreath();
                        break;
                }

                if (SpineActPlayCheck == false)
                {
                    SpineActPlayCheck = true;
                    SpineAnim.timeScale = 1;
                }
            }

            else if (CommonData.PLAY_STATE.SKILL == CommonState.State)
            {
                switch (State)
                {
                    case CommonData.MONSTER_STATE.ABSOLUTE_SKILL:
                    case CommonData.MONSTER_STATE.SKILL:
                        SpineAnim.timeScale = 0;
                        SpineActPlayCheck = false;
                        break;
                }
            }

            else
            {
                if (SpineAnim.timeScale <= 0)
                {
                    SpineAnim.timeScale = 1;
                }

                switch (DState)
                {
                    case DRAGON_STATE.TO_SKY:
                        UpdateToSky();
                        break;
                    case DRAGON_STATE.TO_GROUND:
                        UpdateToGround();
                        break;
                }
            }
        }


        /// <summary>
        /// Clearing isShot lets UpdateBreath time the next shot; until this runs, the breath phase
        /// does not advance.
        /// </summary>
        protected override void DragonBreathEndProc()
        {
            breathCheck = 0;
            isShot = false;
        }

        /// <summary>
        /// Fires at most one shot each time isShot is cleared, after breathTerm seconds. Ticks 1 to
        /// 3 fire and tick 4 ends the phase, so each flight fires three shots; a breathLevel past
        /// the last row reuses the last row of fires.
        /// </summary>
        private void UpdateBreath()
        {
            if (isShot == false)
            {
                breathCheck += UnityEngine.Time.deltaTime;
                if (breathCheck >= breathTerm)
                {
                    isShot = true;
                    shotCount++;
                    breathCheck = 0;

                    if (shotCount >= 4)
                    {
                        // Setting IDLE here stops further breath ticks during the coroutine's
                        // delay.
                        DState = DRAGON_STATE.IDLE;
                        // StartCoroutine with a string needs this name to match the method name
                        // exactly.
                        StartCoroutine("AttackCompleteDelay");
                    }
                    else
                    {
                        int[] fireArr = null;
                        if (breathLevel >= 0 && breathLevel < fires.Length)
                        {
                            fireArr = fires[breathLevel];
                        }
                        else
                        {
                            fireArr = fires[fires.Length - 1];
                        }

                        int num = UnityEngine.Random.Range(0, fireArr.Length);
                        DragonAttack(fireArr[num]);
                    }
                }
            }
        }

        /// <summary>
        /// Ends the breath phase, then waits 0.5 seconds before starting the descent.
        /// </summary>
        private IEnumerator AttackCompleteDelay()
        {
            DragonAttackComplete();
            CommunicationManager.Instance.ForceTalk(TalkCode.Code.WIZARD_3710);

            yield return new UnityEngine.WaitForSeconds(0.5f);
            DragonGroundStart();
            SetMotionToGround();
            if(StageData.Instance.Stage5BossTip3 == false)
            {
                TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE5, 2);
            }
        }

        /// <summary>
        /// Counts time only in the PLAY monster state, so the timer holds still during skills and
        /// flights. The timer also resets at each check when the hero state is over and no skill
        /// runs.
        /// </summary>
        private void UpdateSkill()
        {
            if (State == CommonData.MONSTER_STATE.PLAY)
            {
                SkillActTime += UnityEngine.Time.deltaTime;
                if (SkillActTime >= BossSkillCheckTime)
                {
                    SkillActTime = 0;
                    if (CommonState.HeroStateOver == false)
                    {
                        SkillAct();
                    }
                }
            }
        }

        /// <summary>
        /// Makes up to five random attempts and stops at the first success. A skill whose chance is
        /// 0 in the current row is never chosen, and if all five attempts fail, nothing happens
        /// until the next timer check.
        /// </summary>
        private void SkillAct()
        {
            bool act = false;
            for (int i = 0; i < 5; i++)
            {
                int num = UnityEngine.Random.Range(0, skills.Count);
                float rand = UnityEngine.Random.Range(0, 1f);
                float check = skillActPer[num];
                bool skillCheck = rand < check;
                switch (num)
                {
                    case 0: // 화이어볼릭
                        if (skillCheck)
                        {
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.WIZARD_3706);
                            State = CommonData.MONSTER_STATE.ABSOLUTE_SKILL;
                            PlaySkill(D_Attack, skills[0]);
                            act = true;
                        }
                    break;
                    case 1: // 광역
                    case 2: // 파워다운
                    case 3: // 속도감소
                    case 4: // 침묵
                    if (skillCheck)
                        {
                            State = CommonData.MONSTER_STATE.SKILL;
                            PlaySkill(D_Skill, skills[num]);
                            act = true;
                        }
                        break;
                }
                if (act)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The queued skill is applied later by the motion's Skill1, Skill2 or Down event, not
        /// here.
        /// </summary>
        private void PlaySkill(string m, SkillBase s)
        {
            actSkill = s;
            SetMotion(m);
        }

        /// <summary>
        /// Lerp with t = 0.1 * deltaTime moves only a small share of the remaining distance each
        /// frame, about 0.17% at 60 frames per second, so the boss drifts toward ToSkyPos without
        /// reaching it while the rise plays.
        /// </summary>
        private void UpdateToSky()
        {
            UnityEngine.Vector3 currentPos = UnityEngine.Vector3.Lerp(Position, ToSkyPos, 0.1f * UnityEngine.Time.deltaTime);
            Position = currentPos;
        }

        /// <summary>
        /// With t = 3 * deltaTime the boss covers about 5% of the remaining distance per frame at
        /// 60 frames per second; AnimationComplete snaps it to DefaultPos when the descent ends.
        /// </summary>
        private void UpdateToGround()
        {
            UnityEngine.Vector3 currentPos = UnityEngine.Vector3.Lerp(Position, DefaultPos, 3 * UnityEngine.Time.deltaTime);
            Position = currentPos;
        }

        /// <summary>
        /// Reads and writes the local position of the animation object, the same object that is
        /// hidden during the breath phase.
        /// </summary>
        private UnityEngine.Vector3 Position
        {
            get
            {
                return SpineAnim.gameObject.transform.localPosition;
            }

            set
            {
                SpineAnim.gameObject.transform.localPosition = value;
            }
        }
    }
}
