/*
 * Runs a timed bonus round. BonusCheck counts calls and, from the fourth call on, has a 20 percent
 * chance each time to start it. Starting computes a gold reward, fills the time gauge and plays
 * the show animation; OnShowComplete then starts the 15-second countdown in Update and raises
 * OnBonusStartEvent. Calling Clear before time runs out marks success, and OnSuccessComplete
 * raises the reward event and hides the view half a second later. A timeout raises
 * OnBonusTimeOverEvent instead.
 */
using System.Collections;

using SelvaTec.Common;
using static SelvaTec.Common.CommonData;
using SelvaTec.Common.Data;
using SelvaTec.Component;
using SelvaTec.Lang;

using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Game.Component
{
	public class BonusStageManager: MonoBehaviour
	{
		public delegate void BonusStageDelegate();
		public event BonusStageDelegate OnBonusStartEvent;
		public event BonusStageDelegate OnBonusTimeOverEvent;

		public delegate void BonusStageRewardDelegate(Vector2 p, PROPERTY_CODE code, long count);
		public event BonusStageRewardDelegate OnBonusRewardEvent;

		private const float BONUS_TIME = 15f;

		private const int BONUS_TERM = 4;
		private const float BONUS_PER = 0.2f;
		private int termCheck;

		private float playTime;

		public RectTransform RewardRect;
		public Text RewardText;
		public RectTransform CoinRect;

		public RectTransform GaugeBack;
		public RectTransform Gauge;
		public Animator Anim;

		public GameObject SuccessView;
		public Text InfoText;
		
		public void BonusCheck()
		{
			// termCheck resets only when a bonus starts, so calls 1–3 never roll, and from call 4
			// on each call rolls 0–1 against 0.2.
			termCheck++;
			if(termCheck >= BONUS_TERM)
			{
				float temp = UnityEngine.Random.Range(0f, 1f);
				if(temp <= BONUS_PER)
				{
					//보너스 스테이지 시작
					termCheck = 0;
					bonusStart();
				}
			}
		}

		private PROPERTY_CODE rewardCode;
		private long rewardCount;

		private float width;
		
		private bool timeCheck;
		private bool isBonus;

		private void bonusStart()
		{
			//게이지
			width = GaugeBack.rect.width - Gauge.offsetMin.x * 2;
			playTime = BONUS_TIME;

			//보상
			setReward();
			DrawTimeGage(1f);

			isBonus = true;

			//화면
			CommonUtil.SetActive(SuccessView, false);
			Show();
			InfoText.text = Language.Instance.UI_142;
			Anim.Play("ShowAni");
			Anim.SetInteger("Success", 0);

			setRewardText();
		}

		private void setRewardText()
		{
			RewardText.text = string.Format("{0}", Util.GoldDisplay(rewardCount));
			// The coin sits left of the centred text, 25 units past its half-width, keeping its
			// own width; text width 100 and coin width 40 give offsets -95 and -55.
			float width = LayoutUtility.GetPreferredWidth(RewardRect);
			float totalOffset = (width / 2) + 25;
            
			float coinWidht = CoinRect.rect.width / 2;

			CoinRect.offsetMin = new Vector2(-totalOffset - coinWidht, CoinRect.offsetMin.y);
			CoinRect.offsetMax = new Vector2(-totalOffset + coinWidht, CoinRect.offsetMax.y);
		}
		
		private void setReward()
		{
			//보상 코드
			rewardCode = PROPERTY_CODE.GOLD;
			// The reward is 80 percent of a boss coin drop, truncated to a whole amount.
			rewardCount = (long)(Util.RewardGold(COIN_DROP_TYPE.BOSS) * 0.8f);
		}


		private void Update()
		{
			if(timeCheck)
			{
				playTime -= Time.deltaTime;
				if(playTime <= 0)
				{
					playTime = 0;
					timeCheck = false;

					isBonus = false;

					Anim.SetInteger("Success", 2);
					//실패(타임아웃)
					if(OnBonusTimeOverEvent != null)
					{
						OnBonusTimeOverEvent();
					}
				}

				// The gauge shrinks with the remaining time; 7.5 of 15 seconds draws half of
				// width.
				DrawTimeGage(playTime / BONUS_TIME);
			}
		}

		private void DrawTimeGage(float p)
		{
			float offset = width * p;

			Gauge.offsetMin = new Vector2(3.5f, 3.5f);
			Gauge.offsetMax = new Vector2(offset, -3.5f);
		}

		public void Clear()
		{
			// Clear has an effect only while isBonus is set, and a timeout clears that flag.
			if(isBonus)
			{
				isBonus = false;
				timeCheck = false;
				CommonUtil.SetActive(SuccessView, true);
				Anim.SetInteger("Success", 1);
			}
		}

		public void Cancel()
		{
			timeCheck = false;
			Hide();
		}

		public void OnShowComplete()
		{
			timeCheck = true;
			if(OnBonusStartEvent != null)
			{
				OnBonusStartEvent();
			}
		}

		public void OnSuccessComplete()
		{
			SoundManager.Instance.Play(SoundManager.SOUND.STAR_EFFECT);

			if(OnBonusRewardEvent != null)
			{
				OnBonusRewardEvent(gameObject.GetComponent<RectTransform>().offsetMin, rewardCode, rewardCount);
			}

			StartCoroutine("HideDelay");
		}

		public void OnFailComplete()
		{
			Hide();
		}

		private WaitForSeconds wait = new WaitForSeconds(0.5f);

		private IEnumerator HideDelay()
		{
			yield return wait;
			Hide();
		}
		
		public void Show()
		{
			CommonUtil.SetActive(gameObject, true);
		}

		public void Hide()
		{
			CommonUtil.SetActive(gameObject, false);
		}
	}

}
