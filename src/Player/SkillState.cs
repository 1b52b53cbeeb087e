/*
 * Holds timing and chance data for skills. SkillPerData is a read-only record of a level key, two
 * periods and a list of chances read by index. SkillActData keeps level ranges, each with its own
 * period and chance. Each call to IsAct adds the elapsed time, and once the period for the given
 * level is reached it resets the count and rolls a random value against that level's chance. Init
 * clears the count.
 */
using UnityEngine;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Skill;

namespace SelvaTec.Player
{
    public class SkillPerData
    {
        private int levelBelow; // 이 레벨보다 낮은경우 (Key)
        private float skillTerm; // 주기 ( 1 초 마다)
        private float debuffTerm; // 주기 ( 1 초 마다)
        private float[] actPer; // HP 내림차순

        /// <summary>
        /// With no values after dt, params gives an empty array, so GetPer returns 0 for every
        /// index.
        /// </summary>
        public SkillPerData(int lv,float st,float dt , params float[] aps)
        {
            levelBelow = lv;
            skillTerm = st;
            debuffTerm = dt;

            if (aps != null)
            {
                actPer = aps;
            }
        }

        public int LevelBelow { get { return levelBelow; } }
        public float SkillTerm { get { return skillTerm; } }
        public float DebuffTerm { get { return debuffTerm; } }
        public float[] ActPer { get { return actPer;} }
        
        /// <summary>
        /// Any index outside the array returns 0 instead of throwing.
        /// </summary>
        public float GetPer(int idx)
        {
            float per = 0f;
            if (idx >= 0 && idx < actPer.Length)
            {
                per = actPer[idx];
            }
            return per;
        }
    }

    public class SkillActData
    {
        private string skillAniName; // 스킬 애니메이션 이름
        private SkillBase skill; // 스킬
        private CommonData.MONSTER_STATE state; // 자신의 상태
        private bool isFront; // 앞에서 나가는지 뒤에서 나가는지
        private float effectTime;

        /// <summary>
        /// Four parallel lists; entry i in each belongs to the same range added by AddActLevel.
        /// </summary>
        private List<float> actTimeList = new List<float>();
        private List<int> minLevelList = new List<int>();
        private List<int> maxLevelList = new List<int>();
        private List<float> actPerList = new List<float>();

        /// <summary>
        /// Time summed by IsAct since the last period was reached or since Init ran.
        /// </summary>
        private float actTimeCheck = 0;
        
        public SkillActData(string sn, SkillBase s, CommonData.MONSTER_STATE ms, bool front,float et=0)
        {
            skillAniName = sn;
            skill = s;
            isFront = front;
            state = ms;
            effectTime = et;
        }
        public string SkillAniName { get { return skillAniName; } }
        public SkillBase Skill { get { return skill; } }
        /// <summary>
        /// Returns NONE when no skill object was given.
        /// </summary>
        public CommonData.SKILL_TYPE SkillType { 
            get {
                var type = CommonData.SKILL_TYPE.NONE;
                if (skill !=null)
                {
                    type = skill.SkillType;
                }
                return type;
            }
        }
        public CommonData.MONSTER_STATE SkillState { get { return state; } }
        public bool Front { get { return isFront; }}

        public float EffectTime { get { return effectTime; } }


        /// <summary>
        /// Ranges are neither sorted nor checked for overlap; lookups use the first added range
        /// that contains the level.
        /// </summary>
        public void AddActLevel(int minLv, int maxLv, float actTime, float per)
        {
            actTimeList.Add(actTime);
            minLevelList.Add(minLv);
            maxLevelList.Add(maxLv);
            actPerList.Add(per);

        }

        /// <summary>
        /// Returns -1 when no range fits and the level is not above the last added max, and at
        /// least one range must be added before calling. For example, with ranges 1–10 at 3s and
        /// 11–20 at 2s, level 5 gives 3, level 25 gives 2 (above 20, so the last entry is used),
        /// and level 0 gives -1.
        /// </summary>
        public float GetActTime(int lv)
        {
            float actTime = -1;
            for (int i = 0, cnt = actTimeList.Count; i < cnt;i++ )
            {
                var min = minLevelList[i];
                var max = maxLevelList[i];
                if (lv >= min && lv <= max)
                {
                    actTime = actTimeList[i];
                    break;
                }
            }

            if (actTime == -1)
            {
                var lastMaxLv = maxLevelList[maxLevelList.Count - 1];
                if (lv > lastMaxLv)
                {
                    actTime = actTimeList[actTimeList.Count - 1];
                }
            }

            return actTime;
        }

        /// <summary>
        /// Same lookup as GetActTime but over the chances, so both return values from the same
        /// range.
        /// </summary>
        public float GetActPer(int lv)
        {
            float actPer = -1;
            for (int i = 0, cnt = actPerList.Count; i < cnt; i++)
            {
                var min = minLevelList[i];
                var max = maxLevelList[i];
                if (lv >= min && lv <= max)
                {
                    actPer = actPerList[i];
                    break;
                }
            }

            if (actPer == -1)
            {
                var lastMaxLv = maxLevelList[maxLevelList.Count - 1];
                if (lv > lastMaxLv)
                {
                    actPer = actPerList[actPerList.Count - 1];
                }
            }

            return actPer;
        }

        public void Init()
        {
            actTimeCheck = 0;
        }

        /// <summary>
        /// Time accumulates even when the level has no period. For example, with a period of 3 and
        /// 0.5 per call, the sixth call reaches 3.0 and resets the count to 0. The roll then
        /// succeeds if the random value is at most the chance, so a chance of 1 always fires. The
        /// count resets whether or not the roll succeeds.
        /// </summary>
        public bool IsAct(int lv , float gameTime)
        {
            var act = false;

            var actTime = GetActTime(lv);
            actTimeCheck += gameTime;

            if (actTime != -1 && actTimeCheck >= actTime)
            {
                actTimeCheck = 0;
                var actPer = GetActPer(lv);

                if (actPer != -1)
                {
                    // Random.Range with float arguments includes both ends, so a value of exactly
                    // 1 can occur.
                    var per = Random.Range(0f, 1f); 

                    if (per <= actPer)
                    {
                        act = true;
                    }
                }
            }

            return act;
        }

    }
}
