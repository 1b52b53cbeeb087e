/*
 * Runs a settings panel: music, effect and push toggles, plus sub-panels for coupon entry, credits
 * and language choice, purchase restore, cloud save and a set of level and stage controls that
 * write into CommonState. Start wires each button's click event to a handler and registers with
 * CommonLang, so SetLanguage redraws the labels on a language change; ShowAction also calls
 * SetLanguage each time the view opens. Stored settings live in the SetupData, PlayData, HeroData
 * and StageData singletons. Each handler changes the stored value first and then redraws its
 * button from that value. Restore and logout show a progress message, wait for a callback, then
 * show the result after a short coroutine delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.IAP;
using SelvaTec.Save;
using SelvaTec.Service;
using SelvaTec.Component;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using UnityEngine.SceneManagement;
using SelvaTec.Save.Letter;

namespace SelvaTec.Component.UI
{
	public class SetupViewManager : UIBaseView {
		public SelvaTec.Component.UI.Cloud.CloudViewManager CloudManager;
		public Text TitleText;
		public UIButton CloseBtn;
		public Text CloseBtnText;
		public UIButton BGMBtn;
		public Text BGMText;
		public UIButton EffectBtn;
		public Text EffectText;
		public UIButton PushBtn;
		public Text PushText;
		public UIButton AchievementBtn;
		public Text AchievementBtnText;
		public Image AchievementIcon;
		public UIButton ReviewBtn;
		public Text ReviewBtnText;
		public UIButton CouponBtn;
		public Text CouponBtnText;
		public UIButton LanguageBtn;
		public Text LanguageBtnText;
		public UIButton CloudSaveBtn;
		public Text CloudSaveBtnText;
		public Image CloudSaveIcon;
		public UIButton CreditBtn;
		public Text CreditBtnText;
		public UIButton RestoreBtn;
		public Text RestoreBtnText;
		[Header("쿠폰창")]
		public GameObject CouponView;
		public InputField CouponInput;
		public Text CouponMessage;
		public UIButton CouponRegistBtn;
		public UIButton CouponCloseBtn;
		public Text CouponTitleText;
		public Text CouponRegistBtnText;
		public Text CouponCloseBtnText;
		[Header("크레딧창")]
		public GameObject CreditView;
		public RectTransform CreditViewRect;
		public UIButton CreditCloseBtn;
		public Text CreditCloseBtnText;
		public GameObject Punx80View;
		[Header("언어설정창")]
		public GameObject LangView;
		public Text LangTitleText;
		public Image[] LangIcons;
		public UIButton LangApplyBtn;
		public Text LangApplyBtnText;
		public UIButton LangCloseBtn;
		public Text LangCloseBtnText;
		/// <summary>
		/// Holds the language picked in the language panel before Apply is pressed.
		/// ShowLanguageView resets it to the saved PlayData language, so a choice that was never
		/// applied is dropped when the panel is reopened.
		/// </summary>
		CommonData.LANGUAGE currentLang = CommonData.LANGUAGE.KOREAN;
	
		/// <summary>
		/// True only while a coupon is being checked. CouponIsActive reads false during that window
		/// even if the coupon panel is open.
		/// </summary>
		private bool isCouponCheck;
	
		public Text VersionText;
	
		// test
		public UIButton LvControlBtn;
		public UIButton LvUpBtn;
		public UIButton LvDownBtn;
		public UIButton StageChangeBtn;
		public UIButton LevelApplyBtn;
		public UIButton BossBattleBtn;
		public Text LvText;
		public Text LvControlBtnText;
		public Text StageText;
		public Text BossBattleBtnText;
		public UIButton SaveClearBtn;
		public Text StateText;
		public UIButton NumBtn;
		public Text NumBtnText;
		/// <summary>
		/// Handlers are subscribed here once. VersionText is also set only here, because its text
		/// does not depend on the language and SetLanguage never touches it.
		/// </summary>
		void Start() {
			CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
			BGMBtn.OnClickEvent += BGMBtn_OnClickEvent;
			EffectBtn.OnClickEvent += EffectBtn_OnClickEvent;
			PushBtn.OnClickEvent += PushBtn_OnClickEvent;
			AchievementBtn.OnClickEvent += AchievementBtn_OnClickEvent;
			ReviewBtn.OnClickEvent += ReviewBtn_OnClickEvent;
			CouponBtn.OnClickEvent += CouponBtn_OnClickEvent;
			LanguageBtn.OnClickEvent += LanguageBtn_OnClickEvent;
			CloudSaveBtn.OnClickEvent += CloudSaveBtn_OnClickEvent;
			CreditBtn.OnClickEvent += CreditBtn_OnClickEvent;
			CreditCloseBtn.OnClickEvent += CreditCloseBtn_OnClickEvent;
			CouponRegistBtn.OnClickEvent += CouponRegistBtn_OnClickEvent;
			CouponCloseBtn.OnClickEvent += CouponCloseBtn_OnClickEvent;
			LangApplyBtn.OnClickEvent += LangApplyBtn_OnClickEvent;
			LangCloseBtn.OnClickEvent += LangCloseBtn_OnClickEvent;
			//test
			LvControlBtn.OnClickEvent += LvControlBtn_OnClickEvent;
			LvUpBtn.OnClickEvent += LvUpBtn_OnClickEvent;
			LvDownBtn.OnClickEvent += LvDownBtn_OnClickEvent;
			StageChangeBtn.OnClickEvent += StageChangeBtn_OnClickEvent;
			LevelApplyBtn.OnClickEvent += LevelApplyBtn_OnClickEvent;
			BossBattleBtn.OnClickEvent += BossBattleBtn_OnClickEvent;
			NumBtn.OnClickEvent += NumBtn_OnClickEvent;
			RestoreBtn.OnClickEvent += RestoreBtn_OnClickEvent;
			SaveClearBtn.OnClickEvent += SaveClearBtn_OnClickEvent;
			QuestInitBtn.OnClickEvent += QuestInitBtn_OnClickEvent;
			// SetLanguage now reruns whenever CommonLang reports a language change, so every label
			// follows the new language.
			CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
			VersionText.text = string.Format("Ver {0}", CommonState.VERSION);
		}

		public UIButton QuestInitBtn;
		private void QuestInitBtn_OnClickEvent() {
			// Stores a quest time three seconds ahead of the SystemTimer clock. For example,
			// 10:59:58 becomes hour 11, minute 0, second 1. Only the hour, minute and second are
			// kept, so the date part is dropped.
			System.DateTime t = SystemTimer.Instance.DateTime.AddSeconds(3);
			CommonState.QuestInit = true;
			CommonState.QuestHour = t.Hour;
			CommonState.QuestMin = t.Minute;
			CommonState.QuestSec = t.Second;
		}

		/// <summary>
		/// Step selector for the level buttons. It cycles 0, 1, 2, and Range turns it into a step
		/// of 1, 10 or 100.
		/// </summary>
		private int addRange;
		private void NumBtn_OnClickEvent() {
			// Increments and then wraps: from 2, a click reaches 3, which resets to 0, and the
			// label goes back to "+1".
			addRange++;
			if(addRange>=3) {
				addRange = 0;
			}
			switch (addRange) {
				case 0:NumBtnText.text="+1";break;
				case 1:NumBtnText.text="+10";break;
				case 2:NumBtnText.text="+100";break;
			}
		}

		private void SaveClearBtn_OnClickEvent() {
			SystemMessageManager.Instance.Confirm("초기화?", ClearConfirm, "예", "아니요", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
		}

		private void ClearConfirm(bool isConfirm) {
			if (isConfirm) {
				// The save data is cleared first, so the Reload calls that follow run against the
				// emptied store. The scene load comes last, after every singleton has reloaded.
				SaveKeys.ClearData();
				PlayData.Reload();
				StageData.Reload();
				HeroData.Reload();
				SetupData.Reload();
				QuestData.Reload();
				AchievementsData.Reload();
				GameServiceManager.Reload();
				SceneManager.LoadScene("Front_New");
			}
        }

        // 복구
        private void RestoreBtn_OnClickEvent() {

		    
			// The progress message stays open until RestoreSuccess or RestoreFail closes it.
			SystemMessageManager.Instance.Progress(Language.Instance.MESSAGE_94, false);
			CommonIAP.Instance.Restore(RestoreSuccess, RestoreFail);
		}

		/// <summary>
		/// For each restored product code, it unlocks that class's two costumes and sets the
		/// matching purchase flag in PlayData. Codes outside the three cases fall through with no
		/// effect. Data is saved once, after the loop. A null list skips the save and
		/// OnRestoreEvent, but the success message is still shown.
		/// </summary>
		private void RestoreSuccess(List<SelvaTec.IAP.CommonIAP.IAP_CODE> list) {
		    if (list != null)
		    {
		        for (int i = 0, i_max = list.Count; i < i_max; i++)
                {
		            switch (list[i])
		            {
		                case SelvaTec.IAP.CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
		                    HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_KH0026);
		                    HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_KB0011);
		                    PlayData.Instance.SetPurchaseWarriorCostume();
		                    break;
		                case SelvaTec.IAP.CommonIAP.IAP_CODE.CHARACTER_ARCHER:
		                    HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_AH0025);
		                    HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_AB0008);
		                    PlayData.Instance.SetPurchaseArcherCostume();
                            break;
		                case SelvaTec.IAP.CommonIAP.IAP_CODE.CHARACTER_WIZARD:
		                    HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_WH0022);
		                    HeroData.Instance.PurchasedUnlockCostume(CommonData.ARMOR_CODE.ARMOR_WB0009);
                            PlayData.Instance.SetPurchaseWizardCostume();
		                    break;
		            }

                }
                SaveKeys.SaveData();

		        if (OnRestoreEvent != null) {
                    OnRestoreEvent();		            
		        }
            }
			// The progress message is closed first, and the result is then shown through a
			// coroutine after a 0.1 second wait rather than straight away.
			SystemMessageManager.Instance.Close();
			StartCoroutine(ShowMessageDelay(Language.Instance.MESSAGE_95));
		}
		/// <summary>
		/// The text in msg is not shown. The fixed MESSAGE_96 text appears whatever the reason for
		/// the failure.
		/// </summary>
		private void RestoreFail(string msg) {
			SystemMessageManager.Instance.Close();
			StartCoroutine(ShowMessageDelay(Language.Instance.MESSAGE_96));
		}
		/// <summary>
		/// The wait defaults to 0.1 seconds. The dialog gets no callback, so dismissing it triggers
		/// nothing further.
		/// </summary>
		IEnumerator ShowMessageDelay(string msg,float t=0.1f) {
			yield return new WaitForSeconds(t);
			SystemMessageManager.Instance.Show(msg, null, null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
		}
		private void LanguageChangeEvent() {
			SetLanguage();
		}
		private void CloudSaveBtn_OnClickEvent() {
			CloudManager.Show();
		}
		private void LanguageBtn_OnClickEvent() {
			ShowLanguageView();
		}
		private void CreditCloseBtn_OnClickEvent() {
			CommonUtil.SetActive(CreditView,false);
		}
		/// <summary>
		/// For Japanese, the credits rect gets a lower bottom offset (-495.5 instead of -341) and
		/// Punx80View is shown. Every other language uses -341 and hides Punx80View. The top offset
		/// stays at 551 in both cases.
		/// </summary>
		private void CreditBtn_OnClickEvent() {
			CommonUtil.SetActive(CreditView, true);
			CreditCloseBtnText.text = Language.Instance.UI_100;
			switch (PlayData.Instance.Lang) {
			case CommonData.LANGUAGE.JAPAN:
				CreditViewRect.offsetMin = new Vector2(CreditViewRect.offsetMin.x, -495.5f);
				CreditViewRect.offsetMax = new Vector2(CreditViewRect.offsetMax.x, 551);
				CommonUtil.SetActive(Punx80View, true);
				break;
			default:
				CreditViewRect.offsetMin = new Vector2(CreditViewRect.offsetMin.x, -341f);
				CreditViewRect.offsetMax = new Vector2(CreditViewRect.offsetMax.x, 551);
				CommonUtil.SetActive(Punx80View, false); 
				break;
			}
		}
		/// <summary>
		/// On confirm, it shows a progress message and flushes GameLog through ForceSend.
		/// SendComplete then waits 0.2 seconds in outDelay. On success it calls CommonState.Logout
		/// and offers a return to the front scene; otherwise it shows a network error message.
		/// </summary>
		void logoutComplete(bool isConfirm) {

			if (isConfirm) {
				SystemMessageManager.Instance.Progress("로그아웃 중...\r\n잠시만 기다려주세요",false);
				GameLog.Instance.ForceSend(SendComplete);
			}
		}
		private void SendComplete(bool isSuccess) {
			StartCoroutine(outDelay(isSuccess));
		}
		IEnumerator outDelay(bool isSuccess) {
			yield return new WaitForSeconds(0.2f);
			if (isSuccess) {
				CommonState.Logout();
				SystemMessageManager.Instance.Show("로그아웃 되었습니다", logoutConfirm);
			}
			else {
				SystemMessageManager.Instance.Show("로그아웃 중 에러가 발생하였습니다.\r\n네트워크를 확인해주세요");
			}
		}
		/// <summary>
		/// isConfirm is ignored, so any way of dismissing the logout message loads the "Front"
		/// scene.
		/// </summary>
		private void logoutConfirm(bool isConfirm) {
			SceneManager.LoadScene("Front");
		}

		private void CouponCloseBtn_OnClickEvent() {
			CommonUtil.SetActive(CouponView, false);
		}

		private void CouponRegistBtn_OnClickEvent() {
			RegistCoupon();
		}

		private void CouponBtn_OnClickEvent() {
			ShowCouponView();
		}

		private void ReviewBtn_OnClickEvent() {
			// Asks with MESSAGE_117, using UI_53 and UI_54 as the button labels. ReviewConfirm
			// opens the URL from APIManager only when the player confirms.
			SystemMessageManager.Instance.Confirm(Language.Instance.MESSAGE_117, ReviewConfirm,Language.Instance.UI_53,Language.Instance.UI_54);
		}
		private void ReviewConfirm(bool isConfirm) {
			if (isConfirm) {
				Application.OpenURL(APIManager.Instance.ReviewUrl());
			}
		}
		private void AchievementBtn_OnClickEvent() {
			GameServiceManager.Instance.ShowAchievement();
		}
		private void guideConfirm(bool isConfirm) {
			if (isConfirm) {
				Application.OpenURL("http://community.example/game?board=notice");
			}
		}
		private void CafeConfirm(bool isConfirm) {
			if (isConfirm) {
				Application.OpenURL("http://community.example/game");
			}
		}
		private void PushBtn_OnClickEvent() {
			// The toggle is stored first, and SetPushBtn then reads it back, so the button always
			// reflects SetupData rather than a local flag.
			SetupData.Instance.SetPushReceive();
			SetPushBtn();
		}

		private void EffectBtn_OnClickEvent() {
			SetupData.Instance.SetEffect();
			SetEffectBtn();
		}

		private void BGMBtn_OnClickEvent() {
			SetupData.Instance.SetBGM();
			SetBGMBtn();
			// After the stored flag flips, SoundManager is told, so playback follows the new
			// setting.
			SoundManager.Instance.SetBGMEnable();
		}


		private void CloseBtn_OnClickEvent() {
			Hide();
		}
		/// <summary>
		/// The format puts the setting name first and the on/off word second. With music on, the
		/// label reads as the UI_119 text, " / ", then the UI_117 text.
		/// </summary>
		void SetBGMBtn() {
			BGMBtn.SetEnableColor(SetupData.Instance.BGMPlay);
			BGMText.text = string.Format("{1} / {0}", SetupData.Instance.BGMPlay ? Language.Instance.UI_117 : Language.Instance.UI_118, Language.Instance.UI_119);
		}
		public void SetEffectBtn() {
			EffectBtn.SetEnableColor(SetupData.Instance.EffectPlay);
			EffectText.text = string.Format("{1} / {0}", SetupData.Instance.EffectPlay ? Language.Instance.UI_117 : Language.Instance.UI_118, Language.Instance.UI_120);
		}
		void SetPushBtn() {
			PushBtn.SetEnableColor(SetupData.Instance.ReceivePush);
			PushText.text = string.Format("{1} / {0}", SetupData.Instance.ReceivePush ? Language.Instance.UI_117 : Language.Instance.UI_118, Language.Instance.UI_121);
		}

		public delegate void SetupViewDelegate();
		/// <summary>
		/// Raised after a non-null restore list has been applied and saved.
		/// </summary>
		public event SetupViewDelegate OnRestoreEvent;

		protected override void ShowAction() {
			SetLanguage();
		}

		public void HideCouponView() {
			CommonUtil.SetActive(CouponView, false);
		}
		public void HideCreditView() {
			CommonUtil.SetActive(CreditView, false);
		}

		/// <summary>
		/// True only when the coupon panel is active and no coupon check is running.
		/// </summary>
		public bool CouponIsActive { get { 
				bool result = false;
				if (CouponView.activeSelf && !isCouponCheck) {
					result = CouponView.activeSelf;
				}
				return result;
			} }
	
		public bool CreditIsActive { get { return CreditView.activeSelf; } }

		public bool IsActive { get { return gameObject.activeSelf; } }

		private void ShowCouponView() {
			CommonUtil.SetActive(CouponView, true);
			CouponInput.text = string.Empty;
			CouponMessage.text = Language.Instance.MESSAGE_108;
		}
		/// <summary>
		/// Disables the input and both buttons, then sets isCouponCheck. CouponCheck runs
		/// synchronously and undoes both before returning, so the disabled state lasts only for the
		/// length of this call.
		/// </summary>
		private void RegistCoupon() {
			CouponMessage.text = Language.Instance.MESSAGE_109;
			setCouponEnable(false);
			string code = CouponInput.text;
			isCouponCheck = true;
			CouponCheck();
		}

		/// <summary>
		/// Only the exact, case-sensitive code "OU" is recognised. The first use marks it as used
		/// in PlayData, sets pet OU to READY and shows it. Later uses get MESSAGE_111. Any other
		/// text, including an empty field, gets MESSAGE_110.
		/// </summary>
		private void CouponCheck() {
			string code = CouponInput.text;
			if ("OU".Equals(code)) {
				bool isCheck = PlayData.Instance.COUPON_OU;
				if (!isCheck) {
					PlayData.Instance.SetUsedOUCoupon();
					CouponMessage.text = Language.Instance.MESSAGE_109;
					HeroData.Instance.UpdatePet(CommonData.PET_CODE.OU, CommonData.PET_STATE.READY);
					ADRewardResultManager.Instance.ShowPet(CommonData.PET_CODE.OU);
				}
				else {
					CouponMessage.text = Language.Instance.MESSAGE_111;
				}
			}
			else {
				CouponMessage.text = Language.Instance.MESSAGE_110;
			}
			setCouponEnable(true);
			isCouponCheck = false;
			return;
		}
		/// <summary>
		/// Maps a server result onto the coupon message. On SUCCESS, it clears the input and
		/// triggers CheckLetter. Known FAIL codes each map to a fixed text, and an unknown FAIL
		/// code leaves the current message in place. Both paths re-enable the controls and clear
		/// isCouponCheck.
		/// </summary>
		private void RegistCouponComplete(ResultData r) {
			if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
				CouponInput.text = string.Empty;
				CouponMessage.text = "등록되었습니다. 편지함을 확인해주세요";
				LetterDataManager.Instance.CheckLetter();
			}
			else if (r.ResultState == ResultData.RESULT_STATE.FAIL) {
				if ("REDUNDANTLY".Equals(r.message)) {
					CouponMessage.text = "1인당 1개만 사용 가능한 쿠폰입니다";
				}
				else if ("DATEOVER".Equals(r.message)) {
					CouponMessage.text = "사용기간이 지난 쿠폰입니다";
				}
				else if ("USESTOP".Equals(r.message)) {
					CouponMessage.text = "사용 불가능한 쿠폰입니다";
				}
				else if ("USED".Equals(r.message)) {
					CouponMessage.text = "이미 사용된 쿠폰입니다";
				}
				else if ("WRONG".Equals(r.message)) {
					CouponMessage.text = "쿠폰코드를 다시 확인해주세요";
				}
			}
			setCouponEnable(true);
			isCouponCheck = false;
		}

		/// <summary>
		/// The input and both buttons are switched together, so no second registration or close can
		/// start while a check is marked as running.
		/// </summary>
		private void setCouponEnable(bool enable) {
			CouponRegistBtn.SetEnable(enable);
			CouponCloseBtn.SetEnable(enable);
			CouponInput.enabled = enable;
		}

		/// <summary>
		/// Labels are redrawn first. currentLang is then reset to the saved language, so the radio
		/// icons open on the language in use.
		/// </summary>
		void ShowLanguageView() {
			CommonUtil.SetActive(LangView, true);
			SetLanguage();
			currentLang = PlayData.Instance.Lang;
			SetLangChecked();
		}
		/// <summary>
		/// Called with an index from the panel: 0 is Korean, 1 English, 2 Japanese. Any other index
		/// leaves currentLang unchanged but still redraws the icons.
		/// </summary>
		public void OnLanguageSelected(int idx) {
			switch (idx) {
				case 0: currentLang = CommonData.LANGUAGE.KOREAN; break;
				case 1: currentLang = CommonData.LANGUAGE.ENGLISH; break;
				case 2: currentLang = CommonData.LANGUAGE.JAPAN; break;
			}
			SetLangChecked();
		}
		/// <summary>
		/// Every icon is first set to the unchecked sprite, and then one is checked. A language
		/// outside the three falls back to index 0. LangIcons needs at least three entries, because
		/// Japanese uses index 2.
		/// </summary>
		void SetLangChecked() {
			for (int i = 0, i_max = LangIcons.Length; i < i_max; i++) {
				LangIcons[i].sprite = HeroResourceManager.Instance.RadioIcon(false);
				LangIcons[i].SetNativeSize();
			}
			int idx = -1;
			switch (currentLang) {
				case CommonData.LANGUAGE.KOREAN:idx = 0;break;
				case CommonData.LANGUAGE.ENGLISH:idx = 1;break;
				case CommonData.LANGUAGE.JAPAN:idx = 2;break;
				default:idx = 0;break;
			}
			LangIcons[idx].sprite = HeroResourceManager.Instance.RadioIcon(true);
			LangIcons[idx].SetNativeSize();
		}

		private void LangCloseBtn_OnClickEvent() {
			CommonUtil.SetActive(LangView, false);
		}

		/// <summary>
		/// Does nothing when the picked language equals the saved one. Otherwise it loads the new
		/// language, redraws this view directly and shows MESSAGE_116.
		/// </summary>
		private void LangApplyBtn_OnClickEvent() {
			if (currentLang != PlayData.Instance.Lang) {
				CommonLang.Instance.LoadLanguage(currentLang, true);
				SetLanguage();
				SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_116);
			}
		}
		/// <summary>
		/// Redraws every label from Language.Instance, including the three toggle buttons and the
		/// level-control texts. LvText shows the grade plus 1, so a stored grade of 0 displays as
		/// 1.
		/// </summary>
		void SetLanguage() {
			SetBGMBtn();
			SetEffectBtn();
			SetPushBtn();
			LangTitleText.text = Language.Instance.UI_128;
			LangApplyBtnText.text = Language.Instance.UI_127;
			LangCloseBtnText.text = Language.Instance.UI_90;
			CouponTitleText.text = Language.Instance.UI_124;
			CouponRegistBtnText.text = Language.Instance.UI_215;
			CouponCloseBtnText.text = Language.Instance.UI_90;
			AchievementBtnText.text = Language.Instance.UI_122;
			AchievementIcon.sprite = HeroResourceManager.Instance.AchievementIcon;
			AchievementIcon.SetNativeSize();
			ReviewBtnText.text = Language.Instance.UI_123;
			CouponBtnText.text = Language.Instance.UI_124;
			LanguageBtnText.text = Language.Instance.UI_125;
			CloudSaveBtnText.text = Language.Instance.UI_126;
			CloudSaveIcon.sprite = HeroResourceManager.Instance.CloudSaveIcon;
			CloudSaveIcon.SetNativeSize();
			CloseBtnText.text = Language.Instance.UI_90;
			TitleText.text = Language.Instance.UI_195;
			RestoreBtnText.text = Language.Instance.UI_216;
			LvText.text = string.Format("{0}", CommonState.LevelControlGrade + 1);
			LvControlBtnText.text = string.Format("무제한 {0}", CommonState.LevelControl ? "On" : "Off");
			StageText.text = StageData.Instance.StageName(CommonState.LevelControlStage);
		}
		/// <summary>
		/// Converts addRange into the level step. It returns 0 only for an addRange outside 0–2,
		/// and NumBtn never produces one.
		/// </summary>
		private int Range {
			get {
				int returnInt = 0;
				switch (addRange) {
					case 0:returnInt = 1;break;
					case 1:returnInt = 10;break;
					case 2:returnInt = 100;break;
				}
				return returnInt;
			}
		}

		/// <summary>
		/// Subtracts the step and clamps at 0. For example, grade 5 with a step of 10 becomes 0 and
		/// displays as 1.
		/// </summary>
		private void LvDownBtn_OnClickEvent() {
			int level = CommonState.LevelControlGrade - Range;
			if (level < 0) {
				level = 0;
			}
			CommonState.LevelControlGrade = level;
			LvText.text = string.Format("{0}", CommonState.LevelControlGrade + 1);
			UpdateTestState();
		}

		/// <summary>
		/// Adds the step with no upper clamp. For example, grade 95 with a step of 10 becomes 105
		/// and displays as 106.
		/// </summary>
		private void LvUpBtn_OnClickEvent() {
			int level = CommonState.LevelControlGrade + Range;
			CommonState.LevelControlGrade = level;
			LvText.text = string.Format("{0}", CommonState.LevelControlGrade+1);
			UpdateTestState();
		}

		/// <summary>
		/// LevelControl and PROPERTY_FREE are flipped together, so they hold the same value after
		/// every click.
		/// </summary>
		private void LvControlBtn_OnClickEvent() {
			if (CommonState.LevelControl) {
				CommonState.LevelControl = false;
				CommonState.PROPERTY_FREE = false;
			} else {
				CommonState.LevelControl = true;
				CommonState.PROPERTY_FREE = true;
			}
			LvControlBtnText.text = string.Format("테스트 {0}", CommonState.LevelControl ? "On" : "Off");
			UpdateTestState();
		}
		/// <summary>
		/// Builds the status line from TEST_VERSION and then appends a part for each active flag.
		/// With PROPERTY_FREE on, grade 4 and the boss test on, it shows the version, then the
		/// free-resource note with "Lv : 5", then the boss-test note.
		/// </summary>
		private void UpdateTestState() {
			StateText.text = string.Format("Ver {0}", CommonState.TEST_VERSION);
			if (CommonState.PROPERTY_FREE) {
				StateText.text+=" / 재화소모안됨 / Lv : "+(CommonState.LevelControlGrade+1);
			}
			if (CommonState.BossBattleTest) {
				StateText.text += " / 보스전 테스트";
			}
		}

		/// <summary>
		/// The confirm text shows the selected stage name and grade plus 1. ApplyComplete then
		/// writes the stored 0-based grade into StageData.
		/// </summary>
		private void LevelApplyBtn_OnClickEvent() {
			SystemMessageManager.Instance.Confirm(string.Format("'<color='yellow'>{0}</color>' 레벨 {1} 설정?", StageData.Instance.StageName(CommonState.LevelControlStage),CommonState.LevelControlGrade+1),ApplyComplete, "예", "아니요", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
		}
		void ApplyComplete(bool isConfirm) {
			if (isConfirm) {
				StageData.Instance.SetStageLevel(CommonState.LevelControlStage, CommonState.LevelControlGrade);
			}
		}

		/// <summary>
		/// Cycles the STAGE_TYPE value by its integer value through 0 to 4, wrapping from 4 back to
		/// 0, and shows the new stage name.
		/// </summary>
		private void StageChangeBtn_OnClickEvent() {
			int stage = (int)CommonState.LevelControlStage;
			stage++;
			if (stage >= 5) {
				stage = 0;
			}
			CommonState.LevelControlStage = (CommonData.STAGE_TYPE)stage;
			StageText.text = StageData.Instance.StageName(CommonState.LevelControlStage);
		}

		/// <summary>
		/// Flips BossBattleTest, then sets phase 9 on the selected stage and releases all stages,
		/// whichever way the flag went. StateText is not redrawn here; it updates on the next
		/// level-button click.
		/// </summary>
		private void BossBattleBtn_OnClickEvent() {
			if (CommonState.BossBattleTest) {
				CommonState.BossBattleTest = false;
			} else {
				CommonState.BossBattleTest = true;
			}
			StageData.Instance.SetStagePhase(CommonState.LevelControlStage, 9);
			StageData.Instance.SetAllStageRelease();
		}
	}
}
