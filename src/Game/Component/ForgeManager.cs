/*
 * Runs the forge screen for one hero's weapon. Show branches on the weapon's item and enchant
 * states. While making, Update redraws the countdown and ad-boost gauges each frame, and taps and
 * a once-a-second tick swing the hammer and may grant a small reward. A paid finish or an expired
 * timer calls WeaponComplete. Completion plays the cover keyed "forge", whose fade-out callback
 * builds the made or enchanted result. On that result, a bonus-ability reroll is paid with stones,
 * diamonds or an ad, plays the "AbilityOption" cover, then offers a random pick to a confirm
 * dialog that saves it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data;
using SelvaTec.Common;
using SelvaTec.Game.Component.Inven;
using SelvaTec.Lang;
using SelvaTec.Player;
using SelvaTec.Item.Weapon;
using SelvaTec.Save;
using SelvaTec.Component;
using Spine.Unity;
using Firebase.Analytics;
using SelvaTec.Component.UI;
using System.Collections;

namespace SelvaTec.Game.Component
{
    public class ForgeManager : UIBaseView
    {
        /// <summary>
        /// Full widths of the time and ad gauges, cached in Start and used as the 100 percent
        /// width. Each frame a gauge's right offset is set to this width times the remaining
        /// fraction.
        /// </summary>
        private float GauageWidth = 0;
        private float ADGauageWidth = 0;

        /// <summary>
        /// Offsets for the weapon image. Show applies the making pair, which sits lower.
        /// MadeComplete and EnchantComplete apply the complete pair, which sits higher.
        /// </summary>
        private Vector2 WeaponMakingMin = new Vector2(-82f, 380f);
        private Vector2 WeaponMakingMax = new Vector2(82, 544f);
        private Vector2 WeaponCompleteMin = new Vector2(-82f, 743f);
        private Vector2 WeaponCompleteMax = new Vector2(82f, 907f);

        /// <summary>
        /// Three close-button placements, applied by CloseWithMaking, CloseWithAttach and
        /// CloseAlone. Each pair spans the same 237 by 109 box (118.5 - -118.5 and -195.5 -
        /// -304.5), only moved.
        /// </summary>
        private Vector2 CloseMakingMin = new Vector2(-118.5f, -304.5f);
        private Vector2 CloseMakingMax = new Vector2(118.5f, -195.5f);

        private Vector2 CloseWithAttachMin = new Vector2(83.5f, -137.5f);
        private Vector2 CloseWithAttachMax = new Vector2(320.5f, -28.5f);

        private Vector2 CloseAloneMin = new Vector2(-118.5f, -135.5f);
        private Vector2 CloseAloneMax = new Vector2(118.5f, -26.5f);

        public GameObject BaseView;
        public GameObject MakingView;
        public GameObject MakeCompleteView;
        public GameObject EnchantCompleteView;
        public GameObject EnchantOptionView;
        public ForgeCoverManager CoverManager;
        public SkeletonGraphic SpineAnim;
        public GameObject HammerEffectView;
        public ForgeWeaponManager WManager;
        public RectTransform WeaponRect;
        public GameObject[] Stars;
        public GameObject ForgeBackView;
        public Text MakingTitleText;
        public Text MakeCompleteInfo;
        public RectTransform TimeGaugeRect;
        public Text TimeText;

        public GameObject ADGaugeView;
        public RectTransform ADGaugeRect;
        public Text ADTimeText;
        public Image WeaponIcon;
        public Text ADText;
        public UIButton ADBtn;

        [Header("다이아로 즉시 완료 버튼")]
        public UIButton PayBtn;
        public Text PayDiaText;
        public Text WeaponPowerText;
        public RectTransform CloseBtnRect;
        public UIButton CloseBtn;
        public UIButton AttachBtn;
        public Text AbilityText;

        public UIButton REByStoneBtn;
        public Text REByStoneText;
        public UIButton REByDiaBtn;
        public Text REByDiaText;
        public UIButton REByADBtn;

        public ParticleSystem[] HammerEffect;

        public RectTransform OptionChangeTitleRect;

        /// <summary>
        /// Title positions for the reroll row, used by SetADBtnView. Min and max are equal in each
        /// pair, so the title is only shifted: from x -111 without the ad button to x -330 with it.
        /// </summary>
        private Vector2 OptionTitleWithADMin = new Vector2(-330f, -468.5f);
        private Vector2 OptionTitleWithADMax = new Vector2(-330f, -468.5f);
        private Vector2 OptionTitleNoADMin = new Vector2(-111f, -468.5f);
        private Vector2 OptionTitleNoADMax = new Vector2(-111f, -468.5f);
        public ForgeRewardAniManager[] RewardAniManager;

        /// <summary>
        /// Raised by WeaponUpdate with the hero and weapon code after a weapon is made, attached or
        /// its enchant committed, not only after an enchant.
        /// </summary>
        public delegate void ForgeDelegate(HeroManager hero, CommonData.WEAPON_CODE code);
        public event ForgeDelegate OnEnchantCompleteEvent;
        private HeroManager hManager;
        private WeaponBase weapon;
        /// <summary>
        /// True from Making until MadeComplete or EnchantComplete. Update only polls the weapon
        /// state while it is set.
        /// </summary>
        private bool isMaking = false;
        /// <summary>
        /// Which result WeaponComplete or Show recorded. The cover fade-out handler, the attach and
        /// close buttons and the ad reroll button all branch on it.
        /// </summary>
        private COMPLETE_TYPE completeType = COMPLETE_TYPE.NONE;

        private enum COMPLETE_TYPE
        {
            NONE, MADE, ENCHANT
        }

        /// <summary>
        /// Roll-animation settings. TotalRollCount is replaced by CommonData.RollCount in
        /// RollAbility. rollSpeed is the per-frame step, in offset units, given to
        /// Mathf.MoveTowards. The start, add and max values set how RollingUpdate speeds it up.
        /// </summary>
        private int TotalRollCount = 50;
        private int rollIdx = 0;
        /// <summary>
        /// rollIdx walks the abilitys list. abilityTextIdx is the AbilityTexts slot currently
        /// shown; the following slot, wrapping to 0, is the one staged for the next entry.
        /// </summary>
        private int abilityTextIdx = 0;

        private float rollSpeed = 0;
        private float rollStartSpeed = 5;
        private float rollStartAddSpeed = 5;
        private float rollEndAddSpeed = 3;
        private float rollMaxSpeed = 30;

        private int rollCount = 0;

        public Text[] AbilityTexts;
        public RectTransform[] AbilityTextRects;
        /// <summary>
        /// Candidate abilities for a reroll. The list is replaced in StartAbilityRoll and read by
        /// RollingUpdate and OptionRollComplete.
        /// </summary>
        private List<CommonData.EquipmentAbilityState> abilitys;
        /// <summary>
        /// Ability currently shown for the weapon. It is set by EnchantComplete and by the confirm
        /// callback, and RollAbility uses it as the first visible text.
        /// </summary>
        private CommonData.EquipmentAbilityState lastAbility = default;
        private bool isRolling = false;

        public Text EnchantStoneCountText;
        public Text DiamondCountText;
        public Text OptionAddInfoText;
        public WeaponAbilityInfoManager WIManager;
        public UIButton AbilityInfoBtn;
        public OptionChangeConfirmManager OptionConfirmManager;

        /// <summary>
        /// One cached wait instance, yielded by FadeDelay after every forge cover fade.
        /// </summary>
        private WaitForSeconds fadeWait = new WaitForSeconds(0.5f);
        /// <summary>
        /// Caches the gauge widths and wires every button, cover and Spine callback once. The
        /// handlers read hManager and weapon, so they need Show to have stored them first.
        /// </summary>
        private void Start()
        {
            GauageWidth = TimeGaugeRect.rect.width;
            ADGauageWidth = ADGaugeRect.rect.width;

            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
            AttachBtn.OnClickEvent += AttachBtn_OnClickEvent;
            REByStoneBtn.OnClickEvent += REByStoneBtn_OnClickEvent;
            REByDiaBtn.OnClickEvent += REByDiaBtn_OnClickEvent;
            REByADBtn.OnClickEvent += REByADBtn_OnClickEvent;
            ADBtn.OnClickEvent += ADBtn_OnClickEvent;

            PayBtn.OnClickEvent += PayBtn_OnClickEvent;

            CoverManager.OnFadeOutCompleteEvent += CoverManager_OnFadeOutCompleteEvent;
            CoverManager.OnFadeInCompleteEvent += CoverManager_OnFadeInCompleteEvent;
            AbilityInfoBtn.OnClickEvent += AbilityInfoBtn_OnClickEvent;
            // Each time the Spine hammer animation finishes, HammerPlay is cleared so the next
            // PlayHammer starts a fresh swing.
            SpineAnim.AnimationState.Complete += AnimationState_Complete;

            abilitys = new List<CommonData.EquipmentAbilityState>();

            // Texts are filled now, and again through the registered callback whenever the game
            // language changes.
            SetLanguage();
            CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
        }
        #region TOP

        [Header("언어")]
        public Text TitleText;
        public Text MakingInfoText;
        public Text ADBtnText;
        public Text PayCompleteBtnText;
        public Text CloseBtnText;
        public Text MakeTitleText;
        public Text MakeAttachBtnText;
        public Text EnhancedTitleText;
        public Text OptionTitleText;
        public Text OptionChangeText;
        public Text OptionInfoText;
        public RectTransform OptionTitleTextRect;
        public RectTransform OptionInfoBtnRect;
        private void SetLanguage()
        {
            TitleText.text = Language.Instance.UI_143;
            MakingInfoText.text = Language.Instance.MESSAGE_32;
            ADBtnText.text = Language.Instance.UI_204;
            PayCompleteBtnText.text = Language.Instance.UI_205;
            CloseBtnText.text = Language.Instance.UI_90;
            MakeTitleText.text = Language.Instance.UI_207;
            EnhancedTitleText.text = Language.Instance.UI_208;
            OptionTitleText.text = Language.Instance.UI_206;
            OptionChangeText.text = Language.Instance.UI_155;
            MakeAttachBtnText.text = Language.Instance.UI_164;
            OptionInfoText.text = Language.Instance.MESSAGE_103;

            // English gets a smaller 32 point font for the option-change label; every other
            // language gets 45.
            switch(PlayData.Instance.Lang)
            {
                case CommonData.LANGUAGE.ENGLISH:
                    OptionChangeText.fontSize = 32;
                    break;
                default:
                    OptionChangeText.fontSize = 45;
                    break;
            }
        }
        private void LanguageChangeEvent()
        {
            SetLanguage();
        }
        #endregion
        /// <summary>
        /// Called by OptionConfirmManager once the player picks between the old and the newly
        /// rolled ability; no is the chosen one. It writes that ability into the current slot at
        /// the resting offset 50, stops any roll and stores it as lastAbility. It then appends it
        /// to the stored weapon, saves, and logs the ability name.
        /// </summary>
        private void OptionConfirmManager_OnChangeConfirmEvent(CommonData.HERO h, CommonData.WEAPON_CODE wc, CommonData.EquipmentAbilityState no)
        {
            var titleText = AbilityTexts[abilityTextIdx];
            titleText.text = CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, no);

            var rec = AbilityTextRects[abilityTextIdx];
            rec.offsetMin = new Vector2(0, 50);
            rec.offsetMax = new Vector2(0, 50);

            isRolling = false;
            lastAbility = no;

            HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).AddAbility(lastAbility);
            HeroData.Instance.Save();

            FirebaseManager.Instance.Log("OptionConfirm", new Parameter("Weapon", no.ability.ToString()));
        }

        private void AnimationState_Complete(Spine.TrackEntry trackEntry)
        {
            HammerPlay = false;
        }

        private void AbilityInfoBtn_OnClickEvent()
        {
            WIManager.Show(hManager.HeroType, weapon.WeaponCode, true);
        }

        /// <summary>
        /// The ad reroll is offered only on the enchant result. For any other completeType the tap
        /// does nothing.
        /// </summary>
        private void REByADBtn_OnClickEvent()
        {
            switch (completeType)
            {
                case COMPLETE_TYPE.ENCHANT:
                    {
                        AdmobManager.Instance.RewardAD("OptionChange", RetryADResult);
                    }
                    break;
            }
        }
        /// <summary>
        /// A rewarded view starts the roll and hides the ad reroll button until SetADBtnView(true)
        /// shows it again. Load and reward failures only show a message, and nothing is spent.
        /// </summary>
        private void RetryADResult(AdmobManager.AD_RESULT result)
        {
            switch (result)
            {
                case AdmobManager.AD_RESULT.REWARD:
                    {
                        StartAbilityRoll();
                        SetADBtnView(false);

                        FirebaseManager.Instance.Log("OptionChange",
                            new Parameter("Type","Weapon_Forge"),
                            new Parameter("Use","AD")
                            );
                    }
                    break;
                case AdmobManager.AD_RESULT.LOAD_FAIL:
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_25);
                    break;
                case AdmobManager.AD_RESULT.REWARD_FAIL:
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_26);
                    break;
            }
        }
        private void CoverManager_OnFadeInCompleteEvent(string k)
        {
        }
        /// <summary>
        /// Both cover animations report here with their key. For "forge", the result view is built
        /// while the screen is covered, the weapon is logged, the cover fades back in, and
        /// FadeDelay plays the fade sound half a second later. For "AbilityOption", the roll result
        /// is chosen and the cover lifts. Any other key is ignored.
        /// </summary>
        private void CoverManager_OnFadeOutCompleteEvent(string k)
        {
            if ("forge".Equals(k))
            {
                switch (completeType)
                {
                    case COMPLETE_TYPE.MADE:
                        MadeComplete();
                        break;
                    case COMPLETE_TYPE.ENCHANT:
                        EnchantComplete();
                        break;
                }

                GameLog.Instance.SetWeapon(weapon.HeroType, weapon.WeaponCode);

                CoverManager.FadeIn();
                StartCoroutine("FadeDelay");
            }
            else if ("AbilityOption".Equals(k))
            {
                OptionRollComplete();
                CoverManager.FadeIn();
            }
        }

        private IEnumerator FadeDelay()
        {
            yield return fadeWait;
            SoundManager.Instance.Play(SoundManager.SOUND.WEAPON_FADE_OUT);
        }
        /// <summary>
        /// Stone reroll. The price comes from the weapon's reEnchantCount. The balance check here
        /// only chooses between the confirm dialog and the not-enough message;
        /// REByEnchantStoneConfirm recomputes and charges the price.
        /// </summary>
        private void REByStoneBtn_OnClickEvent()
        {
            var wen = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).reEnchantCount;
            var ss = CommonData.ReEnchantOptionStone(wen);

            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, ss))
            {
                SystemMessageManager.Instance.Confirm(
                    Language.Instance.MESSAGE_33,
                    REByEnchantStoneConfirm,
                    Language.Instance.UI_138, Language.Instance.UI_54
                    );
            }
            else
            {
                SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_34);
            }
        }
        /// <summary>
        /// Recomputes the price at confirm time from the same count and spends through
        /// UseEnchantStone, which checks the balance again. Only on success does it log and start
        /// the paid roll. A cancelled dialog changes nothing.
        /// </summary>
        private void REByEnchantStoneConfirm(bool isConfirm)
        {
            if (isConfirm)
            {
                var wen = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).reEnchantCount;
                var ss = CommonData.ReEnchantOptionStone(wen);
                var rUse = UseEnchantStone(ss, "무기능력 재부여");
                if (rUse)
                {
                    FirebaseManager.Instance.Log("OptionChange",
             new Parameter("Type", "Weapon_Forge"),
             new Parameter("Use", "EnchantStone")
             );
                    PayRoll();
                }
            }
        }
        /// <summary>
        /// Diamond reroll. It follows the same two-step flow as the stone version, but the price
        /// comes from CommonData.ReEnchantOptionDia.
        /// </summary>
        private void REByDiaBtn_OnClickEvent()
        {
            var wen = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).reEnchantCount;
            var ds = CommonData.ReEnchantOptionDia(wen);
            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, ds))
            {
                SystemMessageManager.Instance.Confirm(
                    Language.Instance.MESSAGE_35,
                    REByDiaConfirm,
                    Language.Instance.UI_138, Language.Instance.UI_54
                    );
            }
            else
            {
                SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_36);
            }
        }
        /// <summary>
        /// On success, the price labels are refreshed after PayRoll has updated the weapon's count.
        /// </summary>
        private void REByDiaConfirm(bool isConfirm)
        {
            if (isConfirm)
            {
                var wen = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).reEnchantCount;
                var ds = CommonData.ReEnchantOptionDia(wen);
                var rUse = UseDiamond(ds, "무기능력 재부여");
                if (rUse)
                {
                    FirebaseManager.Instance.Log("OptionChange",
             new Parameter("Type", "Weapon_Forge"),
             new Parameter("Use", "Dia")
             );


                    PayRoll();
                    UpdateReEnchantText();
                }
            }
        }

        /// <summary>
        /// Paid rerolls raise the weapon's enchant count before rolling, and reroll prices are
        /// looked up from reEnchantCount. The ad path calls StartAbilityRoll directly and skips the
        /// count.
        /// </summary>
        private void PayRoll()
        {
            HeroData.Instance.AddEnchantCount(hManager.HeroType, weapon.WeaponCode);
            StartAbilityRoll();
        }

        /// <summary>
        /// Fetches the candidate list, then plays the cover keyed "AbilityOption". The actual pick
        /// happens in OptionRollComplete once that cover has faded out.
        /// </summary>
        private void StartAbilityRoll()
        {
            abilitys.Clear();
            abilitys = CommonState.GetAbilityList(CommonData.ITEM_TYPE.WEAPON);
            CoverManager.Show("AbilityOption");
        }


        /// <summary>
        /// Prepares the scrolling ability animation. It locks every reroll, close and attach button
        /// until RollCompleteDelay re-enables them, and resets the counters and speed. It puts
        /// lastAbility, or the first candidate when none is set, in the current slot at 50 and the
        /// second candidate in the next slot at 100. Needs at least two candidates, because it
        /// reads abilitys[0] and abilitys[1].
        /// </summary>
        private void RollAbility()
        {
            REByADBtn.SetEnable(false);
            REByStoneBtn.SetEnable(false);
            REByDiaBtn.SetEnable(false);

            CloseBtn.SetEnable(false);
            AttachBtn.SetEnable(false);

            TotalRollCount = CommonData.RollCount;

            rollCount = 0;
            rollIdx = 0;
            rollSpeed = rollStartSpeed;

            var ab1 = abilitys[0];
            var ab2 = abilitys[1];

            if (lastAbility.ability == CommonData.EQUIPMENT_ABILITY.NONE)
            {
                lastAbility = ab1;
            }

            // Slots form a ring: with 3 texts and abilityTextIdx 2, the next slot wraps to 0.
            int nextIdx = abilityTextIdx + 1;
            if (nextIdx >= AbilityTexts.Length)
            {
                nextIdx = 0;
            }

            var txt1 = AbilityTexts[abilityTextIdx];
            txt1.text = CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, lastAbility);

            var txt2 = AbilityTexts[nextIdx];
            txt2.text = CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, ab2);


            SetAbilityPosition(abilityTextIdx, true);
            SetAbilityPosition(nextIdx, false);
        }
        /// <summary>
        /// Refreshes both reroll price labels from the current reEnchantCount; a stone price of 5
        /// shows as "x5".
        /// </summary>
        private void UpdateReEnchantText()
        {
            var wen = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).reEnchantCount;
            var ss = CommonData.ReEnchantOptionStone(wen);
            var ds = CommonData.ReEnchantOptionDia(wen);
            REByStoneText.text = $"x{ss}";
            REByDiaText.text = $"x{ds}";
        }
        /// <returns>대상 텍스트의 현재 위치(y)를 반환함.</returns>
        private float SetTextPosition(int idx, float toPos)
        {
            // Moves one slot toward toPos by at most rollSpeed per call, taking its top offset as
            // the current y. Both offsets get the same value, so the rect moves without changing
            // size. The step is not scaled by Time.deltaTime, so it applies per frame: from 50
            // toward 0 at speed 15, y goes 35, 20, 5, 0.
            var tf = AbilityTextRects[idx];
            var beforY = tf.offsetMax.y;
            var px = Mathf.MoveTowards(beforY, toPos, rollSpeed);

            tf.offsetMin = new Vector2(0, px);
            tf.offsetMax = new Vector2(0, px);

            return px;
        }
        /// <summary>
        /// Instant finish, priced in diamonds from the remaining minutes. The hammer effect is
        /// hidden while the dialog is up, and PayComplete turns it on again. Without enough
        /// diamonds only a message is shown.
        /// </summary>
        private void PayBtn_OnClickEvent()
        {
            var timeLen = weapon.CompleteTime - SystemTimer.Instance.DateTime;
            double min = timeLen.TotalMinutes;

            var dia = CommonData.WeaponCompleteDiamond(min);
            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, dia))
            {
                var istate = weapon.ItemState;

                var estate = HeroData.Instance.WeaponEnchantState(weapon.HeroType, weapon.WeaponCode);

                string str = string.Empty;
                if (estate == CommonData.WEAPON_ENCHANT_STATE.MAKING)
                {
                    str = Language.Instance.MESSAGE_37;
                }
                else if (istate == CommonData.ITEM_STATE.MAKING)
                {
                    str = Language.Instance.MESSAGE_38;
                }
                CommonUtil.SetActive(HammerEffectView, false);

                SystemMessageManager.Instance.Confirm(
                    string.Format(Language.Instance.MESSAGE_39, dia),
                    PayComplete,
                    Language.Instance.UI_150, Language.Instance.UI_54
                    );
            }
            else
            {
                SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_40,
                    PayMessageComplete, Language.Instance.UI_100);
            }
        }

        private void PayMessageComplete(bool isConfirm)
        {
            
        }

        /// <summary>
        /// The price is recomputed from the clock at confirm time, so the charge matches the moment
        /// of confirming rather than when the dialog opened. Both states are read before
        /// ImmediatelyComplete, so the branch follows what was in progress, and an item still
        /// MAKING wins over an enchant. WeaponComplete then does the same work as a timer that ran
        /// out.
        /// </summary>
        private void PayComplete(bool isConfirm)
        {
            if (isConfirm)
            {
                var istate = weapon.ItemState;

                var estate = HeroData.Instance.WeaponEnchantState(weapon.HeroType, weapon.WeaponCode);

                var timeLen = weapon.CompleteTime - SystemTimer.Instance.DateTime;
                double min = timeLen.TotalMinutes;

                var dia = CommonData.WeaponCompleteDiamond(min);

                // The spend log label depends on which timer is running; it stays empty if neither
                // is.
                string str = string.Empty;
                if (estate == CommonData.WEAPON_ENCHANT_STATE.MAKING)
                {
                    str = Language.Instance.UI_146;
                }
                else if (istate == CommonData.ITEM_STATE.MAKING)
                {
                    str = Language.Instance.UI_147;
                }

                var rUse = UseDiamond(dia, str);
                if (rUse)
                {
                    weapon.ImmediatelyComplete();

                    if (istate == CommonData.ITEM_STATE.MAKING)
                    {
                        WeaponComplete(WEAPON_COMPLETE_TYPE.MAKING);
                    }
                    else if (estate == CommonData.WEAPON_ENCHANT_STATE.MAKING)
                    {
                        WeaponComplete(WEAPON_COMPLETE_TYPE.ENCHANT);
                    }
                }
            }

            CommonUtil.SetActive(HammerEffectView, true);
        }

        public enum WEAPON_COMPLETE_TYPE
        {
            MAKING, ENCHANT
        }
        /// <summary>
        /// Update calls this on every frame once a timer has finished, so isComplete makes it act
        /// only once per Show. It stops a pending reward pop and hides the banner and hammer
        /// visuals. It then records which result to build, removes the weapon from SystemTimer and
        /// starts the "forge" cover; the result view itself is built on fade-out.
        /// </summary>
        private void WeaponComplete(WEAPON_COMPLETE_TYPE wct)
        {
            if (isComplete == false)
            {
                StopCoroutine("PopProperty");
                isComplete = true;
                AdmobManager.Instance.HideBanner(AdmobManager.ADTYPE.FORGE);

                CommonUtil.SetActive(SpineAnim.gameObject, false);
                CommonUtil.SetActive(HammerEffectView, false);

                switch (wct)
                {
                    case WEAPON_COMPLETE_TYPE.MAKING:
                        completeType = COMPLETE_TYPE.MADE;
                        break;
                    case WEAPON_COMPLETE_TYPE.ENCHANT:
                        completeType = COMPLETE_TYPE.ENCHANT;
                        break;
                }
                SystemTimer.Instance.RemoveWeapon(weapon.WeaponCode);

                CoverManager.Show("forge");
            }
        }

        /// <summary>
        /// Watching this ad turns on double-speed tapping until PlayData's forge double end time.
        /// </summary>
        private void ADBtn_OnClickEvent()
        {
            AdmobManager.Instance.RewardAD("DoubleTouch", ADResult);
        }
        /// <summary>
        /// Only a completed reward starts the boost: the button is disabled, the end time is stored
        /// and the gauge is shown. ADTimeUpdate re-enables the button once that time has passed.
        /// </summary>
        private void ADResult(AdmobManager.AD_RESULT result)
        {
            switch (result)
            {
                case AdmobManager.AD_RESULT.LOAD_FAIL:
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_25);
                    break;
                case AdmobManager.AD_RESULT.REWARD:
                    {
                        ADBtn.SetEnable(false);
                        PlayData.Instance.SetForgeDoubleEndTime();
                        CommonUtil.SetActive(ADGaugeView, true);
                    }
                    break;
                case AdmobManager.AD_RESULT.REWARD_FAIL:
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_26);
                    break;
            }
        }

        /// <summary>
        /// After making, attaches the new weapon to the hero, reports it and closes. After
        /// enchanting, commits the enchant with attaching.
        /// </summary>
        private void AttachBtn_OnClickEvent()
        {
            switch (completeType)
            {
                case COMPLETE_TYPE.MADE:
                    {
                        hManager.AttachWeapon(weapon.ItemIndex,true);
                        WeaponUpdate();
                        Hide();
                    }
                    break;
                case COMPLETE_TYPE.ENCHANT:
                    {
                        EnchantConfirm(true); 
                    }
                    break;
            }
        }

        private void CloseBtn_OnClickEvent()
        {
            ForgeClose();
        }
        /// <summary>
        /// Closing settles the result first. A made weapon still COMPLETE is set to READY and
        /// reported. An enchant still COMPLETE is committed without attaching. Every other case
        /// just hides.
        /// </summary>
        public void ForgeClose()
        {
            switch (completeType)
            {
                case COMPLETE_TYPE.MADE:
                    {
                        if (weapon.ItemState == CommonData.ITEM_STATE.COMPLETE)
                        {
                            HeroData.Instance.SetWeaponState(hManager.HeroType, weapon.WeaponCode, CommonData.ITEM_STATE.READY);
                            WeaponUpdate();
                        }
                        Hide();
                    }
                    break;
                case COMPLETE_TYPE.ENCHANT:
                    {
                        var es = HeroData.Instance.WeaponEnchantState(weapon.HeroType, weapon.WeaponCode);
                        if (es == CommonData.WEAPON_ENCHANT_STATE.COMPLETE)
                        {
                            EnchantConfirm(false);
                        }
                        else
                        {
                            Hide();
                        }
                    }
                    break;
                default:
                    Hide();
                    break;
            }
        }


        /// <summary>
        /// attachAndEnchant must be set before EnchantConfirmProc reads it. The level is read after
        /// the commit: at 1 or below the screen closes at once; otherwise a message is shown first
        /// and its callback closes the screen.
        /// </summary>
        private void EnchantConfirm(bool attach)
        {
            attachAndEnchant = attach;
            EnchantConfirmProc();
            var lv = HeroData.Instance.WeaponEnchantLevel(hManager.HeroType, weapon.WeaponCode);
            if (lv <= 1)
            {
                Hide();
            }
            else
            {
             
                    SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_41,
                        EnchantConfirmComplete);
            }

            GameLog.Instance.SetWeapon(weapon.HeroType, weapon.WeaponCode);
        }
        private void EnchantConfirmComplete(bool isConfirm)
        {
            Hide();
        }

        private bool attachAndEnchant = false;
        /// <summary>
        /// Commits the enchant in HeroData and adds one to the hero's enchant count. It
        /// recalculates the hero's abilities when the hero exists, attaches the weapon if asked,
        /// and finally raises OnEnchantCompleteEvent through WeaponUpdate.
        /// </summary>
        private void EnchantConfirmProc()
        {
            HeroData.Instance.WeaponEnchantComplete(hManager.HeroType, weapon.WeaponCode);
            hManager.AddEnchantCount(1);

            var hero = HeroData.Instance.GetHero(hManager.HeroType);
            if (hero != null)
            {
                hero.SetAbility();
            }

            if (attachAndEnchant)
            {
                hManager.AttachWeapon(weapon.ItemIndex, true);
            }

            WeaponUpdate();
        }

        #region ROLLING
        /// <summary>
        /// Lets other code check whether the ability roll or the cover animation is running.
        /// </summary>
        public bool IsRolling
        {
            get
            {
                return isRolling;
            }
        }
        public bool IsCoverPlay
        {
            get { return CoverManager.IsPlay; }
        }
        #endregion
        private float timeChecker = 0f;

        /// <summary>
        /// While isMaking, the state is polled every frame in a fixed order. An item still MAKING
        /// shows the making timer; otherwise an enchant still MAKING shows the enchant timer;
        /// otherwise a COMPLETE enchant or item triggers WeaponComplete, which isComplete limits to
        /// one run. The roll animation advances on its own whenever isRolling is set.
        /// </summary>
        private void Update()
        {
            if (isMaking)
            {
                var estate = HeroData.Instance.WeaponEnchantState(weapon.HeroType, weapon.WeaponCode);
                var istate = weapon.ItemState;

                if (istate == CommonData.ITEM_STATE.MAKING)
                {
                    MakingDisplay(false);
                }
                else if (estate == CommonData.WEAPON_ENCHANT_STATE.MAKING)
                {
                    MakingDisplay(true);
                }
                else if (estate == CommonData.WEAPON_ENCHANT_STATE.COMPLETE)
                {
                    WeaponComplete(WEAPON_COMPLETE_TYPE.ENCHANT);
                }
                else if (istate == CommonData.ITEM_STATE.COMPLETE)
                {
                    WeaponComplete(WEAPON_COMPLETE_TYPE.MAKING);
                }
            }

            if (isRolling)
            {
                RollingUpdate();
            }
        }

        /// <summary>
        /// Each frame the staged slot slides toward 50 and the current one toward 0. Once the
        /// current one is within 1 of 0, a tick sound plays and the staged slot is snapped to 50.
        /// Then either the roll ends, or the old slot gets the next candidate and is parked at 100
        /// before abilityTextIdx advances, making the staged slot current.
        /// </summary>
        private void RollingUpdate()
        {
            int nextIdx = abilityTextIdx + 1;
            if (nextIdx >= AbilityTextRects.Length)
            {
                nextIdx = 0;
            }

            var py2 = SetTextPosition(nextIdx, 50);
            var py1 = SetTextPosition(abilityTextIdx, 0);

            if (py1 <= 1)
            {
                SoundManager.Instance.Play(SoundManager.SOUND.OPTION_ROLL);
                rollCount++;
                var nextTf = AbilityTextRects[nextIdx];
                nextTf.offsetMin = new Vector2(0, 50);
                nextTf.offsetMax = new Vector2(0, 50);

                if (rollCount >= TotalRollCount)
                {
                    OptionRollComplete();
                }
                else
                {
                    // Speed schedule, checked in this order. Ticks 1 and 2 add 5 each (5 to 10 to
                    // 15), tick 3 keeps 15, and tick 4 jumps to 30. The last two ticks before the
                    // end drop to 5 and the very last to 3. With TotalRollCount 50, ticks 47 and
                    // 48 use 5, tick 49 uses 3, and tick 50 ends the roll. On a short roll, tick 4
                    // takes precedence.
                    if (rollCount < 3)
                    {
                        rollSpeed += rollStartAddSpeed;
                    }
                    else if (rollCount == 4)
                    {
                        rollSpeed = rollMaxSpeed;
                    }
                    else if (rollCount >= TotalRollCount - 1)
                    {
                        rollSpeed = 3;
                    }
                    else if (rollCount >= TotalRollCount - 3)
                    {
                        rollSpeed = 5;
                    }

                    // The candidate list wraps too: after the last entry the roll starts again at
                    // index 0.
                    rollIdx++;
                    if (rollIdx >= abilitys.Count)
                    {
                        rollIdx = 0;
                    }

                    SetRollItem();

                    abilityTextIdx++;
                    if (abilityTextIdx >= AbilityTextRects.Length)
                    {
                        abilityTextIdx = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the candidate at rollIdx into the slot that just scrolled out and parks it at the
        /// staging offset 100, ready to slide in.
        /// </summary>
        private void SetRollItem()
        {
            var roll = abilitys[rollIdx];

            var txt = AbilityTexts[abilityTextIdx];
            txt.text = CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, roll);

            var tf = AbilityTextRects[abilityTextIdx];
            tf.offsetMin = new Vector2(0, 100);
            tf.offsetMax = new Vector2(0, 100);
        }
        /// <summary>
        /// The scroll is only visual: the result is drawn uniformly with Random.Range(0, Count),
        /// whose upper bound is exclusive, so every candidate can come up. An empty list would make
        /// the lookup throw. The dialog receives the stored last ability and the draw, and
        /// RollCompleteDelay unlocks the buttons half a second later.
        /// </summary>
        private void OptionRollComplete()
        {
            var lastAb = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).GetLastAbility();

            rollIdx = UnityEngine.Random.Range(0, abilitys.Count);
            var cAb = abilitys[rollIdx];

            OptionConfirmManager.Show(
                hManager.HeroType,
                weapon.WeaponCode,
                lastAb,
                cAb,
                OptionConfirmManager_OnChangeConfirmEvent
                );

            StartCoroutine("RollCompleteDelay");
        }
        private WaitForSeconds rcd = new WaitForSeconds(0.5f);
        /// <summary>
        /// Plays the completion sound at once, then after 0.5 s re-enables the buttons RollAbility
        /// locked and refreshes the reroll prices.
        /// </summary>
        private IEnumerator RollCompleteDelay()
        {
            SoundManager.Instance.Play(SoundManager.SOUND.OPTION_COMPLETE);
            yield return rcd;
            REByADBtn.SetEnable(true);
            REByStoneBtn.SetEnable(true);
            REByDiaBtn.SetEnable(true);

            CloseBtn.SetEnable(true);
            AttachBtn.SetEnable(true);

            UpdateReEnchantText();
            GameLog.Instance.SetWeapon(weapon.HeroType, weapon.WeaponCode);
        }
        private void MakingDisplay(bool isEnchant)
        {
            MakeTimeUpdate(isEnchant);
            ADTimeUpdate();
        }
        /// <summary>
        /// Builds the countdown from the remaining span. Days, hours and minutes appear only when
        /// non-zero, and seconds only when there are no days: 1 h 0 m 20 s shows hours and seconds,
        /// while 2 d 3 h 0 m shows days and hours. The gauge is remaining seconds over the weapon's
        /// TotalMakeTime, so 150 s left of 600 fills a quarter of GauageWidth.
        /// </summary>
        private void MakeTimeUpdate(bool isEnchant)
        {
            var max = weapon.CompleteTime - SystemTimer.Instance.DateTime;
            var type = isEnchant ? Language.Instance.UI_148 : Language.Instance.UI_149;
            var days = max.Days;
            var txt = string.Format(Language.Instance.MESSAGE_42, type);
            if (days != 0)
            {
                txt += string.Format("<color='#00FFFF'>{0}</color>{1} ", days, Language.Instance.UI_58);
            }
            if (max.Hours != 0)
            {
                txt += string.Format("<color='#00FFFF'>{0}</color>{1} ", max.Hours, Language.Instance.UI_59);
            }
            if (max.Minutes != 0)
            {
                txt += string.Format("<color='#00FFFF'>{0}</color>{1} ", max.Minutes, Language.Instance.UI_60);
            }
            if (days == 0)
            {
                txt += string.Format("<color='#00FFFF'>{0}</color>{1}", max.Seconds, Language.Instance.UI_61);
            }

            TimeText.text = txt;

            var total = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).TotalMakeTime;
            var gp = (float)(max.TotalSeconds / total);
            var gw = GauageWidth * gp;
            TimeGaugeRect.offsetMax = new Vector2(gw, TimeGaugeRect.offsetMax.y);

            // Apart from taps, the hammer swings about once a second: timeChecker accumulates
            // frame time and fires once it passes 1.
            timeChecker += Time.deltaTime;
            if (timeChecker > 1)
            {
                PlayHammer();
                timeChecker = 0;
            }

            UpdateMakingDiamond();
        }
        /// <summary>
        /// Refreshes the instant-finish price label from the remaining minutes. It runs on every
        /// making frame and once from Show.
        /// </summary>
        private void UpdateMakingDiamond()
        {
            var timeLen = weapon.CompleteTime - SystemTimer.Instance.DateTime;
            double min = timeLen.TotalMinutes;
            PayDiaText.text = string.Format("x {0}", CommonData.WeaponCompleteDiamond(min));
        }
        /// <summary>
        /// While the boost lasts, shows its countdown in the same format and shrinks the gauge to
        /// remaining seconds over 180, so 90 s left gives half of ADGauageWidth. Once the boost has
        /// ended, the gauge hides and the ad button is enabled again.
        /// </summary>
        private void ADTimeUpdate()
        {
            if (!PlayData.Instance.IsForgeDoubleTimeEnd)
            {
                var max = PlayData.Instance.ForgeDoubleEndTime - SystemTimer.Instance.DateTime;
                var days = max.Days;
                var txt = Language.Instance.MESSAGE_43;
                if (days != 0)
                {
                    txt += string.Format("<color='#00FFFF'>{0}</color>{1} ", days, Language.Instance.UI_58);
                }
                if (max.Hours != 0)
                {
                    txt += string.Format("<color='#00FFFF'>{0}</color>{1} ", max.Hours, Language.Instance.UI_59);
                }
                if (max.Minutes != 0)
                {
                    txt += string.Format("<color='#00FFFF'>{0}</color>{1} ", max.Minutes, Language.Instance.UI_60);
                }
                if (days == 0)
                {
                    txt += string.Format("<color='#00FFFF'>{0}</color>{1}", max.Seconds, Language.Instance.UI_61);
                }

                ADTimeText.text = txt;

                var gp = (float)(max.TotalSeconds / CommonData.FORGE_AD_REWARD);
                var gw = ADGauageWidth * gp;
                ADGaugeRect.offsetMax = new Vector2(gw, ADGaugeRect.offsetMax.y);
                CommonUtil.SetActive(ADGaugeView, true);
            }
            else
            {
                CommonUtil.SetActive(ADGaugeView, false);
                ADBtn.SetEnable(true);
            }
        }
        /// <summary>
        /// HammerPlay is true while a swing animation runs; HammerCount counts calls that arrive
        /// during it.
        /// </summary>
        private bool HammerPlay = false;
        private int HammerCount = 0;
        /// <summary>
        /// A call while idle starts the Spine "hammer" swing, resets the auto-swing timer, plays
        /// the sound, hits the weapon view and starts a reward roll 0.1 s later. Calls during a
        /// swing are counted, and the third forces a restart. Under fast tapping, a new swing
        /// therefore begins every third tap even if the animation has not finished.
        /// </summary>
        private void PlayHammer()
        {
            if (HammerPlay == false)
            {
                HammerCount = 0;
                HammerPlay = true;
                SpineAnim.AnimationState.SetAnimation(0, "hammer", false);
                timeChecker = 0;
                PlayEffect();
                SoundManager.Instance.Play(SoundManager.SOUND.HAMMER);
                WManager.Hit();

                StartCoroutine("PopProperty");

            }
            else
            {
                HammerCount++;
                if (HammerCount >= 3)
                {
                    HammerCount = 0;
                    HammerPlay = false;
                    PlayHammer();
                }
            }
        }

        private WaitForSeconds popWait = new WaitForSeconds(0.1f);
        /// <summary>
        /// Reward odds per swing: a 20 percent gate, then a second draw. Up to 0.1 gives an enchant
        /// stone, above 0.1 up to 0.11 a WEAPON property, above 0.11 and below 0.16 a diamond, and
        /// anything else nothing. Overall that is about 2, 0.2 and 1 percent per swing.
        /// </summary>
        private IEnumerator PopProperty()
        {
            yield return popWait;

            var per = UnityEngine.Random.Range(0f, 0.8f);
            var minPer = per;
            var maxPer = per + 0.2f;
            var rt = UnityEngine.Random.Range(0f, 1f);
            var code = CommonData.PROPERTY_CODE.NONE;
            if (rt < 0.2f)
            {
                var rt2 = UnityEngine.Random.Range(0f, 1f);
                if (rt2 <= 0.1f) //0~1 중에 10퍼이면 강화석
                {
                    code = CommonData.PROPERTY_CODE.ENCHANT_STONE;
                }
                else if (rt2 > 0.1f && rt2 <= 0.11f)  //승급석 1퍼
                {
                    code = CommonData.PROPERTY_CODE.WEAPON;
                }
                else if (rt2 > 0.11f && rt2 < 0.16f)  //다이아 5퍼
                {
                    code = CommonData.PROPERTY_CODE.DIAMOND;
                }
            }

            if (code != CommonData.PROPERTY_CODE.NONE)
            {
                // The first idle reward animation shows the pickup. If all of them are busy none
                // plays, but the property is still added below.
                for (int i = 0, len = RewardAniManager.Length; i < len; i++)
                {
                    var rewardAni = RewardAniManager[i];
                    if (rewardAni.IsPlay == false)
                    {
                        rewardAni.Show(code);
                        break;
                    }
                }


                PlayData.Instance.AddProperty(code, 1);
                SoundManager.Instance.Play(SoundManager.SOUND.ITEM);

                if (OnPropertyUpdateEvent != null)
                    OnPropertyUpdateEvent();
            }

        }

        private void PlayEffect()
        {
            for (int i = 0, len = HammerEffect.Length; i < len; i++)
            {
                var em = HammerEffect[i];
                if (em.isPlaying == false)
                {
                    em.Play();
                    break;
                }
            }
        }

        /// <summary>
        /// Reset by Show and set by WeaponComplete, so completion runs once per opening.
        /// </summary>
        private bool isComplete = false;

        /// <summary>
        /// Raised after a hammer reward is granted and after diamonds are spent here; spending
        /// stones does not raise it.
        /// </summary>
        public delegate void ForgePropertyDelegate();
        public event ForgePropertyDelegate OnPropertyUpdateEvent;

        /// <summary>
        /// Entry point. Resets per-opening flags, stores the hero and weapon every handler uses,
        /// and sets the icon and stars before branching. A running make or enchant shows the making
        /// layout with the banner, ad state and title, then starts Making. A finished enchant or
        /// make skips that and plays the "forge" cover directly, so the fade-out handler builds the
        /// result; enchant completion is checked before item completion.
        /// </summary>
        public void Show(HeroManager h, WeaponBase w, Sprite icon)
        {
            isComplete = false;
            HammerPlay = false;
            Show();
            SetLanguage();
            timeChecker = 0;
            hManager = h;
            weapon = w;
            initWeaponIcon(icon);
            CommonUtil.SetActive(AbilityText.gameObject, false);
            CommonUtil.SetActive(MakeCompleteInfo.gameObject, false);

            var istate = weapon.ItemState;
            var estate = HeroData.Instance.WeaponEnchantState(weapon.HeroType, weapon.WeaponCode);
            if (istate == CommonData.ITEM_STATE.MAKING || estate == CommonData.WEAPON_ENCHANT_STATE.MAKING)
            {
                UpdateMakingDiamond();

                AdmobManager.Instance.ShowBanner(AdmobManager.ADTYPE.FORGE);

                if (!PlayData.Instance.IsForgeDoubleTimeEnd)
                {
                    CommonUtil.SetActive(ADGaugeView, true);
                    ADBtn.SetEnable(false);
                }
                else
                {
                    CommonUtil.SetActive(ADGaugeView, false);
                    ADBtn.SetEnable(true);
                }

                CommonUtil.SetActive(MakingView, true);
                CommonUtil.SetActive(MakeCompleteView, false);
                CommonUtil.SetActive(EnchantCompleteView, false);
                CommonUtil.SetActive(ForgeBackView, false);

                WeaponRect.offsetMin = WeaponMakingMin;
                WeaponRect.offsetMax = WeaponMakingMax;

                if (estate == CommonData.WEAPON_ENCHANT_STATE.MAKING)
                {
                    MakingTitleText.text = string.Format("<color='#ED0EF3'>{0}</color>", Language.Instance.UI_68);
                }
                else if (istate == CommonData.ITEM_STATE.MAKING)
                {
                    MakingTitleText.text = Language.Instance.UI_65;
                }

                CommonUtil.SetActive(MakingTitleText.gameObject, true);

                CommonUtil.SetActive(ADGaugeView, !PlayData.Instance.IsForgeDoubleTimeEnd);

                for (int i = 0, len = RewardAniManager.Length; i < len; i++)
                {
                    var rewardAni = RewardAniManager[i];
                    rewardAni.Init();
                }
                CloseWithMaking();
                Making();
            }
            else if (estate == CommonData.WEAPON_ENCHANT_STATE.COMPLETE)
            {
                CommonUtil.SetActive(SpineAnim.gameObject, false);
                CommonUtil.SetActive(HammerEffectView, false);

                CommonUtil.SetActive(BaseView, false);
                completeType = COMPLETE_TYPE.ENCHANT;
                CoverManager.Show("forge");
            }
            else if (istate == CommonData.ITEM_STATE.COMPLETE)
            {
                CommonUtil.SetActive(SpineAnim.gameObject, false);
                CommonUtil.SetActive(HammerEffectView, false);
                CommonUtil.SetActive(BaseView, false);
                completeType = COMPLETE_TYPE.MADE;
                CoverManager.Show("forge");
            }
        }

        /// <summary>
        /// Resets the weapon view, sets the icon at its native size and shows the stored enchant
        /// level as stars. It reads hManager, so it must run after Show assigns it.
        /// </summary>
        private void initWeaponIcon(Sprite s)
        {
            WManager.Init();
            WeaponIcon.sprite = s;
            WeaponIcon.SetNativeSize();

            var w = HeroData.Instance.WeaponEnchantLevel(hManager.HeroType, weapon.WeaponCode);
            SetStar(w);
        }

        /// <summary>
        /// Shows the first eLv stars and hides the rest: with 5 stars and eLv 3, stars 0 to 2 show
        /// and 3 to 4 hide. eLv must not exceed Stars.Length, or the first loop reads past the
        /// array.
        /// </summary>
        private void SetStar(int eLv)
        {
            if (eLv == 0)
            {
                for (int i = 0, len = Stars.Length; i < len; i++)
                {
                    var star = Stars[i];
                    CommonUtil.SetActive(star, false);
                }
            }
            else
            {
                for (int i = 1; i <= eLv; i++)
                {
                    var star = Stars[i - 1];
                    CommonUtil.SetActive(star, true);
                }
                for (int i = eLv + 1; i <= Stars.Length; i++)
                {
                    var star = Stars[i - 1];
                    CommonUtil.SetActive(star, false);
                }
            }
        }

        /// <summary>
        /// Setting isMaking hands control to Update, which drives the timers from here on.
        /// </summary>
        private void Making()
        {
            isMaking = true;
            CommonUtil.SetActive(SpineAnim.gameObject, true);
            CommonUtil.SetActive(HammerEffectView, true);

            AttachBtn.Hide();
            PayBtn.Show();
            ADBtn.Show();
        }
        /// <summary>
        /// Built behind the cover. It switches to the made layout, stops Update's polling, names
        /// the new weapon and moves the weapon image to the complete position. The weapon state is
        /// then set to READY and reported, and the close button moves beside the attach button.
        /// </summary>
        private void MadeComplete()
        {
            CommonUtil.SetActive(BaseView, true);
            CommonUtil.SetActive(MakingView, false);
            CommonUtil.SetActive(MakeCompleteView, true);
            CommonUtil.SetActive(EnchantCompleteView, false);
            isMaking = false;

            MakeCompleteInfo.text = string.Format(Language.Instance.MESSAGE_44, EquipmentInfo.Instance.WeaponName(weapon.WeaponCode));

            CommonUtil.SetActive(ForgeBackView, true);

            WeaponRect.offsetMin = WeaponCompleteMin;
            WeaponRect.offsetMax = WeaponCompleteMax;

            WManager.Complete();

            CommonUtil.SetActive(MakeCompleteInfo.gameObject, true);

            CommonUtil.SetActive(ADGaugeView, false);
            CommonUtil.SetActive(SpineAnim.gameObject, false);
            CommonUtil.SetActive(HammerEffectView, false);

            CommonUtil.SetActive(AbilityText.gameObject, false);

            var state = HeroData.Instance.WeaponState(hManager.HeroType, weapon.WeaponCode);
            HeroData.Instance.SetWeaponState(hManager.HeroType, weapon.WeaponCode, CommonData.ITEM_STATE.READY);
            WeaponUpdate();
            CloseWithAttach();
        }
        /// <summary>
        /// Built behind the cover. lv is the stored enchant level, and lv + 1 is used as the level
        /// being reached, both for the stars and for the before and after power texts. The bonus
        /// damage text is nextLv times the weapon's enchantDamage as a percent: level 3 with 0.05
        /// shows 15.
        /// </summary>
        private void EnchantComplete()
        {
            CommonUtil.SetActive(BaseView, true);
            CommonUtil.SetActive(MakingView, false);
            CommonUtil.SetActive(MakeCompleteView, false);
            CommonUtil.SetActive(EnchantCompleteView, true);
            isMaking = false;

            CommonUtil.SetActive(SpineAnim.gameObject, false);
            CommonUtil.SetActive(HammerEffectView, false);

            CommonUtil.SetActive(ForgeBackView, true);

            WeaponRect.offsetMin = WeaponCompleteMin;
            WeaponRect.offsetMax = WeaponCompleteMax;

            WManager.Complete();

            var reC = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).reEnchantCount;
            if (reC <= 1)
            {
                SetADBtnView(true);
            }
            else
            {
                SetADBtnView(false);
            }

            var lv = HeroData.Instance.WeaponEnchantLevel(hManager.HeroType, weapon.WeaponCode);
            SetStar(lv + 1);

            var nextLv = lv + 1;

            var txt = string.Empty;

            var bwp = HeroData.Instance.WeaponPowerByEnchantLevel(hManager.HeroType, weapon.WeaponCode, lv, 29);
            var awp = HeroData.Instance.WeaponPowerByEnchantLevel(hManager.HeroType, weapon.WeaponCode, nextLv, 0);
            txt += string.Format(Language.Instance.MESSAGE_45, bwp, awp);

            var weaponData = EquipmentData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode);
            if (weaponData != null)
            {
                //추가공격력
                txt += string.Format(Language.Instance.MESSAGE_46, nextLv * weaponData.enchantDamage * 100);
            }

            var hEquipment = EquipmentData.Instance.GetHeroEquipment(hManager.HeroType);
            if (hEquipment != null)
            {
                //추가공격력
                txt += string.Format(Language.Instance.MESSAGE_47, CommonData.HERO_NAME(hManager.HeroType), hEquipment.enchantPower * 100);
            }

            WeaponPowerText.text = txt;

            // From level 1 an ability row is shown. If the weapon already holds as many abilities
            // as lv, its last one is reused. Otherwise a new one is drawn and stored, and the
            // enchant count raised, so level 2 with one stored ability gains a second. Below level
            // 1 only an info text is shown.
            if (lv >= 1)
            {
                CommonUtil.SetActive(EnchantOptionView, true);
                CommonUtil.SetActive(OptionAddInfoText.gameObject, false);

                var texLevel = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).GetAbilityCount();
                if (lv == texLevel)
                {
                    lastAbility = HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode).GetLastAbility();
                }
                else
                {
                    lastAbility = CommonState.GetAbility(CommonData.ITEM_TYPE.WEAPON);
                    HeroData.Instance.AddWeaponAbility(hManager.HeroType, weapon.WeaponCode, lastAbility);
                    //옵션 카운트 추가
                    HeroData.Instance.AddEnchantCount(hManager.HeroType, weapon.WeaponCode);
                }
                UpdateReEnchantText();
                UpdateProperty(false);
                SetAbilityText(lastAbility);
                
            }
            else
            {
                CommonUtil.SetActive(EnchantOptionView, false);
                CommonUtil.SetActive(AbilityText.gameObject, false);
                CommonUtil.SetActive(OptionAddInfoText.gameObject, true);
            }

            SetADBtnView(reC <= 1);

            // Attach is offered only when the weapon is in READY state; otherwise only close is
            // shown.
            if (HeroData.Instance.WeaponState(hManager.HeroType, weapon.WeaponCode) == CommonData.ITEM_STATE.READY)
            {
                CloseWithAttach();
            }
            else
            {
                CloseAlone();
            }

            // Places the info button just right of the centred option title, with its centre at
            // half the title's preferred width plus 50. A 300-wide title and an 80-wide button
            // give a centre of 200 and x offsets 160 to 240.
            var pw = LayoutUtility.GetPreferredWidth(OptionTitleTextRect);
            var pp = (pw / 2f) + 50;

            var btnWidth = OptionInfoBtnRect.rect.size.x / 2f;
            OptionInfoBtnRect.offsetMin = new Vector2(pp - btnWidth, OptionInfoBtnRect.offsetMin.y);
            OptionInfoBtnRect.offsetMax = new Vector2(pp + btnWidth, OptionInfoBtnRect.offsetMax.y);
        }

        /// <summary>
        /// Shows or hides the ad reroll button and shifts the reroll title to leave room for it.
        /// The title itself is always made active.
        /// </summary>
        private void SetADBtnView(bool isShow)
        {
            if (isShow)
            {
                REByADBtn.Show();
                OptionChangeTitleRect.offsetMin = OptionTitleWithADMin;
                OptionChangeTitleRect.offsetMax = OptionTitleWithADMax;
            }
            else
            {
                REByADBtn.Hide();
                OptionChangeTitleRect.offsetMin = OptionTitleNoADMin;
                OptionChangeTitleRect.offsetMax = OptionTitleNoADMax;
            }

            CommonUtil.SetActive(OptionChangeTitleRect.gameObject, true);
        }

        private void updateAbilityText()
        {
            SetAbilityText(HeroData.Instance.GetLatestWeaponAbility(hManager.HeroType, weapon.WeaponCode));
            CommonUtil.SetActive(AbilityText.gameObject, true);
        }
        /// <summary>
        /// Shows w in the current slot at the resting offset 50 and parks the next slot at 100, the
        /// start state RollingUpdate expects.
        /// </summary>
        private void SetAbilityText(in CommonData.EquipmentAbilityState w)
        {
            int nextIdx = abilityTextIdx + 1;
            if (nextIdx >= AbilityTexts.Length)
            {
                nextIdx = 0;
            }
            var txt = AbilityTexts[abilityTextIdx];
            txt.text = CommonData.MaxAbilityDisplay(CommonData.ITEM_TYPE.WEAPON, w);

            SetAbilityPosition(abilityTextIdx, true);
            SetAbilityPosition(nextIdx, false);
        }
        

        /// <summary>
        /// Out-of-range indexes are ignored. Activates the slot's text; the main slot rests at 50
        /// and the other waits at 100.
        /// </summary>
        private void SetAbilityPosition(int idx, bool isMain)
        {
            if (idx >= 0 && idx < AbilityTextRects.Length)
            {
                var text = AbilityTexts[idx];
                CommonUtil.SetActive(text.gameObject, true);
                var tf = AbilityTextRects[idx];
                if (isMain)
                {
                    tf.offsetMin = new Vector2(0, 50);
                    tf.offsetMax = new Vector2(0, 50);
                }
                else
                {
                    tf.offsetMin = new Vector2(0, 100);
                    tf.offsetMax = new Vector2(0, 100);
                }
            }
        }

        /// <summary>
        /// Tells SystemTimer the forge is open while the screen is shown.
        /// </summary>
        protected override void ShowAction()
        {
            SystemTimer.Instance.SetForgetOpen(true);
        }
        /// <summary>
        /// Stops a pending reward pop, which was started by name so it can be stopped by name. It
        /// also removes the banner, hides the hammer visuals and clears SystemTimer's forge-open
        /// flag.
        /// </summary>
        protected override void HideAction()
        {
            StopCoroutine("PopProperty");
            AdmobManager.Instance.HideBanner(AdmobManager.ADTYPE.FORGE);
            CommonUtil.SetActive(SpineAnim.gameObject, false);
            CommonUtil.SetActive(HammerEffectView, false);
            SystemTimer.Instance.SetForgetOpen(false);
        }
        /// <summary>
        /// Taps only count while a make or an enchant is running. Each tap swings the hammer and
        /// removes time from the completion moment, with multiplier 1, or 2 while the ad boost
        /// lasts. It then hands the updated weapon data to SystemTimer.
        /// </summary>
        public void OnForgeHammeringBtn()
        {
            var estate = HeroData.Instance.WeaponEnchantState(weapon.HeroType, weapon.WeaponCode);
            if (weapon.ItemState == CommonData.ITEM_STATE.MAKING || estate == CommonData.WEAPON_ENCHANT_STATE.MAKING)
            {
                PlayHammer();

                var m = 1;
                if (!PlayData.Instance.IsForgeDoubleTimeEnd)
                {
                    m = 2;
                }
                weapon.RemoveCompleteTime(m);
                SystemTimer.Instance.AddMakingWeapon(hManager.HeroType, HeroData.Instance.GetWeapon(hManager.HeroType, weapon.WeaponCode));
            }
        }
        /// <summary>
        /// Hides directly, without ForgeClose's handling of finished results.
        /// </summary>
        public void OnForgeCloseBtn()
        {
            Hide();
        }
        #region CLOSE BUTTON
        /// <summary>
        /// Making layout: pay and ad buttons shown, attach hidden, close at the lower position.
        /// </summary>
        public void CloseWithMaking()
        {
            PayBtn.Show();
            ADBtn.Show();
            AttachBtn.Hide();
            CloseBtn.Show();

            CloseBtnRect.offsetMin = CloseMakingMin;
            CloseBtnRect.offsetMax = CloseMakingMax;
        }
        /// <summary>
        /// Result layout with attach: close moves right to sit beside the attach button.
        /// </summary>
        public void CloseWithAttach()
        {
            PayBtn.Hide();
            ADBtn.Hide();
            AttachBtn.Show();
            CloseBtn.Show();

            CloseBtnRect.offsetMin = CloseWithAttachMin;
            CloseBtnRect.offsetMax = CloseWithAttachMax;
        }
        public void CloseAlone()
        {
            PayBtn.Hide();
            ADBtn.Hide();
            AttachBtn.Hide();
            CloseBtn.Show();

            CloseBtnRect.offsetMin = CloseAloneMin;
            CloseBtnRect.offsetMax = CloseAloneMax;
        }
        #endregion

        /// <summary>
        /// activeSelf ignores parents, so this reports the screen's own flag even under an inactive
        /// parent.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.gameObject.activeSelf;
            }
        }

        #region PROPERTY
        /// <summary>
        /// Re-checks the balance before removing, returns whether it paid, and refreshes the
        /// counters without raising OnPropertyUpdateEvent; UseDiamond below does raise it.
        /// </summary>
        private bool UseEnchantStone(int count, string log)
        {
            var rb = false;
            var hasStone = PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, count);
            if (hasStone)
            {
                PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.ENCHANT_STONE, count, log);
                rb = true;
                UpdateProperty();
            }
            return rb;
        }
        private bool UseDiamond(int count, string log)
        {
            var rb = false;
            if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.DIAMOND, count))
            {
                PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.DIAMOND, count, log);
                rb = true;
                UpdateProperty(true);
            }
            return rb;
        }

        /// <summary>
        /// Redraws the stone and diamond counters. Listeners are notified only when eventAct is
        /// true.
        /// </summary>
        private void UpdateProperty(bool eventAct = false)
        {
            EnchantStoneCountText.text = string.Format("{0}", PlayData.Instance.ENCHANT_STONE);
            DiamondCountText.text = string.Format("{0}", PlayData.Instance.DIAMOND);

            if (eventAct)
            {
                if (OnPropertyUpdateEvent != null)
                    OnPropertyUpdateEvent();
            }
        }
        #endregion


        /// <summary>
        /// Reports the hero and weapon code to OnEnchantCompleteEvent subscribers, then logs the
        /// weapon.
        /// </summary>
        private void WeaponUpdate()
        {
            if (OnEnchantCompleteEvent != null)
                OnEnchantCompleteEvent(hManager, weapon.WeaponCode);

            GameLog.Instance.SetWeapon(weapon.HeroType, weapon.WeaponCode);
        }

    }
}
