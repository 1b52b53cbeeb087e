/*
 * Tab controller for the store's property views, using the same sprite swap between selected and
 * unselected tabs as the package store. Selecting the gold tab first refreshes the gold item
 * amounts from GoldDataManager using HeroData.Instance.MaxLevel(). Selecting tab 3 calls Init on
 * CSManager after its view has been activated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Data;
using SelvaTec.Game.Component.Store;
using SelvaTec.Save;

namespace SelvaTec.Game.Component
{
    public class StorePropertyManager : MonoBehaviour
    {
        public Sprite[] TabSprite;
        public Image[] TabImage;
        public GameObject[] ListViews;
        public SelriLixManager CSManager;
        public GameItem[] GoldItems;
        private int selectedIdx = 0;
        //Tab View 0 : Diamond
        //Tab View 1 : Gold
        //Tab View 2 : Material

        public void SetDiamondView()
        {
            OnTabSelected(0);
        }

        public void SetGoldView()
        {
            OnTabSelected(1);
        }

        public void SetMaterialView()
        {
            OnTabSelected(2);
        }

        public void OnTabSelected(int idx)
        {
            TabImage[selectedIdx].sprite = TabSprite[0];
            CommonUtil.SetActive(ListViews[selectedIdx], false);

            selectedIdx = idx;
            switch (selectedIdx)
            {
                case 1://Gold
                    UpdateGoldItem();
                    break;
                case 3://Special
                    break;
                default:
                    break;
            }
            TabImage[selectedIdx].sprite = TabSprite[1];
            CommonUtil.SetActive(ListViews[selectedIdx], true);
            if (idx == 3)
            {
                CSManager.Init();
            }
        }

        /// <summary>
        /// Picks the first gold tier whose underHeroLevel is above the level from MaxLevel(), and
        /// falls back to the last tier. For example, with tiers of 10, 20 and 30 and a level of 15,
        /// the 20 tier is chosen; at level 35 no tier matches, so the 30 tier is used. Each amount
        /// in the chosen tier's gold list goes to the GoldItems slot with the same index.
        /// </summary>
        private void UpdateGoldItem()
        {
            int heroLvl = HeroData.Instance.MaxLevel();
            List<GoldData> gdata = GoldDataManager.Instance.golddata;
            if (gdata != null)
            {
                GoldData gd = null;
                for (int i = 0, count = gdata.Count; i < count; i++)
                {
                    GoldData gdd = gdata[i];
                    if (gdd.underHeroLevel > heroLvl)
                    {
                        gd = gdd;
                        break;
                    }
                }
                if (gd == null)
                {
                    gd = gdata[gdata.Count - 1];
                }
                
                if (gd != null)
                {
                    List<long> gold = gd.gold;
                    for (int i = 0, count = gold.Count; i < count; i++)
                    {
                        GoldItems[i].UpdateItemCount(gold[i]);
                    }
                }
            }
        }
    }
}
