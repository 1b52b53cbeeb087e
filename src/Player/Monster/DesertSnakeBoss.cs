/*
 * Runs the snake boss. When damage pushes energy below a threshold, or every 150 hits in
 * time-attack mode, the boss retreats into a hidden phase. It leaves that phase once the player
 * lands a random 15 to 19 taps on its hit area. Animation-complete callbacks move it through
 * attack, hide, hidden idle, hide-out and idle. Each step swaps the collider, UI anchors and
 * attack point between the tall and lowered poses. While the monster state is PLAY, per-frame
 * timers roll the main attack and side skills against the chance array picked in MonsterInit.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Game;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Player.Monster
{
	public class DesertSnakeBoss : MonsterBase
    {
        public Animator Anim;

        public GameObject TouchView;
        public BoxCollider HitBox;

        /// <summary>
        /// isHide is true only between the end of the HIDE animation and the tap that starts
        /// HIDE_OUT; while it is set, taps count toward leaving and the main attack is not rolled.
        /// </summary>
        private bool isHide = false;
        private const string HIDE_IDLE = "B_Snake_Hide1";
        private const string HIDE = "B_Snake_Hide2";
        private const string HIDE_OUT = "B_Snake_Hide3";
        private const string ATTACK = "B_Snake_Attack";
        /// <summary>
        /// Index of the next entry in hideEnergy that can still trigger a hide; once it reaches the
        /// list's length, energy no longer causes hiding.
        /// </summary>
        private int hideCount = 0;
        private List<long> hideEnergy;
        /// <summary>
        /// Number of taps needed to leave the hidden pose, rerolled each time the boss hides.
        /// </summary>
        private int completeTouchCount = 0;
        private int touchCount = 0;
        /// <summary>
        /// Set when a hide is due while the boss is using a skill; the end of the ATTACK animation
        /// consumes it and plays HIDE.
        /// </summary>
        bool isHideReady;


        /// <summary>
        /// Attack point offsets for the standing and the hidden pose; HideWakeUp and the HIDE
        /// completion move AttackPoint between them.
        /// </summary>
        private Vector3 OutAttackPosition = new Vector3(0.24f, 2.23f, -1f);
        private Vector3 HideAttackPosition = new Vector3(0.01f, 0.2f, -1f);


        private bool isAttack = false;

        HitAreaManager HAManager;

        SkillBase actSkill = null;

        private List<SkillBase> skills;

        /// <summary>
        /// Per-skill chances lined up with the skills list by index: entry 0 drives the main attack
        /// and entries 1 to 3 drive DebuffAct.
        /// </summary>
        float[] skillActPer;


        /// <summary>
        /// voiceCount throttles the "Voice" event; timeAttackHit counts damage calls in time-attack
        /// mode.
        /// </summary>
        int voiceCount = 0;
        int timeAttackHit = 0;
        public DesertSnakeBoss()
        {

        }

        protected override void InitMonster()
        {
            // Taps on the hidden boss arrive only through this event, so without a HitArea the
            // boss cannot be forced out of hiding.
            if (HitArea != null)
            {
                HAManager = HitArea.GetComponent<HitAreaManager>();
                HAManager.OnHitEvent += HAManager_OnHitEvent;
            }
            isBoss = true;
            SetMonster(CommonData.MONSTER.DESERT_SNAKE_BOSS, CommonData.STAND_TYPE.GROUND);
            SetName();

            CommonUtil.SetActive(TouchView.gameObject, false);

            // Index 0 is the main attack used by SkillAct; indices 1 to 3 are the side skills that
            // DebuffAct rolls.
            skills = new List<SkillBase>();
            skills.Add(new Skill_1007());
            skills.Add(new Skill_1004());
            skills.Add(new Skill_1005());
            skills.Add(new Skill_1006());

            hideEnergy = new List<long>();

            // Each row registers a four-entry chance array matching the skills list. For example,
            // the first row gives the main attack a 0.3 chance and the three side skills zero, so
            // they cannot fire while it is the chosen row.
            AddBossSkillPer(5, 15f, 5f, new float[] { 0.3f, 0f, 0f, 0f });
            AddBossSkillPer(10, 10f, 5f, new float[] { 0.3f, 0f, 0f, 0f });
            AddBossSkillPer(20, 7.5f, 4.5f, new float[] { 0.4f, 0f, 0.1f, 0.1f });
            AddBossSkillPer(25, 6.5f, 4.5f, new float[] { 0.4f, 0f, 0.1f, 0.1f });
            AddBossSkillPer(30, 5.5f, 4.5f, new float[] { 0.4f, 0f, 0.1f, 0.1f });
            AddBossSkillPer(40, 4f, 4f, new float[] { 0.5f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(50, 3f, 4f, new float[] { 0.5f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(60, 2f, 4f, new float[] { 0.5f, 0.1f, 0.2f, 0.2f });
            AddBossSkillPer(70, 3.5f, 3.5f, new float[] { 0.7f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(80, 3f, 3.5f, new float[] { 0.7f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(85, 2f, 3.5f, new float[] { 0.7f, 0.2f, 0.3f, 0.3f });
            AddBossSkillPer(90, 1.5f, 3f, new float[] { 0.8f, 0.3f, 0.3f, 0.3f });
            AddBossSkillPer(100, 1.2f, 3f, new float[] { 0.8f, 0.3f, 0.3f, 0.3f });


            SetDefence(GameData.Instance.DesertSnakeBoss.p_defence);
            SetMagicDefence(GameData.Instance.DesertSnakeBoss.m_defence);
            SetEnergyRange(GameData.Instance.DesertSnakeBoss.min_energy, GameData.Instance.DesertSnakeBoss.max_energy);
        }

        protected override void MonsterInit()
        {
            // timeAttackHit is reset only in time-attack mode, the only mode that reads it.
            if (CommonState.GameMode == CommonData.GAME_MODE.TIME_ATTACK)
            {
                timeAttackHit = 0;
            }
            SetHitArea();
            isHideReady = false;
            isHide = false;
            touchCount = 0;
            hideCount = 0;
            InitSkillCheckTime();

            // The chance array is picked once per initialisation and held until the next
            // MonsterInit.
            skillActPer = ChooseSkillPer();

            State = CommonData.MONSTER_STATE.PLAY;
            CommonUtil.SetActive(TouchView.gameObject, false);
            // Rebuilds the energy thresholds from the current fullEnergy; InitComplete does the
            // same.
            setHideState();
            SetIDLE();
        }

        void SetHitArea(bool isHide = false)
        {
            // The hidden box is 2.7 high, centred at 0.8, against 6.1 high, centred at 2.5, when
            // standing. The apple point, skill alarm and state container are lowered by 2.6 to
            // stay above the shorter body.
            if (isHide)
            {
                HitBox.center = new Vector3(0, 0.8f, 0);
                HitBox.size = new Vector3(3.7f, 2.7f, 1f);

                ApplePoint.transform.localPosition = new Vector3(-0.2f,3.5f,-0.1f);
                SkillAlarm.transform.localPosition = new Vector3(-0.2f, 3.5f, -0.1f);
                StateContainer.transform.localPosition = new Vector3(-0.2f, 3.1f, 0f);
            }
            else
            {
                HitBox.center = new Vector3(0, 2.5f, 0);
                HitBox.size = new Vector3(3.7f, 6.1f, 1f);
                ApplePoint.transform.localPosition = new Vector3(-0.2f, 6.1f, -0.1f);
                SkillAlarm.transform.localPosition = new Vector3(-0.2f, 6.1f, -0.1f);
                StateContainer.transform.localPosition = new Vector3(-0.2f, 5.7f, 0f);
            }
        }



        void HAManager_OnHitEvent()
        {
            HideWakeUp();
        }

        void HideWakeUp()
        {
            

            // Taps are ignored unless the boss is fully hidden, so hits during the hide or
            // hide-out animations do not count.
            if (isHide)
            {
                touchCount++;
                // For example, with completeTouchCount 17 the seventeenth tap starts HIDE_OUT and
                // resets the count. The boss stays invincible until AnimationComplete sees
                // HIDE_OUT end.
                if (completeTouchCount <= touchCount)
                {
                    touchCount = 0;
                    CommonUtil.SetActive(TouchView.gameObject, false);
                    State = CommonData.MONSTER_STATE.INVINCIBILITY;
                    isHide = false;
                    SetMotion(HIDE_OUT, false);
                    AttackPoint.transform.localPosition = OutAttackPosition;
                    // Stopping and restarting the communication manager restarts it after the
                    // forced talk played on hiding.
                    CommunicationManager.Instance.Stop();
                    CommunicationManager.Instance.Run();
                }
                else
                {
                    SoundManager.Instance.Play(SoundManager.SOUND.NORMAL_HIT);
                    // Shake is set back to 0 by OnShakeComplete.
                    Anim.SetInteger("Shake", 1);
                }
            }
        }

        protected override void InitComplete()
        {
            setHideState();
        }
        void setHideState()
        {
            hideEnergy.Clear();
            // Integer division splits the energy into thirds. With fullEnergy 1000, minusEnergy is
            // 333 and the thresholds are 667 and 334, so at most two hides happen per life outside
            // time attack.
            long minusEnergy = fullEnergy / 3;
            hideEnergy.Add(fullEnergy - minusEnergy);
            hideEnergy.Add(fullEnergy - (minusEnergy * 2));
        }

        protected override void AnimationComplete(string currentName)
        {
            // The ATTACK animation ends the main attack; a hide that was deferred while the skill
            // ran is started here instead of returning to idle.
            if (ATTACK.Equals(currentName))
            {
                if (isHideReady)
                {
                    State = CommonData.MONSTER_STATE.INVINCIBILITY;
                    isHideReady = false;
                    SetMotion(HIDE, false);
                }
                else
                {
                    SetIDLE();
                    State = CommonData.MONSTER_STATE.PLAY;
                }
            }
			else if (HIDE.Equals(currentName)) 
			{
                SetHitArea(true);
                CommonUtil.SetActive(TouchView.gameObject, true);
                isHide = true;
                touchCount = 0;
                completeTouchCount = UnityEngine.Random.Range(15,20);
                AttackPoint.transform.localPosition = HideAttackPosition;
                SetMotion(HIDE_IDLE, true);
                CommunicationManager.Instance.ForceTalk(TalkCode.Code.WARRIOR_1407);
                
                // The stage-2 boss tip is shown only while its StageData flag is unset.
                if (!StageData.Instance.Stage2BossTip2)
                {
                    TipManager.Instance.Show(CommonData.TIP_TYPE.BOSS_STAGE2, 1);
                }                
            }
            else if (HIDE_OUT.Equals(currentName))
            {
                // Back to the tall collider and the PLAY state, so timers and hide checks resume.
                SetHitArea();
                State = CommonData.MONSTER_STATE.PLAY;
                SetIDLE();
            }


        }

        protected override void AnimationEvent(string eventName)
        {

            if ("Skill".Equals(eventName))
            {
                // The attack's effect is applied when the animation reaches its "Skill" event, and
                // actSkill is cleared so the effect lands once per attack.
                if (actSkill != null)
                {
                    SkillEventAct(actSkill);
                    actSkill = null;
                }
            }
            else if("Voice".Equals(eventName))
            {
                voiceCount++;
                // Only every third "Voice" event plays the voice sound.
                if(voiceCount >= 3)
                {
                    voiceCount = 0;
                    SoundManager.Instance.Play(SoundManager.SOUND.BOSS2_VOICE);
                }
                
            }
            else if ("AttackVoice".Equals(eventName) || "DownVoice".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS2_VOICE);
            }
            else if ("Fire".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS2_FIRE1);
            }
            else if("Down".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS2_UPDOWN);
            }
            else if("Up".Equals(eventName))
            {
                SoundManager.Instance.Play(SoundManager.SOUND.BOSS2_UPDOWN);
            }
        }

        protected override void SetDanageAct(long dmg)
        {
            // No new hide check while already hidden or with a hide already pending.
            if (!isHide && !isHideReady)
            {
                bool isHideCheck = false;
                switch(CommonState.GameMode)
                {
                    default:
                        {
                            // Only one threshold is tested per hit: a hit that drops energy below
                            // both raises hideCount once, and the second threshold is checked on
                            // the next hit.
                            if (hideCount < hideEnergy.Count)
                            {
                                long checkEnergy = hideEnergy[hideCount];
                                if (currentEnergy < checkEnergy)
                                {
                                    hideCount++;
                                    isHideCheck = true;
                                }
                            }
                        }
                        break;
                    case CommonData.GAME_MODE.TIME_ATTACK:
                        {
                            timeAttackHit++;
                            // In time attack, every 150th damage call triggers a hide regardless
                            // of energy.
                            if(timeAttackHit >= 150)
                            {
                                timeAttackHit = 0;
                                isHideCheck = true;
                            }
                        }
                        break;
                }

                
                if (isHideCheck)
                {
                    // A hide cannot interrupt a running skill, so it is flagged and started when
                    // the ATTACK animation completes.
                    if ( State != CommonData.MONSTER_STATE.ABSOLUTE_SKILL
                        && State != CommonData.MONSTER_STATE.SKILL)
                    {
                        State = CommonData.MONSTER_STATE.INVINCIBILITY;
                        SetMotion(HIDE, false);
                    }
                    else
                    {
                        isHideReady = true;
                    }
                    
                }
            }
        }
        protected override void SetMotionName()
        {
            SetIdleName("B_Snake_Idle");


        }
        protected override void UpdateExtend()
        {
            
            switch (CommonState.State)
            {
                case CommonData.PLAY_STATE.PLAY:
                    {
                        // Restores animation speed once after a pause; SpineActPlayCheck stops it
                        // being reset every frame.
                        if(!SpineActPlayCheck)
                        {
                            SpineActPlayCheck = true;
                            SpineAnim.timeScale = 1f;
                        }
                        // Skill and debuff timers advance only in the PLAY state, so invincible,
                        // hidden or attacking phases do not build up time.
                        if (State == CommonData.MONSTER_STATE.PLAY)
                        {
                            SkillActCheck();
                            DebuffActCheck();
                        }
                    }
                    break;

                case CommonData.PLAY_STATE.SKILL:
                    {
                        switch (State)
                        {

                            // While the game is in its skill state, a boss in either skill state
                            // is frozen by setting the animation time scale to 0.
                            case CommonData.MONSTER_STATE.ABSOLUTE_SKILL:
                            case CommonData.MONSTER_STATE.SKILL:
                                SpineAnim.timeScale = 0;
                                SpineActPlayCheck = false;
                                break;
                            default:
                                break;
                        }
                    }
                    break;

                default:
                    // In other game states, a frozen animation is restarted at normal speed.
                    if (SpineAnim.timeScale <= 0)
                    {
                        SpineAnim.timeScale = 1f;
                    }
                    break;

            }

        }

        void DebuffActCheck()
        {
            DFActTime += Time.deltaTime;
            // The timer is reset whenever it reaches the interval, even if the hero state blocks
            // the debuff.
            if (DFActTime >= BossDFCheckTime)
            {
                DFActTime = 0f;
                if (!CommonState.HeroStateOver)
                {
                    DebuffAct();
                }
            }
        }

        void SkillActCheck()
        {
            SkillActTime += Time.deltaTime;
            if (SkillActTime >= BossSkillCheckTime)
            {
                SkillActTime = 0f;
                // The timer still resets while hidden, so the attack roll for that interval is
                // skipped rather than delayed.
                if (!isHide)
                {
                    if (!CommonState.HeroStateOver)
                    {
                        SkillAct();
                    }
                }
            }
        }

        void DebuffAct()
        {
            // Up to five tries; each picks a side skill index from 1 to skills.Count - 1, so index
            // 0 is never picked here. The first roll below that skill's chance fires it, so at
            // most one side skill per interval.
            for (int i = 0; i < 5; i++)
            {
                int randomCode = UnityEngine.Random.Range(1, skills.Count);
                float randomDF = UnityEngine.Random.Range(0.0f, 1f);
                float DF = skillActPer[randomCode];
                if (randomDF < DF)
                {                    
                    SkillEventAct(skills[randomCode]);
                    break;
                }
            }
        }

        void SkillAct()
        {
            float randomF = UnityEngine.Random.Range(0.0f,1f);
            float skillPer = skillActPer[0];
            // For example, with skillActPer[0] of 0.4 the attack starts on about 40 percent of
            // intervals; its effect waits for the "Skill" animation event.
            if(randomF < skillPer)
            {
                CommunicationManager.Instance.ForceTalk(TalkCode.Code.ARCHER_2408);
                State = CommonData.MONSTER_STATE.ABSOLUTE_SKILL;
                actSkill = skills[0];
                SetMotion(ATTACK, false);
            }
        }




        void SetName()
        {    
			// The boss name comes from CommonData by monster kind rather than a random list.
			monsterName = CommonData.BossName( this.Monster );
        }
		public void OnShakeComplete()
		{
            // Clears the shake flag set by a tap on the hidden boss.
            Anim.SetInteger("Shake", 0);
        }

    }
}
