/*
 * Drives the character tab of the inventory: it builds one cached list of skill rows per hero
 * type, then shows the current hero's rows under a single character row. AddSkills must run for a
 * hero before Init can show that hero. Init hides the previously shown hero's rows and lays out
 * the current ones, remembering the shown hero in selectedHero. The later refreshes (UpdateState,
 * LanguageChange) reuse those cached rows. Row events flow back here to spend gold, open the store
 * or skill-up view, or raise the base's property-update notice.
 */
using Firebase.Analytics;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Game;
using SelvaTec.Lang;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Game.Component.Inven
{
    public class CharacterList : InventoryListView
    {
        public Text ClassNameText;
        public SkillUpViewManager SkillUpManager;
        public RectTransform CharItemRect;
        /// <summary>
        /// Fetched lazily from slot 0 on the first Init; the upgrade handler is attached only then,
        /// so it is subscribed once.
        /// </summary>
        private CharacterItem CharItem;

        /// <summary>
        /// Holds whichever per-hero list AddSkills built last; the three lists below keep each
        /// hero's rows so switching heroes needs no rebuild.
        /// </summary>
        private List<SkillItem> ItemList;
        private List<SkillItem> WarriorList;
        private List<SkillItem> ArcherList;
        private List<SkillItem> WizardList;
        /// <summary>
        /// The hero whose rows are currently shown; Init uses it to hide the old rows before
        /// showing the new hero's.
        /// </summary>
        private CommonData.HERO selectedHero;

        /// <summary>
        /// Row i is bound to h.Skills[i], so InitList must return at least as many rows as the hero
        /// has skills.
        /// </summary>
        public override void AddSkills(HeroManager h)
        {
            List<SkillBase> l = h.Skills;
            // keeps the character row (child 0) and the rows of the heroes added before
            ItemList = InitList<SkillItem>(h.HeroType, l.Count, false, 1);
            switch (h.HeroType)
            {
                case CommonData.HERO.KNIGHT:
                    WarriorList = ItemList;
                    break;
                case CommonData.HERO.ARCHER:
                    ArcherList = ItemList;
                    break;
                case CommonData.HERO.WIZARD:
                    WizardList = ItemList;
                    break;
            }

            if (ItemList != null)
            {
                for (int i = 0, m = ItemList.Count; i < m; i++)
                {
                    SkillItem item = ItemList[i];
                    // Handlers are attached before SetSkill, so any event raised while binding
                    // already reaches this list.
                    item.OnSkillAttachEvent += Item_OnSkillAttachEvent;
                    item.OnPropertyUpdateEvent += Item_OnPropertyUpdateEvent;
                    item.OnMoveToStoreEvent += Item_OnMoveToStoreEvent;
                    item.OnSkillUpEvent += Item_OnSkillUpEvent;
                    item.SetSkill(h, l[i]);
                    // Rows start hidden; only Init makes the selected hero's rows visible.
                    item.Hide();
                }
            }
            SkillUpManager.OnPropertyUpdateEvent += SkillUpManager_OnPropertyUpdateEvent;
        }

        private void SkillUpManager_OnPropertyUpdateEvent()
        {
            this.OnPropertyUpdate();
        }

        private void Item_OnSkillUpEvent(SkillItem item)
        {
            SkillUpManager.Show(item);
        }

        private void Item_OnMoveToStoreEvent()
        {
            MoveToStore(CommonData.PROPERTY_CODE.GOLD);
        }

        /// <summary>
        /// Spends gold only when CheckProperty confirms the balance covers the cost. Otherwise it
        /// asks whether to open the gold store.
        /// </summary>
        private void CharItem_OnUpgradeEvent(long gold, int lv)
        {
            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.GOLD, gold))
            {
                PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.GOLD, gold, string.Format("{0} 레벨업 {1}", Hero.HeroType, lv));
                Hero.LevelUp(lv);
                // The cost is removed before LevelUp, and the rows are then refreshed so they show
                // the new level and cost.
                CharItem.InitLargeUpgrade();
                this.UpdateState();
                this.OnPropertyUpdate();
                GameLog.Instance.SetHero(Hero.HeroType);
                this.OnHeroLevelUP();
            }
            else
            {
                // ShopConfirm receives the player's choice from this dialog.
                SystemMessageManager.Instance.Confirm(Language.Instance.MESSAGE_52, ShopConfirm, Language.Instance.UI_53, Language.Instance.UI_54);
            }
        }

        private IEnumerator LevelupLog()
        {
            yield return new WaitForSeconds(0.2f);
            FirebaseManager.Instance.Log("UseGold", new Parameter[]
                {
                    new Parameter("Target", string.Format("{0}_LEVELUP", Hero.HeroType))
                });
        }

        private void ShopConfirm(bool isConfirm)
        {
            if (isConfirm)
            {
                MoveToStore(CommonData.PROPERTY_CODE.GOLD);
            }
        }

        /// <summary>
        /// Reads Hero.HeroType, so Hero must be set before this runs.
        /// </summary>
        protected override void Init()
        {
            // Hides the previously shown hero's rows. SetVisible needs a non-null list, so that
            // hero's rows must have been built by AddSkills.
            switch (selectedHero)
            {
                case CommonData.HERO.KNIGHT:
                    SetVisible(WarriorList, false);
                    break;
                case CommonData.HERO.ARCHER:
                    SetVisible(ArcherList, false);
                    break;
                case CommonData.HERO.WIZARD:
                    SetVisible(WizardList, false);
                    break;
            }
            if (CharItem == null)
            {
                CharItem = GetItem<CharacterItem>(0);
                CharItem.OnUpgradeEvent += CharItem_OnUpgradeEvent;
            }

            // The first skill row starts 10 units below the character row. For example, with
            // offsetMin.y = -20 and a height of 200, startY = -20 - 200 - 10 = -230.
            float startY = CharItemRect.offsetMin.y - CharItemRect.rect.height - 10f;
            List<SkillItem> itemList = getSkillItems(Hero.HeroType);
            for (int i = 0, m = itemList.Count; i < m; i++)
            {
                SkillItem SkillItem = itemList[i];
                SkillItem.Show();
                SkillItem.UpdateState();
                // SetPosition returns the next free Y. Subtracting 10 leaves a gap before the
                // following row.
                startY = SkillItem.SetPosition(startY);
                startY -= 10;
            }
            CommonData.ARMOR_CODE attachedHead = HeroData.Instance.GetAttachedHead(Hero.HeroType);
            Sprite headSp = HeroResourceManager.Instance.HeadIconSprite(attachedHead);
            CharItem.SetHero(Hero, headSp);
            CharItem.UpdateState();
            selectedHero = Hero.HeroType;
            // Adds one row of 230 for the character item plus 5 of padding. With 3 skills: (3 + 1)
            // * 230 + 5 = 925.
            float itemListHeight = (itemList.Count + 1) * 230 + 5;
            // Sets the scroll content's bottom edge 925 (in that example) below its anchors and
            // its top edge at them, so the content can scroll through every row.
            ScrollContentRect.offsetMin = new Vector2(0, -itemListHeight);
            ScrollContentRect.offsetMax = new Vector2(0, 0);
        }

        protected override void LanguageChange()
        {
            if (CharItem != null)
            {
                CharItem.UpdateState();
            }

            // Uses Hero rather than selectedHero, and skips the refresh when no rows exist for
            // that hero.
            if (Hero != null)
            {
                List<SkillItem> itemList = getSkillItems(Hero.HeroType);
                if (itemList != null)
                {
                    for (int i = 0, m = itemList.Count; i < m; i++)
                    {
                        SkillItem item = itemList[i];
                        item.UpdateState();
                    }
                }
            }
        }

        private void Item_OnPropertyUpdateEvent()
        {
            OnPropertyUpdate();
        }

        private void Item_OnSkillAttachEvent(SkillBase s)
        {
            OnSkillAttach(s);
        }

        /// <summary>
        /// Returns null for a hero type with no branch here, or one whose rows were never built.
        /// </summary>
        private List<SkillItem> getSkillItems(CommonData.HERO hero)
        {
            List<SkillItem> list = null;
            switch (hero)
            {
                case CommonData.HERO.KNIGHT:
                    list = WarriorList;
                    break;
                case CommonData.HERO.ARCHER:
                    list = ArcherList;
                    break;
                case CommonData.HERO.WIZARD:
                    list = WizardList;
                    break;
            }
            return list;
        }

        /// <summary>
        /// An end of -1 means up to the list's end. The range covers start through end - 1.
        /// </summary>
        private void SetVisible(List<SkillItem> list, bool isShow, int start = 0, int end = -1)
        {
            int e = end == -1 ? list.Count : end;
            for (int i = start; i < e; i++)
            {
                SkillItem item = list[i];
                if (isShow)
                {
                    item.Show();
                }
                else
                {
                    item.Hide();
                }
            }
        }

        /// <summary>
        /// Refreshes the rows of selectedHero, which is the last hero Init laid out, not
        /// necessarily the current Hero.
        /// </summary>
        public override void UpdateState()
        {
            if (CharItem != null)
            {
                CharItem.UpdateState();
            }

            List<SkillItem> itemList = null;

            switch (selectedHero)
            {
                case CommonData.HERO.KNIGHT:
                    itemList = WarriorList;
                    break;
                case CommonData.HERO.ARCHER:
                    itemList = ArcherList;
                    break;
                case CommonData.HERO.WIZARD:
                    itemList = WizardList;
                    break;
            }
            if (itemList != null)
            {
                for (int i = 0, m = itemList.Count; i < m; i++)
                {
                    SkillItem item = itemList[i];
                    item.UpdateState();
                }
            }
        }
    }
}
