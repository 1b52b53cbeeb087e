/*
 * Holds one monster skill entry and decides, through a countdown and a random roll, when it fires.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Skill;

namespace SelvaTec.Player.Monster
{
    public class SkillData
    {
        private string skillName;
        private CommonData.MONSTER_STATE state;
        private SkillBase skill;
        private bool isOnlyFront;
        private float delayTime;
        private float term;
        private float actPer;

        private float effectTime;
        private PlayerBase.EFFECT_SOUND effectSound;
        /// <summary>
        /// delayTime starts at term, so the first roll comes only after a full term has passed.
        /// </summary>
        public SkillData(string sn, CommonData.MONSTER_STATE s, SkillBase sk, bool front, float t, float ap, float et = 0, PlayerBase.EFFECT_SOUND es = PlayerBase.EFFECT_SOUND.NONE)
        {
            skillName = sn;
            state = s;
            skill = sk;
            isOnlyFront = front;
            term = t;
            actPer = ap;
            effectTime = et;
            effectSound = es;
            delayTime = term;
        }

        public void SkillStart()
        {
            delayTime = term;
        }

        public string SkillAniName { get { return skillName; } }
        public SkillBase Skill { get { return skill; } }
        public bool IsOnlyFront { get { return isOnlyFront; } }
        public CommonData.MONSTER_STATE SkillState { get { return state; } }
        public float EffectTime { get { return effectTime; } }
        public PlayerBase.EFFECT_SOUND EffectSound {  get { return effectSound; } }
        /// <summary>
        /// Reading Act has side effects: each read subtracts deltaTime, so it should be read once
        /// per frame. When the countdown runs out it rolls once and restarts. The result is true
        /// when the roll is at least actPer, so actPer 0.6 with term 5 gives a 40% chance about
        /// every five seconds. actPer 0 always fires, and a term of 0 or less rolls on every read.
        /// </summary>
        public bool Act {
            get {

                bool ret = false;
                delayTime -= Time.deltaTime;
                if (delayTime <= 0)
                {
                    float r = Random.Range(0f, 1f);
                    if (r >= actPer){
                        ret = true;
                    }
                    delayTime = term;
                }
                return ret;
            }
        }

        public float ActPer { get { return actPer; } }
    }
}
