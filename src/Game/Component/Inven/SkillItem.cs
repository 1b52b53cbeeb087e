/*
 * Shows one hero skill as either an unlocked view (level, description and upgrade controls) or a
 * greyed locked view with the required level. SetSkill stores the hero and skill and calls
 * UpdateState, which chooses the view from Skill.State, IsCanUpgrade, the hero level and current
 * gold. The attach and upgrade buttons wired in Start check level, lock state and gold, then raise
 * events that carry the skill or this item, leaving the upgrade, the equipping and store
 * navigation to the listener. SetPosition stacks items vertically by placing this one at a y and
 * returning the next y.
 */
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Player;
using SelvaTec.Skill;

using SelvaTec.Save;




using SelvaTec.Lang;
using SelvaTec.Component;





namespace SelvaTec.Game.Component.Inven
{
    public class SkillItem : MonoBehaviour
    {

        /// <summary>
        /// SetPosition reads its height and writes its vertical offsets.
        /// </summary>
        public RectTransform BaseViewRect;

        // 공통
        public Image BackgroundImage;
        public GameObject ActiveView;
        public GameObject LockView;
        public Image FaceImage;
        public Text AttachText;

        [Header("활성")]
        // 활성 
        public ScrollButton AttachBtn;
        public ScrollButton UpgradeBtn;
        public Text ActiveSkillNameText;
        public Text ActiveSkillInfoText;
        public Text ActiveUpgradeInfoText;
        public Text ActiveUpgradePriceText;

        public GameObject UpgradeLockView;
        public GameObject UpgradeCoinView;

        [Header("잠김")]
        // 잠김 
        public Text LockSkillNameText;
        public Text LockSkillInfoText;
        public Text LockRequireLevelInfoText;

        /// <summary>
        /// Set only by SetSkill; the handlers and UpdateState dereference both without a null
        /// check.
        /// </summary>
        private SkillBase Skill;
        private HeroManager Hero;
        // Use this for initialization
        void Start()
        {
            AttachBtn.OnClickEvent += AttachBtn_OnClickEvent;
            UpgradeBtn.OnClickEvent += UpgradeBtn_OnClickEvent;
        }

        /// <summary>
        /// Gold is only checked here, not spent. Enough gold raises OnSkillUpEvent with this item;
        /// too little opens a confirm dialog whose answer goes to storeConfirm.
        /// </summary>
        private void UpgradeBtn_OnClickEvent()
        {
            long findPrice = Skill.UpgradePrice;

            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.GOLD, findPrice))
            {
                if (OnSkillUpEvent != null)
                {
                    OnSkillUpEvent(this);
                }
            }
            else
            {
                SystemMessageManager.Instance.Confirm(Language.Instance.MESSAGE_0, storeConfirm, Language.Instance.UI_53, Language.Instance.UI_54, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
            }
        }

        /// <summary>
        /// Only a positive answer raises OnMoveToStoreEvent; a cancel does nothing.
        /// </summary>
        private void storeConfirm(bool isConfirm)
        {
            if (isConfirm)
            {
                if (OnMoveToStoreEvent != null)
                {
                    OnMoveToStoreEvent();
                }
            }
        }

        /// <summary>
        /// The click is ignored silently unless the hero meets RequireLevel and the skill is not
        /// LOCK.
        /// </summary>
        private void AttachBtn_OnClickEvent()
        {
            if (Hero.Level >= Skill.RequireLevel)
            {


                if (Skill.State != CommonData.SKILL_STATE.LOCK)
                {
                    if (OnSkillAttachEvent != null)
                    {
                        OnSkillAttachEvent(Skill);
                      
                    }
                }
            }
        }

        public SkillBase SkillBase
        {
            get { return Skill; }
        }

        /// <summary>
        /// Returns NONE until SetSkill has supplied a skill.
        /// </summary>
        public CommonData.SKILL_TYPE SkillType
        {
            get
            {
                CommonData.SKILL_TYPE ret = CommonData.SKILL_TYPE.NONE;

                if (Skill != null)
                {
                    ret = Skill.SkillType;
                }

                return ret;

            }
        }

        public delegate void SkillItemAttachDelegate(SkillBase s);
        public event SkillItemAttachDelegate OnSkillAttachEvent;
        public delegate void SkillItemDelegate();
        public event SkillItemDelegate OnPropertyUpdateEvent;

        public delegate void SkillUpDelegate(SkillItem item);
        public event SkillUpDelegate OnSkillUpEvent;

        public event SkillItemDelegate OnMoveToStoreEvent;

        public void SetSkill(HeroManager hm, SkillBase sb)
        {
            Hero = hm;
            Skill = sb;

            UpdateState();
        }

        /// <summary>
        /// A null icon leaves the previous face sprite in place.
        /// </summary>
        public void UpdateState()
        {


            Sprite icon = HeroResourceManager.Instance.SkillIcon(Skill.SkillType);

            if (icon != null)
            {
                FaceImage.sprite = icon;
                FaceImage.SetNativeSize();
            }


            int level = Skill.Level;

            // In the unlocked branch the title shows the name plus either "Max", when level equals
            // 10000, or the UI_213 label and the level, for example "... : 7".
            if (Skill.State != CommonData.SKILL_STATE.LOCK)
            {


                //// 정보.
                ActiveSkillNameText.text = string.Format("{0} <size='28'>( {1} )</size>", Skill.Name, (level == 10000) ? "Max" : Language.Instance.UI_213 + " : " + level);
                ActiveSkillInfoText.text = Skill.Info;



                // A plain number for now; it is replaced with Util.GoldDisplay below when the
                // upgrade is open.
                ActiveUpgradePriceText.text = string.Format("{0}", Skill.UpgradePrice);

                BackgroundImage.color = new Color(1, 1, 1);
                ActiveView.SetActive(true);
                AttachText.gameObject.SetActive(true);
                LockView.SetActive(false);

                int reqLevel = Skill.RequireLevel;



                // When IsCanUpgrade is false, the skill is treated as max level and the upgrade
                // info and button are hidden.
                if (Skill.IsCanUpgrade == true)
                {
                    ActiveUpgradeInfoText.gameObject.SetActive(true);

                    UpgradeBtn.Show();

                    // LOCK cannot occur here, because the outer check excludes it.
                    switch (Skill.State)
                    {
                        case CommonData.SKILL_STATE.LOCK:
                            break;
                        case CommonData.SKILL_STATE.READY:
                            ActiveUpgradeInfoText.text = Language.Instance.UI_49;
                            AttachText.text = Language.Instance.UI_134;
                            break;
                        case CommonData.SKILL_STATE.ATTACHED:
                            ActiveUpgradeInfoText.text = Language.Instance.UI_49;
                            AttachText.text = Language.Instance.UI_135;
                            break;
                    }

                    // Below the required level, the upgrade button is replaced by the lock view
                    // and a text that ends with reqLevel; UpgradeCoinView is left as it was.
                    if (Hero.Level < reqLevel)
                    {
                        UpgradeBtn.Hide();
                        CommonUtil.SetActive(UpgradeLockView, true);
                        ActiveUpgradeInfoText.text = string.Format("{0} {1} {2} ", Language.Instance.UI_50, Language.Instance.UI_1, reqLevel);
                    }
                    else
                    {
                        UpgradeCoinView.SetActive(true);
                        UpgradeLockView.SetActive(false);

                        long findPrice = Skill.UpgradePrice;

                        ActiveUpgradePriceText.text = Util.GoldDisplay(findPrice);
                        // Enabled only if gold covers the price at refresh time. The click handler
                        // checks again because gold may change between refresh and click.
                        UpgradeBtn.SetEnable(PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.GOLD, findPrice));

                    }


                }
                else     // Max Level
                {
                    ActiveUpgradeInfoText.gameObject.SetActive(false);

                    CommonUtil.SetActive(UpgradeLockView, false);
                    UpgradeBtn.Hide();


                }




            }
            else
            {
                LockSkillNameText.text = Skill.Name;
                LockSkillInfoText.text = Skill.Info;
                LockRequireLevelInfoText.text = string.Format("{0} {1}", Language.Instance.UI_51, Skill.RequireLevel);
                // Greys the background to half intensity; the unlocked branch restores full white.
                BackgroundImage.color = new Color(0.5f, 0.5f, 0.5f);
                ActiveView.SetActive(false);
                LockView.SetActive(true);

            }




            // This runs after both branches, so AttachText stays shown only for an unlocked skill,
            // as the active branch turned it on.
            AttachText.gameObject.SetActive(Skill.State != CommonData.SKILL_STATE.LOCK);
        }




        /// <summary>
        /// Show and Hide call SetActive only when the state would change.
        /// </summary>
        public void Show()
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            if (gameObject.activeSelf == true)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Anchors the bottom edge at y and the top at y plus height, then returns y minus height
        /// for the next item. With y = 0 and height 200, this item spans 0 to 200 and the next call
        /// gets -200, so items sit edge to edge going down.
        /// </summary>
        public float SetPosition(float y)
        {
            float height = BaseViewRect.rect.height;
            float max = y + height;

            BaseViewRect.offsetMin = new Vector2(BaseViewRect.offsetMin.x, y);
            BaseViewRect.offsetMax = new Vector2(BaseViewRect.offsetMax.x, max);

            return y - height;
        }


    }
}
