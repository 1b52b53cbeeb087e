namespace SelvaTec.Component.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using SelvaTec.Common;
	using SelvaTec.Lang;
	using SelvaTec.Save;

	/// <summary>
	/// 업적 셀
	/// </summary>
	public class AchievementsItem : AchievementItemBase 
	{
		public AchievementsData.ACHIEVEMENT_TYPE AchievementType;	// 업적 타입
		public ScrollButton AchievenemtCompletBtn;					// 완료버튼
		public Text AchievementCompleteText;						// 완료 텍스트

		/// <summary>
		/// 초기화
		/// </summary>
		protected override void init()
		{
			// The handler is added once in init, which runs from Start, so each item claims only
			// its own AchievementType.
			AchievenemtCompletBtn.OnClickEvent += AchievenemtCompletBtn_OnClickEvent;
			UpdateStateProc();
		}

		/// <summary>
		/// 업적 완료 버튼이 눌림
		/// </summary>
		private void AchievenemtCompletBtn_OnClickEvent()
		{
			// Clearing first and then redrawing lets the gauge, reward and button state show the
			// data after the claim.
			AchievementsData.Instance.ClearAchievement(AchievementType);
			UpdateStateProc();
		}

		/// <summary>
		/// 업적 업데이트(매개변수가 타입이 없거나 객체의 타입과 같을 때 실행)
		/// </summary>
        /// <param name="a">업적 타입</param>
		public void UpdateState(AchievementsData.ACHIEVEMENT_TYPE a)
		{
			// NONE acts as a broadcast so that one call refreshes every achievement cell.
			if (a == AchievementsData.ACHIEVEMENT_TYPE.NONE || a == AchievementType)
			{
				UpdateStateProc();
			}
		}

		/// <summary>
		/// 업적 아이템 갱신
		/// </summary>
		private void UpdateStateProc()
		{
			AchievementCompleteText.text = Language.Instance.UI_202;

			// 데이터
			AchievementsData d = AchievementsData.Instance;

			// 타이틀, 컨텐츠
			string title = d.AchievementTitle(AchievementType);
			string content = d.AchievementContent(AchievementType);
			SetTitle(title, content);

			// 보상 타입, 갯수
			CommonData.PROPERTY_CODE rewardType = d.AchievementRewardType(AchievementType);
			int count = d.AchievementRewardCount(AchievementType);

			// 보상에 따른 사운드
			SoundManager.SOUND sd = SoundManager.SOUND.ITEM;
			// Gold rewards play the coin sound and every other reward plays the item sound.
			if (rewardType == CommonData.PROPERTY_CODE.GOLD)
			{
				sd = SoundManager.SOUND.COIN3;
			}
			AchievenemtCompletBtn.SoundType = sd;

			// 보상에 따른 연출
			AchievenemtCompletBtn.EffectType = rewardType;

			// 보상
			Reward(rewardType, count);

			// 업적 값, 업적 한계 계산
			string gText = null;
			long v = d.AchievementValue(AchievementType);
			long l = d.AchievementLimit(AchievementType, false);

            // Only the gold achievement is formatted with Util.GoldDisplay, because its values can
            // be large; the others show raw numbers.
            if(AchievementType == AchievementsData.ACHIEVEMENT_TYPE.GOLD)
            {
                gText = string.Format("{0} / {1}", Util.GoldDisplay(v), Util.GoldDisplay(l));
            }
			else
			{
                gText = string.Format("{0} / {1}", v, l);
            }
			
			GaugeText.text = gText;

            // 게이지
			DrawGauge(d.ProgressAchievement(AchievementType));

			// 수령가능여부
            AchievenemtCompletBtn.SetEnable(d.ClearCheckAchievement(AchievementType));
		}
	}
}
