/*
 * Holds the gold table parsed from the JSON text asset GameData/gold_table in Resources. Load
 * replaces the singleton with the parsed object. If the asset is missing, or Load has not run,
 * Instance creates an empty object whose golddata is null. Field names must match the JSON keys
 * for JsonUtility to fill them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Service;

namespace SelvaTec.Data
{
    public class GoldDataManager
    {
        private static GoldDataManager _instance;

        public static GoldDataManager Instance
        { 
            get
            {
                if (_instance == null)
                {
                    _instance = new GoldDataManager();
                }
                return _instance;
            }
        }

        public static void Load()
        {
            TextAsset ta = Resources.Load<TextAsset>("GameData/gold_table");
            if (ta != null)
            {
                // JsonUtility fills only public serializable fields. That means version and
                // golddata, with GoldData marked Serializable so that list elements are read.
                _instance = JsonUtility.FromJson<GoldDataManager>(ta.text);
            }
        }

        public string version;
        public List<GoldData> golddata;
    }

    [System.Serializable]
    public class GoldData
    { 
        /// <summary>
        /// One table row: underHeroLevel and its list of gold values, as read from JSON.
        /// </summary>
        public int underHeroLevel;
        public List<long> gold;       
     }
}
