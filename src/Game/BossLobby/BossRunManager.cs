/*
 * The boss-rush panel. Init wires the rank and enter buttons, enables Enter only when the player
 * holds enough keys, and shows the best kill count. Clicks are sent on as events to the lobby UI
 * manager, which handles confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Game.BossLobby
{
	public class BossRunManager : MonoBehaviour
	{
		public delegate void BossRunDelegate();

		public Text MaxRecordText;

		public UIButton EnterBtn;

		public Text KeyCountText;

		public UIButton RankBtn;

		public event BossRunDelegate OnBossRushStartEvent;

		public event BossRunDelegate OnRankEvent;

		public void Init()
		{
			this.RankBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.RankBtn_OnClickEvent);
			this.EnterBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.EnterBtn_OnClickEvent);
			// Enabled state is set once here and does not follow later changes to the key balance.
			this.EnterBtn.SetEnable(PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.KEY, CommonState.BossRushKeyCount));
			this.MaxRecordText.text = string.Format("최고 처치 수 {0}", PlayData.Instance.BossRushBestScore);
		}

		private void RankBtn_OnClickEvent()
		{
			if (this.OnRankEvent != null)
			{
				this.OnRankEvent();
			}
		}

		private void EnterBtn_OnClickEvent()
		{
			if (this.OnBossRushStartEvent != null)
			{
				this.OnBossRushStartEvent();
			}
		}
	}
}
