/*
 * Stores one cleared flag per achievement in a serializable list that is kept in local saves. Init
 * pads the list with false until it has as many entries as the ACHIEVEMENTS enum has names, and it
 * never trims a longer list. IsClear and SetClear ignore indexes outside the list; IsClear returns
 * false for them and runs Init again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SelvaTec.Service
{
    // 로컬에 저장하기 위한 객체
    [System.Serializable]
    public class AchievementChecker
    {
        #region Variable
        public List<bool> AchievementCompleteList;
        #endregion

        #region Constructor
        public AchievementChecker()
        {

        }
        #endregion
           
        #region API
        public void Init()
        {
            if (AchievementCompleteList == null)
            {
                AchievementCompleteList = new List<bool>();
            }

            int maxLength = Enum.GetNames(typeof(GameServiceManager.ACHIEVEMENTS)).Length;

            int startIdx = AchievementCompleteList.Count;

            // Starting at the current count keeps the existing flags; for example, 70 saved flags
            // and 73 enum names add three false entries.
            for (int i = startIdx; i < maxLength; ++i)
            {
                AchievementCompleteList.Add(false);
            }
        }

        public int Count
        {
            get
            {
                return AchievementCompleteList.Count;
            }
        }

        public bool IsClear(int idx)
        {
            bool result = false;

            if ((idx >= 0) && (idx < this.Count))
            {
                result = AchievementCompleteList[idx];
            }
            else
            {
                this.Init();
            }

            return result;
        }

        public void SetClear(int idx)
        {
            if ((idx >= 0) && (idx < this.Count))
            {
                AchievementCompleteList[idx] = true;
            }
        }
        #endregion
    }
}
