/*
 * Drives a hero status panel. Once InitHero supplies a HeroManager, it fills in the face, class,
 * level, attack, critical and attack speed texts, the grade border and star row, and each attached
 * skill's slot in SkillIcons. Start sets the button captions and subscribes to the shared
 * language-change and hero-update events. Both events refresh the texts from the same Hero, so
 * InitHero must run before either fires. Skill activations reported by the icons are re-raised as
 * OnSkillActiveEvent with the bound hero attached, and in NORMAL mode a stage power bonus label is
 * laid out beside its token icon.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Game.Component
{
    public class CharaterInfoManager : MonoBehaviour
    {
        /// <summary>
        /// Carries the hero the panel was initialised with, together with the skill an icon
        /// reported as activated.
        /// </summary>
        public delegate void CharacterInfoManagerSkillDelegate(HeroManager Hero, SkillBase skill);
        public event CharacterInfoManagerSkillDelegate OnSkillActiveEvent;

        public Image CharacterImage;
        public Image CharacterBorderImage;
        public Image[] LevelStarImage;
        public Text ClassText;
        public GameObject MasterView;

        public Text LevelText;
        public Text AttackText;
        public Text AttackSpeedText;
        public Text CriticalText;

        public Animator AttackButtonAnim;

        public SkillIconManager[] SkillIcons;
        public Image FaceImage;
        public Sprite[] FaceSprite;
        public Sprite[] BorderSprite;
        public Sprite[] StarSprite;

        public AudioSource Sound;

        [Header("휴식처버튼 텍스트")]
        public Text RoostBtnTitle;
        [Header("자리바꿈버튼 텍스트")]
        public Text PosChangeBtnTitle;
        [Header("공격버튼 텍스트")]
        public Text AttackBtnTitle;
        [Header("가방버튼 텍스트")]
        public Text InvenBtnTitle;
        [Header("상점버튼 텍스트")]
        public Text StoreBtnTitle;

        public Text AddStagePowerText;
        public RectTransform AddStagePowerTextRect;
        public Image AddStagePowerIcon;
        public RectTransform AddStagePowerIconRect;

        /// <summary>
        /// Set only by InitHero; every refresh path reads it, so it must be assigned before any
        /// update or event handler runs.
        /// </summary>
        private HeroManager Hero;

        private void Start()
        {
            SetInfoText();
            CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
            CommonEventManager.Instance.AddHeroUpdateEvent(HeroUpdateEvent);

            // Each icon's activation goes through CharaterInfoManager_OnSkillActEvent, which adds
            // the hero before re-raising it.
            for (var i = 0; i < SkillIcons.Length; i++) {
                SkillIcons[i].OnSkillActEvent += CharaterInfoManager_OnSkillActEvent;
            }
        }

        /// <summary>
        /// Rebuilds captions and stat texts in the new language; the bonus label is rebuilt only in
        /// NORMAL mode, and other modes leave it as it is.
        /// </summary>
        private void LanguageChangeEvent()
        {
            SetInfoText();
            SetCharacterInfo();
            if (CommonState.GameMode == CommonData.GAME_MODE.NORMAL) {
                UpdateAddStagePower();
            }
        }

        private void HeroUpdateEvent()
        {
            SetCharacterInfo();
        }

        /// <summary>
        /// 텍스트 세팅
        /// </summary>
        private void SetInfoText()
        {
            RoostBtnTitle.text = Language.Instance.Stage(CommonData.STAGE_TYPE.ROOST);
            PosChangeBtnTitle.text = Language.Instance.UI_25;
            // Only ROOST and NORMAL set the attack caption; in any other mode it keeps its
            // previous text.
            switch (CommonState.GameMode) {
                case CommonData.GAME_MODE.ROOST:
                    AttackBtnTitle.text = Language.Instance.UI_24;
                    break;
                case CommonData.GAME_MODE.NORMAL:
                    AttackBtnTitle.text = Language.Instance.UI_25;
                    break;
            }
            InvenBtnTitle.text = Language.Instance.UI_26;
            StoreBtnTitle.text = Language.Instance.UI_27;
        }

        /// <summary>
        /// ROOST hides the bonus label, NORMAL recomputes it, and any other mode leaves it
        /// untouched.
        /// </summary>
        public void SetStageBonusPower()
        {
            switch (CommonState.GameMode) {
                case CommonData.GAME_MODE.ROOST:
                    CommonUtil.SetActive(AddStagePowerText, false);
                    break;
                case CommonData.GAME_MODE.NORMAL:
                    UpdateAddStagePower();
                    break;
            }
        }

        /// <summary>
        /// If the stage type has no token sprite, nothing changes and the label is not even hidden;
        /// with a sprite, a rate of zero or less hides the label.
        /// </summary>
        private void UpdateAddStagePower()
        {
            var sprite = HeroResourceManager.Instance.TokenIconSprite(CommonState.StageType);
            if (sprite != null) {
                var rate = StageData.Instance.GetAddStagePowerPer(CommonState.StageType);
                if (rate > 0f) {
                    CommonUtil.SetActive(AddStagePowerText, true);
                    // Argument {0} is the rate scaled to percent, so a rate of 0.15 reads as the
                    // UI_2 label followed by +15%.
                    AddStagePowerText.text = string.Format("{1} +{0}%", rate * 100f, Language.Instance.UI_2);
                    AddStagePowerIcon.sprite = sprite;
                    AddStagePowerIcon.SetNativeSize();
                    // Worked layout: an icon 40 wide gives a half width of 20, and text 100 wide
                    // puts the icon centre at 100 + 20 + 10 = 130, so the icon spans x offsets
                    // -150 to -110.
                    var w = AddStagePowerIcon.preferredWidth;
                    var helfHeight = w / 2;
                    var wight = LayoutUtility.GetPreferredWidth(AddStagePowerTextRect) + helfHeight + 10;
                    AddStagePowerIconRect.offsetMin = new Vector2(-wight - helfHeight, AddStagePowerIconRect.offsetMin.y);
                    AddStagePowerIconRect.offsetMax = new Vector2(-wight + helfHeight, AddStagePowerIconRect.offsetMax.y);

                } else {
                    CommonUtil.SetActive(AddStagePowerText, false);
                }
            }
        }

        /// <summary>
        /// Binds the panel to a hero and does the first full refresh; call it before UpdateState or
        /// any event that reads Hero.
        /// </summary>
        public void InitHero(HeroManager hm)
        {
            Hero = hm;
            UpdateFace();
            UpdateCharacter();
        }

        private void UpdateFace()
        {
            // KNIGHT, ARCHER and WIZARD map to FaceSprite entries 0 to 2; any other hero type
            // leaves the current face sprite in place.
            int idx = -1;
            switch (Hero.HeroType) {
                case CommonData.HERO.KNIGHT:
                    idx = 0;
                    break;
                case CommonData.HERO.ARCHER:
                    idx = 1;
                    break;
                case CommonData.HERO.WIZARD:
                    idx = 2;
                    break;
            }
            if (idx != -1) {
                FaceImage.sprite = FaceSprite[idx];
                FaceImage.SetNativeSize();
            }
        }

        public void UpdateState()
        {
            UpdateCharacter();
        }

        public void UpdateAttackBtn(CommonData.HERO h)
        {
        }

        /// <summary>
        /// Refreshes only the stat texts, which is all the hero-update and language events need.
        /// </summary>
        private void SetCharacterInfo()
        {
            LevelText.text = string.Format("{0} : {1}", Language.Instance.UI_1, Hero.Level);
            AttackText.text = string.Format("{0} : {1}", Language.Instance.UI_2, Util.NumberDisplay(Hero.AllAttackPower));

            // Critical() is scaled to percent and truncated, so 0.256 shows as 25%.
            var cri = (int)(Hero.Critical() * 100f);
            CriticalText.text = string.Format("{0} : {1}%", Language.Instance.UI_4, cri);
            // AttackSpeedText may be left unassigned; the other texts may not.
            if (AttackSpeedText != null) {
                AttackSpeedText.text = Hero.AttackSpeedDisplay;
            }

        }

        private void UpdateCharacter()
        {
            // Full refresh order: fever effect on the first icon, stat texts, skill icons, class
            // name, then grade border and stars.
            SetFeverEffect(CommonState.FeverState(Hero.HeroType) == CommonData.FEVER_STATE.FEVER);

            SetCharacterInfo();

            var skillset = Hero.AttachedSkill;
            var isSilent = Hero.IsSilent;
            // Skill i goes to SkillIcons[i], so SkillIcons needs at least as many entries as the
            // hero has attached skills; icons past the skill count are not touched.
            for (int i = 0, max = skillset.Count; i < max; i++) {
                var skill = skillset[i];
                SkillIcons[i].SetSkill(Hero, skill, isSilent);
            }

            SetClassDisplay();
            SetLevelDisplay();
        }

        private void CharaterInfoManager_OnSkillActEvent(SkillBase skill)
        {
            // Null skills are dropped; otherwise the activation goes to OnSkillActiveEvent
            // subscribers along with the bound hero.
            if (skill != null) {
                if (OnSkillActiveEvent != null) {
                    OnSkillActiveEvent(Hero, skill);
                }
            }
        }

        /// <summary>
        /// 클래스 표시
        /// </summary>
        private void SetClassDisplay()
        {
            ClassText.text = Language.Instance.Hero(Hero.HeroType);
        }

        /// <summary>
        /// 영웅 환생 표시
        /// </summary>
        private void SetLevelDisplay()
        {
            // Grade picks a band of five: 0–4 uses border and star sprite 0, 5–9 sprite 1, 10–14
            // sprite 2, 15–19 sprite 3, and 20 or more uses border 4 while the star images keep
            // their previous sprite.
            int lv = Hero.Grade;
            int chainLevel = Hero.Level;

            Sprite star = null;

            if (lv < 5) {
                CharacterBorderImage.sprite = BorderSprite[0];
                star = StarSprite[0];
            } else if (lv < 10) {
                CharacterBorderImage.sprite = BorderSprite[1];
                star = StarSprite[1];
            } else if (lv < 15) {
                CharacterBorderImage.sprite = BorderSprite[2];
                star = StarSprite[2];
            } else if (lv < 20) {
                CharacterBorderImage.sprite = BorderSprite[3];
                star = StarSprite[3];
            } else {
                CharacterBorderImage.sprite = BorderSprite[4];
            }

            // Every star and the master view are hidden first, so only the switch below decides
            // what is visible.
            CommonUtil.SetActive(MasterView, false);
            for (int i = 0, max = LevelStarImage.Length; i < max; i++) {
                ShowStar(i, false);
                if (star != null) {
                    LevelStarImage[i].sprite = star;
                    LevelStarImage[i].SetNativeSize();
                }
            }

            // Grade mod 5 picks the pattern: 0 shows star 0, 1 shows stars 1–2, 2 shows 0–2, 3
            // shows 1–4, 4 shows all five. Grade 7, for example, gets border 1 and stars 0, 1 and
            // 2. Any grade outside 0–19, negatives included, falls to default and shows MasterView
            // instead of stars.
            switch (lv) {
                case 0:
                case 5:
                case 10:
                case 15:
                    ShowStar(0);
                    break;
                case 1:
                case 6:
                case 11:
                case 16:
                    ShowStar(1);
                    ShowStar(2);
                    break;
                case 2:
                case 7:
                case 12:
                case 17:
                    ShowStar(0);
                    ShowStar(1);
                    ShowStar(2);
                    break;
                case 3:
                case 8:
                case 13:
                case 18:
                    ShowStar(1);
                    ShowStar(2);
                    ShowStar(3);
                    ShowStar(4);
                    break;
                case 4:
                case 9:
                case 14:
                case 19:
                    ShowStar(0);
                    ShowStar(1);
                    ShowStar(2);
                    ShowStar(3);
                    ShowStar(4);
                    break;
                default:
                    CommonUtil.SetActive(MasterView, true);
                    break;
            }

        }

        private void ShowStar(int idx, bool isShow = true)
        {
            // Indices outside LevelStarImage are ignored, so with fewer star images the missing
            // positions are simply skipped.
            if (idx >= 0 && idx < LevelStarImage.Length) {
                CommonUtil.SetActive(LevelStarImage[idx].gameObject, isShow);
            }
        }

        public void OnSkill(int idx)
        {
            // Indices at or past SkillIcons.Length are ignored.
            if (idx < SkillIcons.Length) {
                SkillIcons[idx].OnSkill();
            }
        }

        private void PlaySound()
        {
            if (Sound.isPlaying) {
                Sound.Stop();
            }
            Sound.Play();
        }

        public void InitSkillCoolTime()
        {
            // Only the first skill icon has its cool time reset.
            var sip = SkillIcons[0];
            sip.InitCoolTime();
        }

        public void SetFeverEffect(bool isShow)
        {
            // Only the first skill icon carries the fever effect, driven by UpdateCharacter from
            // the hero type's fever state.
            var sip = SkillIcons[0];
            sip.SetFeverEffect(isShow);
        }
    }
}
