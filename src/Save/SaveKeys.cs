/*
 * Stores each save category as one PlayerPrefs string whose key is the KEY member's name, so
 * renaming a member orphans its stored data. Writes go through SaveData, which does nothing while
 * CommonState.Reload is true. The parameterless overload asks each singleton to Save, and each
 * routes back here.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Save
{
    public class SaveKeys 
    {
        public enum KEY
        {
            ALL,
            PLAY_DATA,
            STAGE_DATA,
            HERO_DATA,
            STORE_DATA_KEY,
            SETUP_DATA,
            QUEST_DATA,
            LETTER_DATA,
            ACHIEVEMENTS,
            GAME_SERVICE_ACHIEVEMENTS
        }

        public SaveKeys() { }

        static public string LoadData(KEY k)
        {
            string json = string.Empty;
            switch (k)
            {
                case KEY.ALL:
                    break;
                default:
                    // A missing entry yields an empty string, which the Load methods treat as no
                    // data; ALL always yields empty.
                    json = PlayerPrefs.GetString(k.ToString(), string.Empty);
                    break;
            }
            return json;
        }

        /// <summary>
        /// ALL also reaches the default case and is written under its own name.
        /// </summary>
        static public void SaveData(KEY k, string data = "")
        {
            if (CommonState.Reload == false)
            {
                switch (k)
                {
                    default:
                        PlayerPrefs.SetString(k.ToString(), data);
                        break;
                }
                PlayerPrefs.Save();
            }            
        }
        static public void ClearData()
        {
            foreach (KEY k in System.Enum.GetValues(typeof(KEY)))
            {
                switch (k)
                {
                    case KEY.ALL:
                        break;
                    default:
                        // Entries are emptied rather than deleted, and unlike SaveData this
                        // ignores CommonState.Reload.
                        PlayerPrefs.SetString(k.ToString(), string.Empty);
                        break;
                }
            }
            PlayerPrefs.Save();
            
        }
        /// <summary>
        /// Accessing each Instance may first load or create that singleton before it saves.
        /// </summary>
        static public void SaveData()
        {
            PlayData.Instance.Save();
            HeroData.Instance.Save();
            AchievementsData.Instance.Save();
            QuestData.Instance.Save();            
            StoreData.Instance.Save();
            StageData.Instance.Save();
            SetupData.Instance.Save();            
        }

    }
}
