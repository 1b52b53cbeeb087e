/*
 * Plays a time-over overlay. Show turns on the background and title, clears the white cover, plays
 * the sound if effects are enabled, and sets State to NONE, where Update does nothing. From
 * FADE_IN_DELAY, Update runs a chain: wait one second, raise the cover alpha to 1, fire
 * OnFadeInCompleteEvent, wait one second, fire OnFadeOutStartEvent, lower the alpha to 0, fire
 * OnFadeOutCompleteEvent and deactivate. OnTimeOverShowComplete is a separate ending that hides
 * the title and raises either OnTimeOverActCompleteEvent (normal mode) or OnFadeOutStartEvent
 * (other modes) before deactivating.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Game.Component {
	/// <summary>
	/// タイムオーバー制御
	/// </summary>
	public class TimeOverManager : MonoBehaviour {
		/// <summary>
		/// カバー演出状態
		/// </summary>
		private enum COVER_STATE {
			NONE,               // なし
			FADE_IN_DELAY,      // FADE_INのためになしと同じ挙動
			FADE_IN,            // TimeOver演出
			FADE_OUT_DELAY,     // FADE_OUTのためになしと同じ挙動
			FADE_OUT,           // シーン遷移
		};

		/// <summary>
		/// 演出イベント用デリゲート
		/// </summary>
		public delegate void TimeOverManagerDelegate();
		/// <summary>
		/// FADE_IN完了時のイベント
		/// </summary>
		public event TimeOverManagerDelegate OnFadeInCompleteEvent;
		/// <summary>
		/// FADE_OUT完了時のイベント
		/// </summary>
		public event TimeOverManagerDelegate OnFadeOutCompleteEvent;
		/// <summary>
		/// FADE_OUT開始時のイベント
		/// </summary>
		public event TimeOverManagerDelegate OnFadeOutStartEvent;
		/// <summary>
		/// TIMEOVERの演出完了時のイベント
		/// </summary>
		public event TimeOverManagerDelegate OnTimeOverActCompleteEvent;

		public GameObject TimeOverBack;     // 背景
		public GameObject TimeOverText;     // 背景に載せているTimeOverのタイトル

		/// <summary> カバー画像 </summary>
		public Image CoverImage;

		/// <summary> タイムオーバ時のサウンド </summary>
		public AudioSource Sound;

		/// <summary> カバー演出状態 </summary>
		private COVER_STATE State;


		// 表示した後ちょっと待たないと始まらない感じにしている
		private const float FadeInDelayTime = 1.0f;     // 何秒後に始まるのか
		/// <summary>
		/// Both waits are measured against Time.time from the moment their state is entered.
		/// </summary>
		private const float FadeOutDelayTime = 1.0f;    // 何秒後に始まるのか

		// 演出速度
		private const float FadeSpeed = 3.0f;
		// 開始時刻
		private float delayStart;
		// 表示時間
		private float delayTime;

		/// <summary>
		/// タイムオーバ演出表示処理
		/// </summary>
		public void Show() {
			CommonUtil.SetActive(TimeOverBack, true);
			CommonUtil.SetActive(TimeOverText, true);
			// The cover starts white and fully transparent, so the fade-in rises from 0.
			CoverImage.color = new Color(1f, 1f, 1f, 0);
			CommonUtil.SetActive(this.gameObject, true);
			if (SetupData.Instance.EffectPlay) {
				Sound.Play();
			}
			// Resetting to NONE stops any earlier fade chain from continuing after a new Show.
			State = COVER_STATE.NONE;
		}

		/// <summary>
		/// タイムオーバ演出非表示処理
		/// </summary>
		public void Hide() {
			CommonUtil.SetActive(this.gameObject, false);
		}

		/// <summary>
		/// FadeInの遅延
		/// </summary>
		private void FadeInDelay() {
			delayStart = UnityEngine.Time.time;
			delayTime = FadeInDelayTime;
			State = COVER_STATE.FADE_IN_DELAY;
		}

		/// <summary>
		/// FadeOutの遅延
		/// </summary>
		private void FadeOutDelay() {
			delayStart = UnityEngine.Time.time;
			delayTime = FadeOutDelayTime;
			State = COVER_STATE.FADE_OUT_DELAY;
		}

		//update
		private void Update() {
			switch (State) {
				case COVER_STATE.FADE_IN_DELAY:
					FadeInDelayUpdate();
					break;
				case COVER_STATE.FADE_IN:
					FadeInUpdate();
					break;
				case COVER_STATE.FADE_OUT_DELAY:
					FadeOutDelayUpdate();
					break;
				case COVER_STATE.FADE_OUT:
					FadeOutUpdate();
					break;
			}
		}

		/// <summary>
		/// フェードイン時の更新処理
		/// 「ゲームオーバ」などの文字とカバー背景が表示したあとに開始する
		/// </summary>
		private void FadeInDelayUpdate() {
			if ((UnityEngine.Time.time - delayStart) >= delayTime) {
				State = COVER_STATE.FADE_IN;
			}
		}

		/// <summary>
		/// 同じ色で画面を塗る処理
		/// 今の透明度にFadeSpeedの値を加算している
		/// </summary>
		private void FadeInUpdate() {
			float u = CoverImage.color.a;
			u += FadeSpeed * UnityEngine.Time.deltaTime;
			CoverImage.color = new Color(1.0f, 1.0f, 1.0f, u);
			// The last frame can push alpha past 1, so it is set back to exactly 1 before the
			// event fires.
			if (u >= 1.0f) {
				//カバー用テクスチャの非表示
				SetTimeoverView(false);
				CoverImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				if (OnFadeInCompleteEvent != null) {
					OnFadeInCompleteEvent();
				}
				// The switch to the fade-out wait comes after the event, so it overrides any State
				// change a handler makes.
				FadeOutDelay();
			}
		}

		/// <summary>
		/// フェード待ち状態の処理
		/// </summary>
		private void FadeOutDelayUpdate() {
			if ((UnityEngine.Time.time - delayStart) >= delayTime) {
				// State changes before the event fires, so the event is raised only once per
				// chain.
				State = COVER_STATE.FADE_OUT;
				if (OnFadeOutStartEvent != null) {
					OnFadeOutStartEvent();
				}
			}
		}

		/// <summary>
		/// カバーの透明度を下げる処理
		/// </summary>
		private void FadeOutUpdate() {
			float u = CoverImage.color.a;
			u -= FadeSpeed * UnityEngine.Time.deltaTime;
			CoverImage.color = new Color(1.0f, 1.0f, 1.0f, u);
			if (u <= 0.0f) {
				// Alpha is clamped to 0, and deactivating stops further Update calls; State
				// remains FADE_OUT until Show resets it.
				CoverImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				if (OnFadeOutCompleteEvent != null) {
					OnFadeOutCompleteEvent();
				}

				CommonUtil.SetActive(this.gameObject, false);
			}
		}

		/// <summary>
		/// タイムオーバー表示非表示
		/// </summary>
		/// <param name="isShow">表示非表示のフラグ</param>
		private void SetTimeoverView(bool isShow) {
		}

		/// <summary>
		/// TimeOver演出終了処理
		/// リザルト画面に戻る処理
		/// </summary>
		public void OnTimeOverShowComplete() {
			CommonUtil.SetActive(TimeOverBack, false);
			CommonUtil.SetActive(TimeOverText, false);

			// Normal mode hands off to the act-complete listener; every other mode reuses
			// OnFadeOutStartEvent, so its listeners also run here.
			if (CommonState.GameMode == CommonData.GAME_MODE.NORMAL) {
				// クエスト表示
				if (OnTimeOverActCompleteEvent != null) {
					OnTimeOverActCompleteEvent();
				}
				CommonUtil.SetActive(this.gameObject, false);
			} else {
				// リザルト
				if (OnFadeOutStartEvent != null) {
					OnFadeOutStartEvent();
				}
				CommonUtil.SetActive(this.gameObject, false);
			}
		}

	}
}
