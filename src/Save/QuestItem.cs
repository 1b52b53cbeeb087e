/*
 * Stores one quest's target, reward and running count as public fields, so JsonUtility persists
 * them inside QuestData's list. SetReward fills the fixed part and AddCount advances it.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Save
{
    [System.Serializable]
    public class QuestItem
    {        
        public QuestData.QUEST_TYPE qtype;
        public CommonData.PROPERTY_CODE pcode;
        public int pcount;
        public int limit;
        public int Count;
        public bool Complete;

        public QuestItem()
        {            
        }
        /// <summary>
        /// Resets progress but keeps the type, limit and reward.
        /// </summary>
        public void Init()
        {
            Count = 0;
            Complete = false;
        }

        public QuestData.QUEST_TYPE QuestType { get { return qtype; } }
        public CommonData.PROPERTY_CODE PropertyCode { get { return pcode; } }
        public int PropertyCount { get { return pcount; } }
        public int Limit { get { return limit; } }

        public void SetReward(QuestData.QUEST_TYPE qt, int limit, CommonData.PROPERTY_CODE pcode, int pcount)
        {
            qtype = qt;
            this.limit = limit;
            this.pcode = pcode;
            this.pcount = pcount;
        }

        /// <summary>
        /// Adds c without a cap and returns true only on the call that first reaches the limit. For
        /// example, with limit 3 and Count 2, AddCount(5) gives 7 and true, and any later call
        /// gives false, so callers grant the reward once.
        /// </summary>
        public bool AddCount(int c)
        {
            bool updated = false;
            Count += c;
            if (Count >= Limit && Complete == false)
            {
                Complete = true;
                updated = true;
            }
            return updated;
        }
        /// <summary>
        /// Before completion Count stays below limit, so the ratio is under 1; Complete fixes it at
        /// 1.
        /// </summary>
        public float Progress
        {
            get
            {
                float p = 0.0f;
                if (Complete)
                {
                    p = 1;
                }
                else
                {
                    p = (float)Count / (float)limit;
                }
                return p;                
            }           
        }        
    }
}
