/*
 * Drives the daily time-attack panel. Init wires the buttons and calls LoadTimeAttackInfo, which
 * shows a waiting message and asks the server for the week's schedule. On success, today's entry
 * is copied into CommonState and the current day's tab is selected; on failure, an error message
 * and a reload button appear. LoadDay moves the tab highlight, and SetBoss rebuilds the banner,
 * texts and buttons for that day. Entering shows a progress dialog, waits one second and confirms
 * with the server, and only then raises OnTimeAttackStartEvent; a refused confirm reloads the
 * schedule.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.DayTimeAttack;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;
using SelvaTec.Save;
using SelvaTec.Service;

namespace SelvaTec.Game.BossLobby
{
	public class TimeAttackManager : MonoBehaviour
	{
		public delegate void TimeAttackDelegate();

		public delegate void TimeAttackInfoDelegate(int idx, int week);

		public Sprite[] BannerSprite;

		public GameObject TimeAttackView;

		public GameObject MessageView;

		public Text MessageText;

		public Text DateRangeText;

		public Text BannerText;

		public GameObject FinishIcon;

		public Image BannerImage;

		public UIButton InfoBtn;

		public UIButton RankingBtn;

		public UIButton RewardBtn;

		public UIButton EnterBtn;

		public UIButton ReloadBtn;

		public Text KeyCountText;

		public Sprite[] TabSprite;

		public Image[] DayTabImage;

		public RectTransform[] DayTabRect;

		private DayTimeAttack timeAttack;

		/// <summary>
		/// Idx of the last selected day that had data. If the chosen day has none, SetBoss keeps
		/// the old value, and rank and reward requests send it unchanged.
		/// </summary>
		private int timeAttackIdx;

		/// <summary>
		/// Selected tab index, or -1 before the first LoadDay, so there is no previous tab to turn
		/// off yet.
		/// </summary>
		private int weekDay = -1;

		/// <summary>
		/// Lets the first, automatic tab selection skip the button sound that later taps play.
		/// </summary>
		private bool isFirstTabSelect = true;

		/// <summary>
		/// Cached so every entry attempt reuses one one-second wait object.
		/// </summary>
		private WaitForSeconds waitTime = new WaitForSeconds(1f);

		public event TimeAttackDelegate OnTimeAttackStartEvent;

		public event TimeAttackInfoDelegate OnRankViewEvent;

		public event TimeAttackInfoDelegate OnRewardViewEvent;

		public void Init()
		{
			this.InfoBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.InfoBtn_OnClickEvent);
			this.RankingBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.RankingBtn_OnClickEvent);
			this.RewardBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.RewardBtn_OnClickEvent);
			this.EnterBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.EnterBtn_OnClickEvent);
			this.ReloadBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.ReloadBtn_OnClickEvent);
			this.EnterBtn.SetEnable(PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.KEY, CommonState.BossRushKeyCount));
			this.LoadTimeAttackInfo();
		}

		private void LoadTimeAttackInfo()
		{
			// The reload button stays hidden while a request is pending and reappears only on
			// failure.
			this.ReloadBtn.Hide();
			this.SetMessage("타임어택 정보를 확인하고 있습니다\r\n잠시만 기다려주세요");
			APIManager.Instance.DayTimeAttack(GameServiceManager.Instance.GameID, new APIManager.APIManagerResultDelegate(this.DayTimeAttackComplete));
		}

		private void DayTimeAttackComplete(ResultData r)
		{
			if (r.ResultState == ResultData.RESULT_STATE.SUCCESS)
			{
				this.timeAttack = r.GetData<DayTimeAttack>();
				DataTimeAttackData todayTimeAttack = this.timeAttack.TodayTimeAttack;
				// With no entry for today, CommonState keeps the time-attack values it already
				// held, but the day tabs still load.
				if (todayTimeAttack != null)
				{
					CommonState.SetTimeAttackBoss(todayTimeAttack.boss_type);
					CommonState.SetTimeAttackKeyCount(todayTimeAttack.key_count);
					CommonState.SetTimeAttackBestScore(todayTimeAttack.idx, todayTimeAttack.time_week_day, this.timeAttack.best_score);
					CommonState.SetTimeAttackTime(todayTimeAttack.battle_time);
				}
				// Uses the device weekday from SystemTimer. SetBoss compares the selected day with
				// the server's today to decide whether the day is live.
				this.LoadDay(SystemTimer.Instance.DayOfWeek);
			}
			else
			{
				this.SetMessage("정보확인을 실패하였습니다\r\n인터넷 연결을 확인해주세요");
				this.ReloadBtn.Show();
			}
		}

		public void LoadDay(int d)
		{
			if (this.isFirstTabSelect)
			{
				this.isFirstTabSelect = false;
			}
			else
			{
				SoundManager.Instance.Play(SoundManager.SOUND.BUTTON);
			}
			// Turns off the previous tab before highlighting the new one. Picking the same day
			// turns it off and straight back on.
			if (this.weekDay >= 0)
			{
				this.SetTab(this.weekDay, false);
			}
			this.weekDay = d;
			this.SetTab(this.weekDay, true);
			this.SetBoss();
		}

		private void SetTab(int idx, bool isOn)
		{
			Image image = this.DayTabImage[idx];
			RectTransform rectTransform = this.DayTabRect[idx];
			// A selected tab uses TabSprite[0] and sits 31 units higher: bottom and top offsets of
			// 245 and 391 instead of 214 and 360, keeping the same height of 146.
			if (isOn)
			{
				image.sprite = this.TabSprite[0];
				rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 245f);
				rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 391f);
			}
			else
			{
				image.sprite = this.TabSprite[1];
				rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 214f);
				rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 360f);
			}
		}

		private void ReloadBtn_OnClickEvent()
		{
			this.LoadTimeAttackInfo();
		}

		private void SetBoss()
		{
			// Nothing happens until a schedule has loaded, so a LoadDay before the reply only
			// moves the tab highlight.
			if (this.timeAttack != null)
			{
				// True when the selected tab is the server's today; only this case can show Enter.
				bool flag = this.weekDay == this.timeAttack.today;
				DataTimeAttackData timeAttack = this.timeAttack.GetTimeAttack(this.weekDay);
				// All three action buttons start hidden, and each case below shows only the ones
				// it uses.
				this.EnterBtn.Hide();
				this.RankingBtn.Hide();
				this.RewardBtn.Hide();
				if (timeAttack != null)
				{
					this.timeAttackIdx = timeAttack.idx;
				}
				string str = string.Empty;
				// There are three cases. Today with data is live, with Enter enabled only when
				// keys suffice. A past day with data shows ranking and the finish icon. A day
				// without data shows a preparing message.
				if (flag)
				{
					if (timeAttack != null)
					{
						str = "오늘의 타임어택 보스!";
						this.BannerText.text = string.Format("<color='red'>{0}</color>와 대전합니다", CommonData.BossName(timeAttack.boss_type));
						this.KeyCountText.text = string.Format("{0}", CommonState.TimeAttackKeyCount);
						this.RankingBtn.Show();
						this.EnterBtn.Show();
						this.EnterBtn.SetEnable(PlayData.Instance.CheckProperty(CommonData.PROPERTY_CODE.KEY, CommonState.TimeAttackKeyCount));
					}
					else
					{
						str = "타임어택을 준비 중 입니다";
						this.BannerText.text = "타임어택을 준비 중";
					}
					CommonUtil.SetActive(this.FinishIcon, false);
				}
				else if (timeAttack != null)
				{
					str = "지난 타임어택 보스!";
					this.BannerText.text = string.Format("<color='red'>{0}</color>와 치열한 전투가 끝났습니다", CommonData.BossName(timeAttack.boss_type));
					this.RankingBtn.Show();
					CommonUtil.SetActive(this.FinishIcon, true);
				}
				else
				{
					str = "진행된 타임어택이 없습니다";
					this.BannerText.text = "타임어택을 준비 중";
					CommonUtil.SetActive(this.FinishIcon, false);
				}
				Sprite sprite = null;
				if (timeAttack != null)
				{
					// Boss types without a case leave sprite null, so the banner keeps its
					// previous image.
					switch (timeAttack.boss_type)
					{
					case CommonData.MONSTER.GOBLIN_BOSS:
						sprite = this.BannerSprite[0];
						break;
					case CommonData.MONSTER.DESERT_SNAKE_BOSS:
						sprite = this.BannerSprite[1];
						break;
					case CommonData.MONSTER.FREAK_BEE_BOSS:
						sprite = this.BannerSprite[2];
						break;
					case CommonData.MONSTER.MUMMY_BOSS:
						sprite = this.BannerSprite[3];
						break;
					case CommonData.MONSTER.DRAGON_BOSS:
						sprite = this.BannerSprite[4];
						break;
					}
				}
				if (sprite != null)
				{
					this.BannerImage.sprite = sprite;
					// Resizes the image to this sprite's own pixel size.
					this.BannerImage.SetNativeSize();
				}
				this.DateRangeText.text = str;
				// The panel replaces the message view only after all its texts are filled.
				this.SetInfoView();
			}
		}

		private void SetMessage(string msg)
		{
			CommonUtil.SetActive(this.TimeAttackView, false);
			CommonUtil.SetActive(this.MessageView, true);
			this.MessageText.text = msg;
		}

		private void SetInfoView()
		{
			CommonUtil.SetActive(this.TimeAttackView, true);
			CommonUtil.SetActive(this.MessageView, false);
		}

		private void EnterBtn_OnClickEvent()
		{
			// The progress dialog stays up through the wait and the server call; PlayConfirm
			// closes it whatever the result.
			SystemMessageManager.Instance.Progress("잠시만 기다려 주세요..", false);
			// The coroutine is started by method name, so renaming CheckDelay means changing this
			// string too.
			base.StartCoroutine("CheckDelay");
		}

		private IEnumerator CheckDelay()
		{
			yield return this.waitTime;
			// Confirms with the weekday held in CommonState, not with the selected tab.
			APIManager.Instance.DayTimeAttackConfirm(CommonState.TimeAttackWeekDay, new APIManager.APIManagerResultDelegate(this.PlayConfirm));
			yield break;
		}

		private void PlayConfirm(ResultData rd)
		{
			SystemMessageManager.Instance.Close();
			if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS)
			{
				if (this.OnTimeAttackStartEvent != null)
				{
					this.OnTimeAttackStartEvent();
				}
			}
			else
			{
				// A refused confirm is handled as a finished event; once the message is dismissed,
				// EndEventConfirm reloads the schedule.
				SystemMessageManager.Instance.Show("종료된 타임어택입니다.\r\n전투의 전당을 새로고침합니다", new SystemMessageManager.SystemMessageManagerDelegate(this.EndEventConfirm), null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
			}
		}

		private void EndEventConfirm(bool isConfirm)
		{
			// Reloads no matter how the message was closed.
			this.LoadTimeAttackInfo();
		}

		private void RewardBtn_OnClickEvent()
		{
			if (this.OnRewardViewEvent != null)
			{
				// Sends the last loaded idx together with the selected weekday.
				this.OnRewardViewEvent(this.timeAttackIdx, this.weekDay);
			}
		}

		private void RankingBtn_OnClickEvent()
		{
			if (this.OnRankViewEvent != null)
			{
				this.OnRankViewEvent(this.timeAttackIdx, this.weekDay);
			}
		}

		private void InfoBtn_OnClickEvent()
		{
		}
	}
}
