/*
 * Holds fourteen string lists, one per category such as stages, monsters, skills, store items and
 * UI text; the Serializable attribute lets Unity's serializer fill these public fields.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace SelvaTec.Lang
{
    [System.Serializable]
    public class LanguageData
    {
        public List<string> Stage;
        public List<string> Token;
        public List<string> Monster;
        public List<string> Classes;
        public List<string> Quest;
        public List<string> Achievements;
        public List<string> Skills;
        public List<string> IAPProduct;
        public List<string> StoreItem;
        /// <summary>
        /// Prices are kept per store platform, in separate Android and iOS lists.
        /// </summary>
        public List<string> AndroidPrice;
        public List<string> IOSPrice;
        public List<string> UIText;
        public List<string> EquipmentOption;
        public List<string> Message;
    }
}
