/*
 * Bundles every saved category as raw JSON strings plus a timestamp, so the whole save can travel
 * as one JSON document. LoadLocalData first has the singletons write their state and then copies
 * each PlayerPrefs entry in. GetJson serializes the bundle. ApplyLocalData writes the strings back
 * and raises CommonState.Reload.
 */
using System;
using System.Security;
using UnityEngine;

namespace SelvaTec.Save
{    [System.Serializable]
    public class CloudData
    {
        /// <summary>
        /// Local clock ticks taken when LoadLocalData ran, serialized along with the strings.
        /// </summary>
        public long SaveTime;        
        public string PlayData;
        public string StageData;
        public string HeroData;
        public string StoreData;
        public string SetupData;
        public string QuestData;
        public string LetterData;
        public string AchievementsData;
        public string GameServiceAchievementsData;

        public CloudData()
        {            
        }
        public void LoadLocalData()
        {
            SaveTime = DateTime.Now.Ticks;

            // Flushes the in-memory singletons first so the reads below see current state. Letter
            // and game-service achievement entries are not flushed here and are read as last
            // stored.
            SaveKeys.SaveData();
            PlayData = SaveKeys.LoadData(SaveKeys.KEY.PLAY_DATA);
            StageData = SaveKeys.LoadData(SaveKeys.KEY.STAGE_DATA);
            HeroData = SaveKeys.LoadData(SaveKeys.KEY.HERO_DATA);
            StoreData = SaveKeys.LoadData(SaveKeys.KEY.STORE_DATA_KEY);
            SetupData = SaveKeys.LoadData(SaveKeys.KEY.SETUP_DATA);
            QuestData = SaveKeys.LoadData(SaveKeys.KEY.QUEST_DATA);
            LetterData = SaveKeys.LoadData(SaveKeys.KEY.LETTER_DATA);
            AchievementsData = SaveKeys.LoadData(SaveKeys.KEY.ACHIEVEMENTS);
            GameServiceAchievementsData = SaveKeys.LoadData(SaveKeys.KEY.GAME_SERVICE_ACHIEVEMENTS);
        }
        public string GetJson()
        {
            return JsonUtility.ToJson(this);
        }

        public void ApplyLocalData()
        {
            SaveKeys.SaveData(SaveKeys.KEY.PLAY_DATA, PlayData);
            SaveKeys.SaveData(SaveKeys.KEY.STAGE_DATA, StageData);
            SaveKeys.SaveData(SaveKeys.KEY.HERO_DATA, HeroData);
            SaveKeys.SaveData(SaveKeys.KEY.STORE_DATA_KEY, StoreData);
            SaveKeys.SaveData(SaveKeys.KEY.SETUP_DATA, SetupData);
            SaveKeys.SaveData(SaveKeys.KEY.QUEST_DATA, QuestData);
            SaveKeys.SaveData(SaveKeys.KEY.LETTER_DATA, LetterData);
            SaveKeys.SaveData(SaveKeys.KEY.ACHIEVEMENTS, AchievementsData);
            SaveKeys.SaveData(SaveKeys.KEY.GAME_SERVICE_ACHIEVEMENTS, GameServiceAchievementsData);

            // Set after the writes above. While it stays true, SaveKeys.SaveData skips every
            // write, so in-memory state cannot overwrite the applied strings.
            SelvaTec.Common.CommonState.Reload = true;
            Debug.Log("불러온데이터 적용" + HeroData);
        }

    }
}
