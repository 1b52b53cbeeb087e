/*
 * Keeps the sound and push toggles as a lazily loaded singleton persisted as JSON under
 * SETUP_DATA. The toggles only change memory; a caller must call Save to persist them, and Reload
 * discards unsaved changes by rereading storage.
 */
using System;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Save
{
    public class SetupData
    {
        static private SetupData _instance;
        /// <summary>
        /// These true defaults apply when storage is empty or on first run.
        /// </summary>
        public bool BGMPlay = true;
        public bool EffectPlay = true;
        public bool ReceivePush = true;

        public SetupData()
        {
            
        }
        static public SetupData Instance
        {
            get
            {
                // Load returns at once when an instance exists, so after the first access each
                // call costs only a null check.
                Load();                
                return _instance;
            }            
        }
        static public void Reload()
        {
            _instance = null;
            Load();
        }
        static public void Load()
        {
            if (_instance == null)
            {
                var data = SaveKeys.LoadData(SaveKeys.KEY.SETUP_DATA);
                if (!CommonState.IsFirstRun && !string.Empty.Equals(data))
                {
                    _instance = JsonUtility.FromJson<SetupData>(data);
                }
                else
                {
                    _instance = new SetupData();
                }
            }
        }
        public void Save()
        {
            var data = JsonUtility.ToJson(this);
            SaveKeys.SaveData(SaveKeys.KEY.SETUP_DATA, data);
        }
        public void SetBGM()
        {
            BGMPlay = !BGMPlay;            
        }
        public void SetEffect()
        {
            EffectPlay = !EffectPlay;            
        }
        public void SetPushReceive()
        {
            ReceivePush = !ReceivePush;
        }
    }
}
