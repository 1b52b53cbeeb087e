using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Letter;
using SelvaTec.Common;

namespace SelvaTec.Save.Letter
{
    /// <summary>
    /// Letters kept on this device (idx 0, granted without a server call), stored as JSON under
    /// LETTER_DATA. The mailbox merges them after the server list; receiving one removes it here.
    /// </summary>
    [Serializable]
    public class LetterDataManager
    {
        public delegate void LetterDataManagerDelegate(int count);

        private static LetterDataManager _instance;

        /// <summary>
        /// Raised by CheckLetter with the number of waiting letters (server and local).
        /// </summary>
        public event LetterDataManagerDelegate OnLetterCheckEvent;

        public List<LetterData> letters;

        public static LetterDataManager Instance
        {
            get
            {
                Load();
                return _instance;
            }
        }

        public static void Load()
        {
            if (_instance == null)
            {
                string json = SaveKeys.LoadData(SaveKeys.KEY.LETTER_DATA);
                if (CommonState.IsFirstRun || string.Empty.Equals(json))
                {
                    _instance = new LetterDataManager();
                }
                else
                {
                    _instance = JsonUtility.FromJson<LetterDataManager>(json);
                }

                if (_instance.letters == null)
                {
                    _instance.letters = new List<LetterData>();
                }
            }
        }

        public static void Reload()
        {
            _instance = null;
            Load();
        }

        /// <summary>
        /// An empty or missing cloud string keeps the current letters.
        /// </summary>
        public static void CloudLoad(string json)
        {
            if (json != null && !string.Empty.Equals(json))
            {
                _instance = JsonUtility.FromJson<LetterDataManager>(json);
                if (_instance.letters == null)
                {
                    _instance.letters = new List<LetterData>();
                }
                _instance.Save();
            }
        }

        public void Save()
        {
            SaveKeys.SaveData(SaveKeys.KEY.LETTER_DATA, JsonUtility.ToJson(this));
        }

        public void EventRelease()
        {
            OnLetterCheckEvent = null;
        }

        /// <summary>
        /// Asks the server for its letter count; the server's letter event reaches the scene
        /// through APIManager, and OnLetterCheckEvent gets the total with the local letters.
        /// </summary>
        public void CheckLetter()
        {
            APIManager.Instance.GetLetterCount((ResultData rd) =>
            {
                int count = letters.Count;
                if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS)
                {
                    LetterCount lc = rd.GetData<LetterCount>();
                    if (lc != null)
                    {
                        count += lc.count;
                    }
                }

                if (OnLetterCheckEvent != null)
                {
                    OnLetterCheckEvent(count);
                }
            });
        }

        /// <summary>
        /// Appends the local letters that the list does not hold yet.
        /// </summary>
        public void GetLetterList(List<LetterData> list)
        {
            for (int i = 0, count = letters.Count; i < count; i++)
            {
                LetterData data = letters[i];
                if (!list.Contains(data))
                {
                    list.Add(data);
                }
            }
        }

        public void RemoveLetter(LetterData data)
        {
            if (letters.Remove(data))
            {
                Save();
            }
        }
    }
}
