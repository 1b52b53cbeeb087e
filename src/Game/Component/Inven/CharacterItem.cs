/*
 * Shows one hero's stats and level-up prices in a list row and turns taps on the normal (+1) and
 * large (+10) buttons into OnUpgradeEvent with the gold price and level count; the row itself
 * spends no gold and changes no level. SetHero must come first, because UpdateState,
 * InitLargeUpgrade and both tap handlers read Hero. UpdateState refreshes the labels and enables
 * each button against the current gold. InitLargeUpgrade shows the large button only when the +10
 * price is affordable, and a named coroutine deactivates it three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SelvaTec.Lang;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Save;
using SelvaTec.Player;
using SelvaTec.Service;

namespace SelvaTec.Game.Component.Inven {

	public class CharacterItem : MonoBehaviour {

		public delegate void CharacterItemDelegate();
		/// <summary>
		/// Listeners get the price from CommonData.GetLevelupPrice for the hero type together with
		/// the level count it was asked for, 1 or 10.
		/// </summary>
		public delegate void CharacterItemLevelupDelegate(long purchase, int lv);

		public event CharacterItemLevelupDelegate OnUpgradeEvent;

		public Image FaceImage;                 // キャラ画像
		public Text LevelText;                  // レベル表示ラベル
		public Text AttackText;                 // 攻撃力表示ラベル
		public Text SpeedText;                  // 攻撃速度表示ラベル
		public Text CriticalText;               // クリティカル表示ラベル
		public Text LevelUpInfoText;            // 次何レベルか表示ラベル
		public Text LevelUpPriceText;           // レベルアップ価格表示ラベル

		public ScrollButton UpgradeBtn;         // 通常レベルアップボタン
		public ScrollButton LargeUpgradeBtn;    // 大型レベルアップボタン

		public Text LargeUpgradePriceText;      // 大型レベルアップ価格表示ラベル
		public Text LargeUpgradeLevelText;      // 大型レベルアップレベル表示ラベル

		/// <summary> キャラデータ </summary>
		private HeroManager Hero;

		/// <summary>
		/// One WaitForSeconds instance is kept and reused by every HideLargeUpgradeBtn run, so each
		/// three-second wait does not allocate a new one.
		/// </summary>
		private WaitForSeconds hideLargeUpgradeTime = new WaitForSeconds(3.0f);

		//-------------------------------------------
		void Start() {
			// Both handlers read Hero.HeroType, so taps rely on SetHero having already been
			// called.
			UpgradeBtn.OnClickEvent += UpgradeBtn_OnClickEvent;
			LargeUpgradeBtn.OnClickEvent += LargeUpgradeBtn_OnClickEvent;
		}

		/// <summary>
		/// 大型レベルアップボタンのタップイベント
		/// </summary>
		private void LargeUpgradeBtn_OnClickEvent() {
			// Only the price is computed here; whether gold suffices and how the levels are
			// applied is left to the listener.
			int lv = 10;
			// +10
			long price = CommonData.GetLevelupPrice(Hero.HeroType, lv);
			// With no subscriber the tap has no effect.
			if (OnUpgradeEvent != null) {
				OnUpgradeEvent(price, lv);
			}
		}

		/// <summary>
		/// 通常レベルアップボタンイベント
		/// </summary>
		private void UpgradeBtn_OnClickEvent() {
			// +1
			long price = CommonData.GetLevelupPrice(Hero.HeroType, 1);
			if (OnUpgradeEvent != null) {
				OnUpgradeEvent(price, 1);
			}
		}

		//-------------------------------------------
		public void SetHero(HeroManager hm, Sprite sp) {
			// The string form of StopCoroutine only stops coroutines started by name, which is how
			// InitLargeUpgrade starts the timer; stopping it here keeps a timer left over from the
			// previous hero from hiding the button later.
			StopCoroutine("HideLargeUpgradeBtn");
			LargeUpgradeBtn.Hide();
			FaceImage.sprite = sp;
			FaceImage.SetNativeSize();
			// No labels are refreshed here, so UpdateState has to run afterwards to show the new
			// hero's values.
			Hero = hm;
		}

        /// <summary>
        /// レベルアップ可能か判定する
        /// </summary>
		public void UpdateState() {
			LevelUpInfoText.text = Language.Instance.UI_49;
			LevelText.text = string.Format(Language.Instance.UI_1 + " : {0}", Hero.Level);
			AttackText.text = string.Format(Language.Instance.UI_2 + " : {0}", Util.NumberDisplay(Hero.AllAttackPower));
			SpeedText.text = Hero.AttackSpeedDisplay;
			// The critical value is scaled and truncated to a whole percent, e.g. 0.257 becomes
			// 25%.
			CriticalText.text = string.Format(Language.Instance.UI_4 + " : {0}%", (int)(Hero.Critical() * 100));

			long price = CommonData.GetLevelupPrice(Hero.HeroType, 1);
			LevelUpPriceText.text = Util.GoldDisplay(price);
            //金額が足りているかどうかチェックし、ボタンの表記切替を行う
			UpgradeBtn.SetEnable(PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.GOLD, price));
			

			// While the large button is inactive its labels are left as they were, and
			// InitLargeUpgrade rewrites the price when it shows it again.
			if (LargeUpgradeBtn.gameObject.activeSelf) {
				long priceL = CommonData.GetLevelupPrice(Hero.HeroType, 10);
				bool is_can = PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.GOLD, priceL);
				LargeUpgradeLevelText.text = string.Format("{0}+10", Language.Instance.UI_1);
				LargeUpgradePriceText.text = Util.GoldDisplay(priceL);
				LargeUpgradeBtn.SetEnable(is_can);
			}
		}


		/// <summary>
		/// 大型レベルアップボタンの表示判定
		/// 購入可能なら表示し、一定時間後に非表示にする
		/// </summary>
		public void InitLargeUpgrade() {
			// Stopping any running timer first gives each call a fresh three-second window.
			StopCoroutine("HideLargeUpgradeBtn");

			long priceL = CommonData.GetLevelupPrice(Hero.HeroType, 10);
			bool is_can = PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.GOLD, priceL);
			LargeUpgradePriceText.text = Util.GoldDisplay(priceL);
			LargeUpgradeBtn.SetEnable(is_can);

			// An unaffordable +10 upgrade hides the button at once and starts no timer.
			if (is_can) {
				LargeUpgradeBtn.Show();
			} else {
				LargeUpgradeBtn.Hide();
			}

			if (is_can) {
				StartCoroutine("HideLargeUpgradeBtn");
			}
		}

		private IEnumerator HideLargeUpgradeBtn() {
			yield return hideLargeUpgradeTime;
			// The GameObject is deactivated directly, which also makes UpdateState's activeSelf
			// check skip the large-button labels.
			LargeUpgradeBtn.gameObject.SetActive(false);
		}
	}
}
