/*
 * Holds one string per save area so that all of them can be serialized together as a single cloud
 * save record.
 */
using UnityEngine;
using System;

namespace SelvaTec.Api.Data
{
    [Serializable]
    public class CloudSaveData
    {
        public string PlayData;
        public string StageData;
        public string HeroData;
        public string StoreData;
        public string LetterData;
        public string QuestData;
        public string AchievementsData;
        public string SetupData;
        public string GameServiceData;

        /// <summary>
        /// Leaves every field null until it is assigned.
        /// </summary>
        public CloudSaveData() {
        }
    }
}
