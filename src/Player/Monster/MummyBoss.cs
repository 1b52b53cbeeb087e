/*
 * Runs a ground boss whose six skills split into two groups with separate timers. While the global
 * play state is PLAY and no attack motion is running, SkillActCheck rolls one of three attacks, at
 * indices 0 to 2. Each attack plays a motion and queues its skill for that motion's Skill events.
 * DebuffActCheck rolls one of three debuffs, at indices 3 to 5, which take effect at once with no
 * motion. The skillAct flag blocks both timers from the moment an attack starts until
 * AnimationComplete returns to idle.
 */
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Component;
using SelvaTec.Game;
using SelvaTec.Skill;

namespace SelvaTec.Player.Monster
{
    public class MummyBoss : MonsterBase
    {
        private const string MUMMY_IDLE = "B_Mira_Idle";
        private const string MUMMY_ATTACK1 = "B_Mira_Attack1";
        private const string MUMMY_ATTACK2 = "B_Mira_Attack2";
        private const string MUMMY_ATTACK3 = "B_Mira_Attack3";

        /// <summary>
        /// Attack skill queued by SetSkill until the next Skill1, Skill2 or Skill3 event fires it.
        /// </summary>
        private SkillBase actSkill;
        private List<SkillBase> skills;
        private float[] skillActPer;
        /// <summary>
        /// True while an attack motion runs; it pauses both the skill and the debuff timers.
        /// </summary>
        private bool skillAct;
        private int voiceCount = 0;
        protected override void InitMonster()
        {
            isBoss = true;
            // Order matters: SkillAct maps indices 0 to 2 to the three attack motions, and
            // DebuffAct draws only from index 3 upward.
            skills = new List<SkillBase>();
            skills.Add(new Skill_1001());   // 화이어볼
            skills.Add(new Skill_1009());   // 화염방사형
            skills.Add(new Skill_1010());   // 화산형
            skills.Add(new Skill_1004());   // 힘감소
            skills.Add(new Skill_1005());   // 속도감소
            skills.Add(new Skill_1006());   // 침묵

            // Each array holds one chance per skill, in list order. With the first three rows
            // debuffs never fire, since indices 3 to 5 are 0. An attack attempt picks index 0, 1
            // or 2 with equal odds and succeeds with chance (0.2 + 0.1 + 0) / 3 = 0.1, so five
            // attempts give 1 - 0.9^5 ≈ 0.41.
            AddBossSkillPer(5, 15f, 5f, new float[] { 0.2f, 0.1f, 0, 0, 0, 0 });
            AddBossSkillPer(10, 12f, 5f, new float[] { 0.2f, 0.1f, 0, 0, 0, 0 });
            AddBossSkillPer(15, 10f, 5f, new float[] { 0.2f, 0.1f, 0, 0, 0, 0 });
            AddBossSkillPer(20, 9f, 4.5f, new float[] { 0.3f, 0.12f, 0.05f, 0, 0.2f, 0.1f });
            AddBossSkillPer(25, 8f, 4.5f, new float[] { 0.3f, 0.12f, 0.05f, 0, 0.2f, 0.1f });
            AddBossSkillPer(30, 7f, 4.5f, new float[] { 0.3f, 0.12f, 0.05f, 0, 0.2f, 0.1f });
            AddBossSkillPer(35, 6.5f, 4.5f, new float[] { 0.3f, 0.12f, 0.05f, 0, 0.2f, 0.1f });
            AddBossSkillPer(40, 5f, 4f, new float[] { 0.5f, 0.18f, 0.1f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(45, 4.5f, 4f, new float[] { 0.5f, 0.18f, 0.1f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(50, 4.2f, 4f, new float[] { 0.5f, 0.18f, 0.1f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(55, 3.8f, 4f, new float[] { 0.5f, 0.18f, 0.1f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(60, 3.4f, 3.5f,  new float[] { 0.6f, 0.2f, 0.15f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(70, 3f, 3.5f,  new float[] { 0.6f, 0.2f, 0.15f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(80, 2.6f, 3.5f, new float[] { 0.6f, 0.2f, 0.15f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(85, 2.2f, 3.5f, new float[] { 0.6f, 0.2f, 0.15f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(90, 2f, 3f, new float[] { 0.8f, 0.3f, 0.2f, 0.3f, 0.3f, 0.3f });
            AddBossSkillPer(95, 1.5f, 3f, new float[] { 0.8f, 0.3f, 0.2f, 0.3f, 0.3f, 0.3f });
            AddBossSkillPer(100, 1.2f, 3f, new float[] { 0.8f, 0.3f, 0.2f, 0.3f, 0.3f, 0.3f });

            SetDefence(GameData.Instance.MummyBoss.p_defence);
            SetMagicDefence(GameData.Instance.MummyBoss.m_defence);
            SetEnergyRange(GameData.Instance.MummyBoss.min_energy, GameData.Instance.MummyBoss.max_energy);
            SetMonster(CommonData.MONSTER.MUMMY_BOSS, CommonData.STAND_TYPE.GROUND);
            SetName();
        }

        /// <summary>
        /// Clears any queued attack and the running flag, so a new fight starts with both timers
        /// free.
        /// </summary>
        protected override void MonsterInit()
        {
            skillAct = false;
            actSkill = null;
            InitSkillCheckTime();
            skillActPer = ChooseSkillPer();
            State = CommonData.MONSTER_STATE.PLAY;
            SetIDLE();
        }
        /// <summary>
        /// Only the three attack motions lead back to idle; other motions end without a state
        /// change here.
        /// </summary>
        protected override void AnimationComplete(string currentName)
        {
            if (MUMMY_ATTACK1.Equals(currentName) || MUMMY_ATTACK2.Equals(currentName) || MUMMY_ATTACK3.Equals(currentName))
            {
                SetIdle();
            }
        }

        private void SetIdle()
        {
            State = CommonData.MONSTER_STATE.PLAY;
            SetMotion(MUMMY_IDLE, true);
            skillAct = false;
        }

        /// <summary>
        /// Each Skill event fires and clears actSkill, so a motion that sends more than one still
        /// applies the queued skill once. Voice plays its sound on every third event.
        /// </summary>
        protected override void AnimationEvent(string eventName)
        {
            if ("Voice".Equals(eventName))
            {
                voiceCount++;
                if(voiceCount >= 3)
                {
                    voiceCount = 0;
                    SoundManager.Instance.Play(SoundManager.SOUND.BOSS4_VOICE);
                }
            }

            else if ("AttackVoice".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS4_VOICE);
            }

            else if ("Banding".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS4_BANDING);
            }

            else if ("Skill1".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.EARTH_QUAKE);
                if (actSkill != null)
                {
                    SkillEventAct(actSkill);
                    actSkill = null;
                }
            }

            else if ("Skill2".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS4_BAT);
                if (actSkill != null)
                {
                    SkillEventAct(actSkill);
                    actSkill = null;
                }
            }

            else if ("Skill3".Equals(eventName))
            {
                if (actSkill != null)
                {
                    SkillEventAct(actSkill);
                    actSkill = null;
                }
            }
        }

        /// <summary>
        /// In PLAY, the animation is unpaused if a skill pause froze it, and the timers tick only
        /// while no attack runs. During a global skill pause, the animation freezes only if this
        /// boss is in the middle of a skill.
        /// </summary>
        protected override void UpdateExtend()
        {
            if (CommonData.PLAY_STATE.PLAY == CommonState.State)
            {
                if(SpineActPlayCheck == false)
                {
                    SpineActPlayCheck = true;
                    SpineAnim.timeScale = 1;
                }

                if (skillAct == false)
                {
                    SkillActCheck();
                    DebuffActCheck();
                }
                return;
            }

            else if(CommonData.PLAY_STATE.SKILL == CommonState.State)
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
            }
        }

        /// <summary>
        /// Uses its own timer, DFActTime against BossDFCheckTime, apart from the attack timer. The
        /// timer resets at each check even when the hero state is over and nothing runs.
        /// </summary>
        private void DebuffActCheck()
        {
            DFActTime += UnityEngine.Time.deltaTime;
            if(DFActTime >= BossDFCheckTime)
            {
                DFActTime = 0;
                if (CommonState.HeroStateOver == false)
                {
                    DebuffAct();
                }
            }
        }

        private void SkillActCheck()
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
                 
        /// <summary>
        /// Range(3, skills.Count) has an exclusive upper bound and draws index 3, 4 or 5. It makes
        /// up to five attempts and stops at the first hit. The debuff takes effect at once without
        /// changing State or skillAct.
        /// </summary>
        private void DebuffAct()
        {
            for (int i = 0; i < 5; i++)
            {
                int num = UnityEngine.Random.Range(3, skills.Count);
                float rand = UnityEngine.Random.Range(0, 1f);
                float check = skillActPer[num];
                if (rand < check)
                {
                    SkillEventAct(skills[num]);
                    break;
                }
            }
        }

        /// <summary>
        /// Range(0, 3) draws only the attack indices 0 to 2, each tied to its own motion. It makes
        /// up to five attempts and stops at the first success.
        /// </summary>
        private void SkillAct()
        {
            bool act = false;
            for (int i = 0; i < 5; i++)
            {
                int num = UnityEngine.Random.Range(0, 3);
                float rand = UnityEngine.Random.Range(0, 1f);
                float check = skillActPer[num];
                bool skillCheck = rand < check;
                switch (num)
                {
                    case 0: // 화이어볼릭
                        if (skillCheck)
                        {
                            CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2611);
                            SetSkill(skills[0], MUMMY_ATTACK1);
                            act = true;
                        }
                        break;
                    case 1: // 화염방사
                        if (skillCheck)
                        {
                            SetSkill(skills[1], MUMMY_ATTACK2);
                            act = true;
                        }
                        break;
                    case 2: // 화산형
                        if (skillCheck)
                        {
                            SetSkill(skills[2], MUMMY_ATTACK3);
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
        /// Every attack enters ABSOLUTE_SKILL and sets skillAct, which stays set until the attack
        /// motion completes and SetIdle clears it.
        /// </summary>
        private void SetSkill(SkillBase skill, string mostion)
        {
            skillAct = true;
            State = CommonData.MONSTER_STATE.ABSOLUTE_SKILL;
            actSkill = skill;
            SetMotion(mostion, false);
        }

        protected override void SetMotionName()
        {
            SetIdleName(MUMMY_IDLE);
        }

        private void SetName()
        {
            monsterName = CommonData.BossName(Monster);
        }
    }
}
