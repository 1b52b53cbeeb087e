/*
 * Drives the goblin boss through two periodic checks. One starts the attack animation and applies
 * the first skill on the next animation event; the other rolls to apply one of the remaining three
 * skills directly. Both checks run only while the game and the boss are in PLAY, so starting the
 * attack pauses them until that animation completes. UpdateExtend freezes the Spine animation
 * while the game shows a skill and the boss is casting, and resumes it afterwards.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Skill;
using SelvaTec.Component;

namespace SelvaTec.Player.Monster
{
    public class GoblinBoss : MonsterBase
    {
        const string G_IDLE = "GB_Idle";
        const string G_ATTACK = "GB_Attack";

        /// <summary>
        /// Skill queued by SkillAct and applied by the next animation event; null means nothing is
        /// pending.
        /// </summary>
        private SkillBase actSkill;

        private System.Collections.Generic.List<SkillBase> skills;

        /// <summary>
        /// Indexed in parallel with skills: entry 0 is the attack chance for skills[0], and entries
        /// 1 to 3 are the chances DebuffAct uses for skills[1] to skills[3]. It therefore needs at
        /// least as many entries as skills.
        /// </summary>
        private float[] skillActPer;

        private int bossVoiceCount = 0;
        
        protected override void InitMonster()
        {
            isBoss = true;
            SetMonster(CommonData.MONSTER.GOBLIN_BOSS, CommonData.STAND_TYPE.GROUND);
            skills = new System.Collections.Generic.List<SkillBase>();
            skills.Add(new Skill_1001());
            skills.Add(new Skill_1004());
            skills.Add(new Skill_1005());
            skills.Add(new Skill_1006());         
            SetName();

            AddBossSkillPer(5, 10, 5.0f, new float[] { 1.6f, 0, 0, 0 });
            AddBossSkillPer(10, 15, 5.0f, new float[] { 1.6f, 0, 0, 0 });
            AddBossSkillPer(15, 12, 5.0f, new float[] { 1.6f, 0, 0, 0 });
            AddBossSkillPer(20, 10.5f, 4.5f, new float[] { 0.6f, 0.0f, 0.1f, 0.1f });
            AddBossSkillPer(30, 7.5f, 4.5f, new float[] { 0.6f, 0, 0.1f, 0.1f });
            AddBossSkillPer(40, 6.5f, 4.5f, new float[] { 0.6f, 0, 0.1f, 0.1f });
            AddBossSkillPer(50, 5.0f, 4.0f, new float[] { 0.7f, 0.05f, 0.15f, 0.15f });
            AddBossSkillPer(60, 4.0f, 3.5f, new float[] { 0.7f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(70, 3.0f, 3.5f, new float[] { 0.7f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(75, 2.5f, 3.5f, new float[] { 0.7f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(80, 2.0f, 3.5f, new float[] { 0.7f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(85, 1.8f, 3.0f, new float[] { 0.8f, 0.15f, 0.3f, 0.3f });
            AddBossSkillPer(90, 1.5f, 3.0f, new float[] { 0.8f, 0.15f, 0.3f, 0.3f });
            AddBossSkillPer(100, 1.2f, 3.0f, new float[] { 0.8f, 0.15f, 0.3f, 0.3f });
     
            SetDefence(GameData.Instance.GoblinBoss.p_defence);
            SetMagicDefence(GameData.Instance.GoblinBoss.m_defence);
            SetEnergyRange(GameData.Instance.GoblinBoss.min_energy, GameData.Instance.GoblinBoss.max_energy);
        }

        protected override void MonsterInit()
        {
            actSkill = null;
            InitSkillCheckTime();
            skillActPer = ChooseSkillPer();
            State = CommonData.MONSTER_STATE.PLAY;
            this.SetMotion(G_IDLE, true);
        }

        /// <summary>
        /// Only the end of the non-looping attack animation returns the boss to PLAY, which is what
        /// lets SkillCheck and DebuffCheck run again.
        /// </summary>
        protected override void AnimationComplete(string currentName)
        {
            if (G_ATTACK.Equals(currentName))
            {
                State = CommonData.MONSTER_STATE.PLAY;
                SetMotion(G_IDLE, true);
            }
        }

        protected override void AnimationEvent(string eventName)
        {
            // Any event name applies the queued skill, and clearing actSkill keeps a second event
            // in the same attack from applying it twice.
            if(actSkill != null)
            {
                SoundManager.Instance.Play(SoundManager.SOUND.EARTH_QUAKE);
                SkillEventAct(actSkill);
                actSkill = null;
            }
            
            if ("Voice".Equals(eventName))
            {
                bossVoiceCount++;
                // Every third Voice event plays the boss voice: counts 1 and 2 stay silent, and 3
                // plays it and resets the count to 0.
                if(bossVoiceCount >= 3)
                {
                    bossVoiceCount = 0;
                    SoundManager.Instance.Play(SoundManager.SOUND.BOSS1_VOICE);
                }                
            }
        }

        protected override void UpdateExtend()
        {
            if (CommonState.State == CommonData.PLAY_STATE.PLAY)
            {
                // SpineActPlayCheck records that the animation was frozen in the SKILL branch
                // below, so the time scale is restored once on returning to PLAY rather than on
                // every frame.
                if (SpineActPlayCheck == false)
                {
                    SpineActPlayCheck = true;
                    SpineAnim.timeScale = 1;
                }
                if (State == CommonData.MONSTER_STATE.PLAY)
                {
                    SkillCheck();
                    DebuffCheck();
                }
            }
            else if (CommonState.State == CommonData.PLAY_STATE.SKILL)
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
            else if (CommonState.State == CommonData.PLAY_STATE.TIME_OVER)
            {

            }
            else
            {
                if (SpineAnim.timeScale <= 0)
                {
                    SpineAnim.timeScale = 1;
                }
            }
        }

        void DebuffCheck()
        {
            DFActTime += Time.deltaTime;
            if (DFActTime >= BossDFCheckTime)
            {
                DFActTime = 0;
                // The timer resets even when the hero is already in a state-over, so a skipped
                // debuff waits a full BossDFCheckTime before the next try.
                if (CommonState.HeroStateOver == false)
                {
                    DebuffAct();
                }
            }
        }

        void DebuffAct()
        {
            // Up to five tries, stopping at the first success. Integer Random.Range excludes its
            // upper bound, so actIndex is 1 to 3 and skills[0] is never chosen here. With chances
            // {0.6, 0, 0.1, 0.1} one try succeeds about 6.7% of the time, and five tries about
            // 29%.
            for (int i = 0; i < 5; ++i)
            {
                int actIndex = Random.Range(1, skills.Count);
                float random = Random.Range(0f, 1f);
                float skillPer = skillActPer[actIndex];
                if (random < skillPer)
                {
                    SkillEventAct(skills[actIndex]);
                    break;
                }
            }
        }

        void SkillCheck()
        {
            SkillActTime += Time.deltaTime;
            if (SkillActTime >= BossSkillCheckTime)
            {
                SkillActTime = 0;
                if (CommonState.HeroStateOver == false)
                {
                    SkillAct();
                }
            }
        }

        void SkillAct()
        {
            float rand = Random.Range(0f, 1f);
            float skillPer = skillActPer[0];
            // With a chance of 1.6, as in the first three rows, every roll from 0 to 1 passes, so
            // the attack starts each time the timer elapses.
            if (rand < skillPer)
            {
                // Leaving PLAY stops SkillCheck and DebuffCheck until AnimationComplete sees the
                // attack end.
                State = CommonData.MONSTER_STATE.ABSOLUTE_SKILL;
                actSkill = skills[0];
                SetMotion(G_ATTACK, false);
            }
        }

        protected override void SetMotionName()
        {
            SetIdleName(G_IDLE);
        }

        void SetName()
        {
            monsterName = CommonData.BossName(Monster);
        }

    }
}
