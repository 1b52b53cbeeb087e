/*
 * Runs the boss lobby screen. Init wires the time-attack and boss-rush panels and the lobby
 * buttons, fills in the key count, travel points and level badge, and sends panel events on to
 * rank, reward and info popups. Starting either challenge takes two steps. The start handler
 * checks that the player has enough keys and opens a confirm dialog, and only the confirm callback
 * spends the keys, refreshes the label and raises the event to the director. Returning to the
 * field raises OnNormalGameEvent after its own confirmation, and BackKeyEvent closes the topmost
 * open view or asks to quit.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Game.BossLobby
{
	public class BossLobbyUIManager : MonoBehaviour
	{
		public delegate void BossLobbyDelegate();

		public Text KeyCountText;

		public TimeAttackManager TManager;

		public BossRunManager BManager;

		public TimeAttackRankManager RankManager;

		public TimeAttackRewardManager RewardManager;

		public UIButton GoFieldBtn;

		public TravelRankManager TRManager;

		public Text TravelPoint;

		public TimeAttackInfoManager TIManager;

		public BossRunInfoManager BIManager;

		public UIButton TimeAttackInfoBtn;

		public UIButton BossRushInfoBtn;

		public Sprite[] LevelSprite;

		public Image LevelImage;

		public Text LevelText;

		public UIButton SetupBtn;

		public SetupViewManager SVManager;

		public event BossLobbyDelegate OnNormalGameEvent;

		public event BossLobbyDelegate OnTimeAttackGameEvent;

		public event BossLobbyDelegate OnBossRushGameEvent;

		public void Init()
		{
			// Each panel's handlers are attached before its Init call, so the panel is fully wired
			// when it sets itself up.
			this.TManager.OnTimeAttackStartEvent += new TimeAttackManager.TimeAttackDelegate(this.TManager_OnTimeAttackStartEvent);
			this.TManager.OnRankViewEvent += new TimeAttackManager.TimeAttackInfoDelegate(this.TManager_OnRankViewEvent);
			this.TManager.OnRewardViewEvent += new TimeAttackManager.TimeAttackInfoDelegate(this.TManager_OnRewardViewEvent);
			this.TManager.Init();
			this.BManager.OnBossRushStartEvent += new BossRunManager.BossRunDelegate(this.BManager_OnBossRushStartEvent);
			this.BManager.OnRankEvent += new BossRunManager.BossRunDelegate(this.BManager_OnRankEvent);
			this.BManager.Init();
			this.GoFieldBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.GoFieldBtn_OnClickEvent);
			this.updateKeyCount();
			this.TravelPoint.text = string.Format("{0}", StageData.Instance.TravelPoint);
			this.TimeAttackInfoBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.TimeAttackInfoBtn_OnClickEvent);
			this.BossRushInfoBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.BossRushInfoBtn_OnClickEvent);
			this.SetupBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.SetupBtn_OnClickEvent);
			this.setLevelView();
		}

		private void SetupBtn_OnClickEvent()
		{
			this.SVManager.Show();
		}

		private void setLevelView()
		{
			// StageLevel is expected to start at 1, because level 1 maps to index 0.
			int stageLevel = StageData.Instance.StageLevel;
			Sprite sprite = null;
			// Levels 1 to 3 pick LevelSprite[level - 1], so level 2 shows sprite 1; level 4 and
			// above all share the last sprite in the array.
			if (stageLevel < 4)
			{
				sprite = this.LevelSprite[stageLevel - 1];
			}
			else
			{
				sprite = this.LevelSprite[this.LevelSprite.Length - 1];
			}
			// An empty array slot leaves both the image and the title text unchanged.
			if (sprite != null)
			{
				this.LevelImage.sprite = sprite;
				this.LevelText.text = StageData.Instance.GetLevelTitle(-1);
			}
		}

		private void BossRushInfoBtn_OnClickEvent()
		{
			this.BIManager.Show();
		}

		private void TimeAttackInfoBtn_OnClickEvent()
		{
			this.TIManager.Show();
		}

		private void BManager_OnRankEvent()
		{
			// Boss-rush rankings reuse the time-attack rank view with the BOSS_RUSH type, passing
			// 0 for index and week.
			this.RankManager.Show(TimeAttackRankManager.RANK_TYPE.BOSS_RUSH, 0, 0);
		}

		private void TManager_OnRankViewEvent(int idx, int week)
		{
			this.RankManager.Show(TimeAttackRankManager.RANK_TYPE.TIME_ATTACK, idx, week);
		}

		private void TManager_OnRewardViewEvent(int idx, int week)
		{
			this.RewardManager.Show(idx, week);
		}

		private void updateKeyCount()
		{
			// The count is read from PlayData on every call, so calling this after keys are spent
			// keeps the label current.
			this.KeyCountText.text = string.Format("{0}", PlayData.Instance.KEY);
		}

		private void BManager_OnBossRushStartEvent()
		{
			// Only the balance is checked here. Keys are deducted in BossRushConfirm after the
			// player accepts, so cancelling costs nothing.
			if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.KEY, CommonState.BossRushKeyCount))
			{
				SystemMessageManager.Instance.Confirm("도전", string.Format("보스러쉬에 도전 하시겠습니까?\r\n열쇠 {0}개 소모", CommonState.BossRushKeyCount), new SystemMessageManager.SystemMessageManagerDelegate(this.BossRushConfirm), "도전", "취소", true, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
			else
			{
				SystemMessageManager.Instance.Show("열쇠가 부족합니다", null, null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
		}

		private void BossRushConfirm(bool isConfirm)
		{
			if (isConfirm)
			{
				// Keys are removed and the label refreshed before the event goes to the director,
				// whose handler then switches scenes.
				PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.KEY, CommonState.BossRushKeyCount, string.Empty);
				this.updateKeyCount();
				if (this.OnBossRushGameEvent != null)
				{
					this.OnBossRushGameEvent();
				}
			}
		}

		private void TManager_OnTimeAttackStartEvent()
		{
			// Same flow as boss rush, but the cost is CommonState.TimeAttackKeyCount, which
			// TimeAttackManager copies from the server's entry for today.
			if (PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.KEY, CommonState.TimeAttackKeyCount))
			{
				SystemMessageManager.Instance.Confirm("도전", string.Format("타임어택에 도전 하시겠습니까?\r\n열쇠 {0}개 소모", CommonState.TimeAttackKeyCount), new SystemMessageManager.SystemMessageManagerDelegate(this.TimeAttackConfirm), "도전", "취소", true, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
			else
			{
				SystemMessageManager.Instance.Show("열쇠가 부족합니다", null, null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
		}

		private void TimeAttackConfirm(bool isConfirm)
		{
			if (isConfirm)
			{
				// Spending happens only on acceptance; a cancel leaves the key balance untouched.
				PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.KEY, CommonState.TimeAttackKeyCount, string.Empty);
				this.updateKeyCount();
				if (this.OnTimeAttackGameEvent != null)
				{
					this.OnTimeAttackGameEvent();
				}
			}
		}

		private void GoFieldBtn_OnClickEvent()
		{
			SystemMessageManager.Instance.Confirm("모험으로 돌아가시겠습니까?", new SystemMessageManager.SystemMessageManagerDelegate(this.GoFieldConfirm), "이동", "취소", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
		}

		private void GoFieldConfirm(bool isConfirm)
		{
			// Unlike the challenge modes, returning to the field costs no keys.
			if (isConfirm && this.OnNormalGameEvent != null)
			{
				this.OnNormalGameEvent();
			}
		}

		/// <summary>
		/// This is public and not subscribed in Init; it only opens the travel ranking view.
		/// </summary>
		public void OnTravelRankView()
		{
			this.TRManager.Show();
		}

		public void BackKeyEvent()
		{
			// Each back press closes at most one view, in priority order. The system dialog goes
			// first, then the info panels, then the coupon view before the setup view, then the
			// ranking and reward views. With nothing open, it asks to quit.
			if (SystemMessageManager.Instance.IsActive)
			{
				SystemMessageManager.Instance.BackkeyClose();
			}
			else if (this.TIManager.IsActive)
			{
				this.TIManager.Hide();
			}
			else if (this.BIManager.IsActive)
			{
				this.BIManager.Hide();
			}
			else if (this.SVManager.CouponIsActive)
			{
				this.SVManager.HideCouponView();
			}
			else if (this.SVManager.IsActive)
			{
				this.SVManager.Hide();
			}
			else if (this.TRManager.IsActive)
			{
				this.TRManager.Hide();
			}
			else if (this.RankManager.IsActive)
			{
				this.RankManager.Hide();
			}
			else if (this.RewardManager.gameObject.activeSelf)
			{
				this.RewardManager.Hide();
			}
			else
			{
				SystemMessageManager.Instance.Confirm("Hero C 를 종료하시겠습니까?", new SystemMessageManager.SystemMessageManagerDelegate(this.ExitConfirm), "종료", "계속하기", false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
		}

		private void ExitConfirm(bool isConfirm)
		{
			if (isConfirm)
			{
				// Application.Quit has no effect in the Unity editor; in a built player it closes
				// the app.
				Application.Quit();
			}
		}
	}
}
