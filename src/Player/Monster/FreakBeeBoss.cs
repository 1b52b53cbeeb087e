using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Game;
using SelvaTec.Skill;

namespace SelvaTec.Player.Monster
{
    /// <summary>
    /// Stage 3 boss. It hovers out of reach of ground attacks, sending stingers and scratches on
    /// timers; the knight's provoke brings it down, and on the ground it can be hit by everyone
    /// and stamps an earthquake until it takes off again. Debuffs roll on their own timer.
    /// </summary>
    public class FreakBeeBoss : MonsterBase
    {
        public enum FREAKBEE_BOSS_STATE
        {
            FOR_ATTACK = 0,
            LANDING,
            GROUND,
            TAKE_OFF
        }

        private const string B_FLY = "B_Bee_Idle";
        private const string B_ATTACK = "B_Bee_Attack";
        private const string B_DOWN = "B_Bee_Down";
        private const string B_GROUND = "B_Bee_Ground";
        private const string B_STAMP = "B_Bee_Stamp";
        private const string B_UP = "B_Bee_Up";

        /// <summary>
        /// Seconds the boss stays down after a provoke.
        /// </summary>
        private const float GROUND_TIME = 8f;

        private FREAKBEE_BOSS_STATE beeState;
        private float groundTime = 0f;

        private SkillBase actSkill;
        private List<SkillBase> skills;
        private float[] skillActPer;
        private int voiceCount = 0;

        protected override void InitMonster()
        {
            isBoss = true;
            SetMonster(CommonData.MONSTER.FREAK_BEE_BOSS, CommonData.STAND_TYPE.FLY);
            monsterName = CommonData.BossName(Monster);

            // Order matters: 0 and 2 are cast in the air, 1 on the ground, 3 and up are debuffs;
            // each rate array below is read by the same index.
            skills = new List<SkillBase>();
            skills.Add(new Skill_1008());   // 벌침
            skills.Add(new Skill_1001());   // 지진
            skills.Add(new Skill_1013());   // 할퀴기
            skills.Add(new Skill_1004());   // 침묵
            skills.Add(new Skill_1005());   // 속도감소
            skills.Add(new Skill_1006());   // 공격력감소

            AddBossSkillPer(5, 12f, 5f, new float[] { 0.3f, 0.3f, 0, 0, 0, 0 });
            AddBossSkillPer(10, 10f, 5f, new float[] { 0.3f, 0.3f, 0, 0, 0, 0 });
            AddBossSkillPer(20, 8f, 4.5f, new float[] { 0.4f, 0.3f, 0.1f, 0, 0.1f, 0.1f });
            AddBossSkillPer(30, 7f, 4.5f, new float[] { 0.4f, 0.3f, 0.1f, 0, 0.1f, 0.1f });
            AddBossSkillPer(40, 5f, 4f, new float[] { 0.5f, 0.4f, 0.2f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(50, 4.5f, 4f, new float[] { 0.5f, 0.4f, 0.2f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(60, 4f, 3.5f, new float[] { 0.6f, 0.5f, 0.2f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(70, 3f, 3.5f, new float[] { 0.6f, 0.5f, 0.2f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(80, 2.5f, 3.5f, new float[] { 0.6f, 0.5f, 0.2f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(90, 2f, 3f, new float[] { 0.7f, 0.6f, 0.3f, 0.3f, 0.3f, 0.3f });
            AddBossSkillPer(100, 1.5f, 3f, new float[] { 0.7f, 0.6f, 0.3f, 0.3f, 0.3f, 0.3f });

            SetDefence(GameData.Instance.FreakBeeBoss.p_defence);
            SetMagicDefence(GameData.Instance.FreakBeeBoss.m_defence);
            SetEnergyRange(GameData.Instance.FreakBeeBoss.min_energy, GameData.Instance.FreakBeeBoss.max_energy);
        }

        protected override void MonsterInit()
        {
            actSkill = null;
            InitSkillCheckTime();
            skillActPer = ChooseSkillPer();
            State = CommonData.MONSTER_STATE.PLAY;
            SetFly();
        }

        protected override void SetMotionName()
        {
            SetIdleName(B_FLY);
        }

        private void SetBeeState(FREAKBEE_BOSS_STATE s)
        {
            beeState = s;
            CommunicationManager.Instance.UpdateFreakBeeBossState(s);
        }

        /// <summary>
        /// In the air: out of reach of ground attacks, and open to a provoke.
        /// </summary>
        private void SetFly()
        {
            standType = CommonData.STAND_TYPE.FLY;
            isProvokeAct = true;
            SetBeeState(FREAKBEE_BOSS_STATE.FOR_ATTACK);
            SetMotion(B_FLY, true);
        }

        private void Land()
        {
            isProvokeAct = false;
            actSkill = null;
            State = CommonData.MONSTER_STATE.SKILL;
            SetBeeState(FREAKBEE_BOSS_STATE.LANDING);
            SoundManager.Instance.Play(SoundManager.SOUND.BOSS3_FLY);
            SetMotion(B_DOWN, false);
        }

        private void TakeOff()
        {
            State = CommonData.MONSTER_STATE.SKILL;
            SetBeeState(FREAKBEE_BOSS_STATE.TAKE_OFF);
            SoundManager.Instance.Play(SoundManager.SOUND.BOSS3_FLY);
            SetMotion(B_UP, false);
        }

        /// <summary>
        /// A provoke brings the hovering boss down; on the ground it has no further effect.
        /// </summary>
        protected override void ApplySkillActMotion(SkillApplyData d)
        {
            if (d.Skill.SkillType == CommonData.SKILL_TYPE.PROVOKE)
            {
                SetProvoke();
                if (beeState == FREAKBEE_BOSS_STATE.FOR_ATTACK)
                {
                    // An attack in progress is dropped; the landing takes over the motion.
                    Land();
                }
            }
            else
            {
                base.ApplySkillActMotion(d);
            }
        }

        /// <summary>
        /// Whether the boss can be provoked follows its flight, not the provoke's timer.
        /// </summary>
        protected override void ApplySkillReleaseExpend(CommonData.SKILL_TYPE skill)
        {
            if (skill != CommonData.SKILL_TYPE.PROVOKE)
            {
                base.ApplySkillReleaseExpend(skill);
            }
        }

        protected override void AnimationComplete(string currentName)
        {
            if (B_ATTACK.Equals(currentName))
            {
                CastPending();
                State = CommonData.MONSTER_STATE.PLAY;
                SetMotion(B_FLY, true);
            }
            else if (B_STAMP.Equals(currentName))
            {
                CastPending();
                State = CommonData.MONSTER_STATE.PLAY;
                SetMotion(B_GROUND, true);
            }
            else if (B_DOWN.Equals(currentName))
            {
                standType = CommonData.STAND_TYPE.GROUND;
                groundTime = 0f;
                State = CommonData.MONSTER_STATE.PLAY;
                SetBeeState(FREAKBEE_BOSS_STATE.GROUND);
                SetMotion(B_GROUND, true);
            }
            else if (B_UP.Equals(currentName))
            {
                State = CommonData.MONSTER_STATE.PLAY;
                SetFly();
            }
        }

        /// <summary>
        /// Casts the skill of the attack motion once: at its Skill event, or when the motion ends
        /// if no event came.
        /// </summary>
        private void CastPending()
        {
            if (actSkill != null)
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS3_FIRE1);
                SkillEventAct(actSkill);
                actSkill = null;
            }
        }

        protected override void AnimationEvent(string eventName)
        {
            if ("Skill".Equals(eventName))
            {
                CastPending();
            }
            else if ("Voice".Equals(eventName))
            {
                // Only every third Voice event plays the wing sound.
                voiceCount++;
                if (voiceCount >= 3)
                {
                    voiceCount = 0;
                    SoundManager.Instance.Play(SoundManager.SOUND.BOSS3_FLY);
                }
            }
        }

        protected override void UpdateExtend()
        {
            switch (CommonState.State)
            {
                case CommonData.PLAY_STATE.PLAY:
                    {
                        if (!SpineActPlayCheck)
                        {
                            SpineActPlayCheck = true;
                            SpineAnim.timeScale = 1f;
                        }
                        if (State == CommonData.MONSTER_STATE.PLAY)
                        {
                            if (beeState == FREAKBEE_BOSS_STATE.GROUND)
                            {
                                GroundCheck();
                            }
                            SkillActCheck();
                            DebuffActCheck();
                        }
                    }
                    break;

                case CommonData.PLAY_STATE.SKILL:
                    {
                        switch (State)
                        {
                            case CommonData.MONSTER_STATE.ABSOLUTE_SKILL:
                            case CommonData.MONSTER_STATE.SKILL:
                                // Frozen while the hero's skill plays out, resumed on the next PLAY
                                // frame.
                                SpineAnim.timeScale = 0;
                                SpineActPlayCheck = false;
                                break;
                        }
                    }
                    break;

                default:
                    if (SpineAnim.timeScale <= 0)
                    {
                        SpineAnim.timeScale = 1f;
                    }
                    break;
            }
        }

        private void GroundCheck()
        {
            groundTime += Time.deltaTime;
            if (groundTime >= GROUND_TIME)
            {
                groundTime = 0f;
                TakeOff();
            }
        }

        private void SkillActCheck()
        {
            SkillActTime += Time.deltaTime;
            if (SkillActTime >= BossSkillCheckTime)
            {
                SkillActTime = 0f;
                if (!CommonState.HeroStateOver)
                {
                    SkillAct();
                }
            }
        }

        private void DebuffActCheck()
        {
            DFActTime += Time.deltaTime;
            if (DFActTime >= BossDFCheckTime)
            {
                DFActTime = 0f;
                if (!CommonState.HeroStateOver)
                {
                    DebuffAct();
                }
            }
        }

        /// <summary>
        /// In the air it tries the stingers, then the scratch; on the ground the earthquake.
        /// </summary>
        private void SkillAct()
        {
            if (beeState == FREAKBEE_BOSS_STATE.GROUND)
            {
                if (Random.Range(0f, 1f) < skillActPer[1])
                {
                    PlaySkill(skills[1], B_STAMP);
                }
            }
            else if (Random.Range(0f, 1f) < skillActPer[0])
            {
                PlaySkill(skills[0], B_ATTACK);
            }
            else if (Random.Range(0f, 1f) < skillActPer[2])
            {
                PlaySkill(skills[2], B_ATTACK);
            }
        }

        private void PlaySkill(SkillBase s, string motion)
        {
            State = CommonData.MONSTER_STATE.ABSOLUTE_SKILL;
            actSkill = s;
            SetMotion(motion, false);
        }

        private void DebuffAct()
        {
            // Up to five tries over the debuff slots 3 and up; at most one fires.
            for (int i = 0; i < 5; i++)
            {
                int num = Random.Range(3, skills.Count);
                if (Random.Range(0f, 1f) < skillActPer[num])
                {
                    SkillEventAct(skills[num]);
                    break;
                }
            }
        }
    }
}
