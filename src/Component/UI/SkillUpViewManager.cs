/*
 * Drives a skill upgrade confirmation popup. Show(SkillItem) fills the icon, name, upgrade text
 * and price from the item's SkillBase and keeps the item. Confirming spends gold, levels the skill
 * up and refreshes the item. Both buttons stay hidden until OnShowComplete, so neither can be
 * pressed while the popup is opening.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Game.Component.Inven;
using SelvaTec.Save;
using SelvaTec.Skill;
using SelvaTec.Lang;

namespace SelvaTec.Component.UI
{
    public class SkillUpViewManager : UIBaseView
    {
        public Text TitleText;
        public Text MessageText;
        public Image IconImage;
        public Text SkillNameText;
        public Text LevelUpText;
        public Text PriceText;
        public UIButton LevelUpBtn;
        public UIButton CancelBtn;
        public Text LevelUpBtnText;
        public Text CancelBtnText;

        public delegate void SkillUpViewManagerDelegate();
        /// <summary>
        /// Raised after the gold is removed and before the skill level changes, so listeners that
        /// redraw currency see the new balance.
        /// </summary>
        public event SkillUpViewManagerDelegate OnPropertyUpdateEvent;

        /// <summary>
        /// Set by every Show call, even when its SkillBase is null; the level-up handler does
        /// nothing while it is null.
        /// </summary>
        private SkillItem skillItem = null;

        void Start()
        {
            LevelUpBtn.OnClickEvent += LevelUpBtn_OnClickEvent;
            CancelBtn.OnClickEvent += CancelBtn_OnClickEvent;
        }

        void CancelBtn_OnClickEvent()
        {
            Hide();
        }

        void LevelUpBtn_OnClickEvent()
        {
            if (skillItem != null)
            {
                SkillBase sb = skillItem.SkillBase;
                // The price is read before SkillLevelUP runs, so the gold removed is the cost
                // shown for the current level.
                long c = sb.UpgradePrice;

                PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.GOLD, c);

                if (OnPropertyUpdateEvent != null)
                    OnPropertyUpdateEvent();

                HeroData.Instance.SkillLevelUP(sb.Hero, sb.SkillCode);

                skillItem.UpdateState();

                Hide();
            }
        }

        private void SetLanguage()
        {
            TitleText.text = Language.Instance.UI_209;
            MessageText.text = Language.Instance.MESSAGE_102;
            LevelUpBtnText.text = Language.Instance.UI_21;
            CancelBtnText.text = Language.Instance.UI_54;
        }

        public void Show(SkillItem item)
        {
            LevelUpBtn.Hide();
            CancelBtn.Hide();

            skillItem = item;

            SkillBase sb = item.SkillBase;

            // With no SkillBase the popup is not shown and none of its texts change.
            if(sb != null)
            {
                SetLanguage();
                Show();
                Sprite s = HeroResourceManager.Instance.SkillIcon(sb.SkillType);

                if (s != null)
                {
                    IconImage.sprite = s;
                    IconImage.SetNativeSize();
                }


                SkillNameText.text = sb.Name;

                SetUpgradeInfo(sb);

                // Format index {1} comes first in the pattern, so the price label is placed before
                // the formatted gold amount.
                PriceText.text = string.Format("{1} {0}", Common.Util.GoldDisplay(sb.UpgradePrice), Language.Instance.UI_210);
                CommonUtil.SetActive(PriceText, true);
            }
        }

        private void SetUpgradeInfo(SkillBase sb)
        {
            LevelUpText.text = sb.UpgradeInfo;
        }

        public void OnShowComplete()
        {
            LevelUpBtn.Show();
            CancelBtn.Show();
        }
    }
}
