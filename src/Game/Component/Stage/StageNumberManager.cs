/*
 * Drives the stage header: for each game mode it sets the banner, the titles and the strip of
 * phase markers, and it animates the travel point counter. The StageNumberView slots in NumberList
 * form a ring, of which indices 0 to 3 are used. ViewIndex marks the active slot, and Next and
 * Prev reassign the slots around it while stepping StageData's phase. Travel point additions
 * arrive through StageData's event and are counted up a little each frame in Update. Language
 * changes rewrite the visible texts.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Save;
using SelvaTec.Component;

namespace SelvaTec.Game.Component.Stage
{
	public class StageNumberManager : MonoBehaviour
	{
		public Text StageTitleText;
		public Text ModeTitleText;
		public Text TravelPointText;
		public Image LevelViewImage;
		public Text LevelViewTitle;

		public StageNumberView[] NumberList;
		public UIButton FPSBtn;
		public FPSUtil FUtil;
		public GameObject StageNumView;

		public Sprite[] HeadBanner;
		public Image BannerImage;

		public UIButton GiveupBtn;
		public Text GiveupText;


		[Header("모험순위버튼")]
		public Text TravelRankBtnTitle;

		/// <summary>
		/// Slot in NumberList that shows the current phase; GetIndex wraps its neighbours around
		/// it.
		/// </summary>
		private int ViewIndex;
		private int testIndex;

		/// <summary>
		/// Value the counter animation currently shows, and the value it counts toward.
		/// </summary>
		private long currentPoint = 0L;
		private long targetPoint = 0L;
		private bool isAddAct = false;

		void Start()
		{
			// The handler is also called once right away, so the texts are set before any language
			// change.
			CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
			LanguageChangeEvent();

			FPSBtn.OnClickEvent += FPSBtn_OnClickEvent;
			GiveupBtn.OnClickEvent += GiveupBtn_OnClickEvent;

			StageData.Instance.OnTravelAddEvent += Instance_OnTravelAddEvent;

			Init();
		}

		private void LanguageChangeEvent()
		{
			TravelRankBtnTitle.text = Language.Instance.UI_0;
			TravelPointText.text = string.Format("{0}\r\n{1}", Language.Instance.UI_0, StageData.Instance.TravelPoint);

			// ROOST refreshes the mode title and NORMAL refreshes the level title; other modes
			// keep the titles set in setMode.
			switch (CommonState.GameMode)
			{
				case CommonData.GAME_MODE.ROOST:
					ModeTitleText.text = Language.Instance.Stage(CommonData.STAGE_TYPE.ROOST);
					break;
				case CommonData.GAME_MODE.NORMAL:
					LevelViewTitle.text = StageData.Instance.GetLevelTitle(-1);
					break;
			}

			string t = Language.Instance.Stage(CommonData.STAGE_TYPE.ROOST);
			if(CommonState.GameMode != CommonData.GAME_MODE.ROOST)
			{
				t = StageData.Instance.GetStageTitle(false);
			}
			SetStageTitle(t);
		}

		private void GiveupBtn_OnClickEvent()
		{
			// Raised only when something has subscribed; the button is shown only in the modes
			// handled by setMode.
			if(OnGiveUpEvent != null)
			{
				OnGiveUpEvent();
			}
		}

		public void Init()
		{
			switch (CommonState.GameMode)
			{
				case CommonData.GAME_MODE.ROOST:
					setRoost();
					break;
				case CommonData.GAME_MODE.NORMAL:
					setNoraml();
					break;
				default:
					setMode();
					break;
			}

			long point = StageData.Instance.TravelPoint;
			UpdateTravelPoint(point);
		}

		private void setRoost()
		{
			GiveupBtn.Hide();

			BannerImage.sprite = HeadBanner[0];
			BannerImage.SetNativeSize();
			
			CommonUtil.SetActive(StageTitleText, false);
			CommonUtil.SetActive(StageNumView, false);
			CommonUtil.SetActive(LevelViewImage, false);
			CommonUtil.SetActive(ModeTitleText, true);
			ModeTitleText.text = Language.Instance.Stage(CommonData.STAGE_TYPE.ROOST);
		}

		private void setNoraml()
		{
			GiveupBtn.Hide();

			CommonUtil.SetActive(ModeTitleText, false);
			CommonUtil.SetActive(StageTitleText, true);
			CommonUtil.SetActive(LevelViewImage, true);

			int level = StageData.Instance.StageLevel;
			int stage = CommonState.StageIndex;
			int phase = StageData.Instance.StagePhase;
         

            Sprite sp = HeroResourceManager.Instance.LevelBanner(level);
            if (sp != null)
            {
                LevelViewImage.sprite = sp;
            }

			

			LevelViewTitle.text = StageData.Instance.GetLevelTitle(-1);

			// Phase 1 has no previous marker, so slot 0 is active with the next phase to its right
			// and the rest hidden. Later phases put the previous phase in slot 0 and the current
			// one in slot 1.
			if (phase == 1)
			{
				ViewIndex = 0;
				NumberList[0].Init(stage, phase, StageNumberView.MOVE_ACT.ACTIVE);
				NumberList[1].Init(stage, ++phase, StageNumberView.MOVE_ACT.NEXT);
				NumberList[2].Init(stage, ++phase, StageNumberView.MOVE_ACT.HIDE);
				NumberList[3].Init(stage, ++phase, StageNumberView.MOVE_ACT.HIDE);
			}
			else
			{
				int tmp = phase;
				int max = GameData.Instance.Phase.max_phase;

				ViewIndex = 1;

				NumberList[0].Init(stage, phase - 1, StageNumberView.MOVE_ACT.PREV);
				NumberList[1].Init(stage, phase, StageNumberView.MOVE_ACT.ACTIVE);

				// At the last phase there is no next marker, so the following slot stays hidden.
				if(tmp >= max)
				{
					NumberList[2].Init(stage, ++phase, StageNumberView.MOVE_ACT.HIDE);
				}
				else
				{
					NumberList[2].Init(stage, ++phase, StageNumberView.MOVE_ACT.NEXT);
				}
				
				NumberList[3].Init(stage, ++phase, StageNumberView.MOVE_ACT.HIDE);
			}

			BannerImage.sprite = HeadBanner[0];
			BannerImage.SetNativeSize();

			CommonUtil.SetActive(StageNumView, true);
            CommonUtil.SetActive(LevelViewImage.gameObject, true);
        }

		private void setMode()
		{
			GiveupBtn.Show();

			BannerImage.sprite = HeadBanner[1];
			BannerImage.SetNativeSize();

			CommonUtil.SetActive(StageTitleText, false);
			CommonUtil.SetActive(StageNumView, false);
            CommonUtil.SetActive(LevelViewImage.gameObject, false);
            CommonUtil.SetActive(ModeTitleText.gameObject, true);

			if (CommonState.GameMode == CommonData.GAME_MODE.TIME_ATTACK)
			{
				ModeTitleText.text = "타임어택";
			}
			else if (CommonState.GameMode == CommonData.GAME_MODE.BOSS_RUSH)
			{
				ModeTitleText.text = "보스러쉬";
			}
		}

		private void FPSBtn_OnClickEvent()
		{
			// Toggles the FPS display component on and off.
			if (FUtil.enabled)
			{
				FUtil.enabled = false;
			}
			else
			{
				FUtil.enabled = true;
			}
		}

		public void SetStageTitle(string t)
		{
			StageTitleText.text = t;

         

            // English titles get a smaller font, 26 against 32 for every other language.
            switch (PlayData.Instance.Lang)
			{
				case CommonData.LANGUAGE.ENGLISH:
					StageTitleText.fontSize = 26;
					break;
				
				default:
					StageTitleText.fontSize = 32;
					break;
			}

		}


		/// <summary>
		/// Advances StageData's phase first, so phase below is already the new one. Example with
		/// four slots, ViewIndex 1 and phase going from 2 to 3: slot 0 hides with phase 1, slot 1
		/// moves to PREV with 2, and slot 2 becomes ACTIVE with 3. Slot 3 appears as NEXT_SHOW with
		/// 4, or hides if 3 reaches max_phase, and ViewIndex becomes 2.
		/// </summary>
		public void Next()
		{
			StageData.Instance.NextPhase();
			int stage = CommonState.StageIndex;
			int phase = StageData.Instance.StagePhase;
			int max = GameData.Instance.Phase.max_phase;

			NumberList[GetIndex(ViewIndex - 1)].SetActPosition(stage, phase - 2, StageNumberView.MOVE_ACT.HIDE);

			NumberList[ViewIndex].SetActPosition(stage, phase - 1, StageNumberView.MOVE_ACT.PREV);
			NumberList[GetIndex(ViewIndex + 1)].SetActPosition(stage, phase, StageNumberView.MOVE_ACT.ACTIVE);

			if (phase >= max)
			{
				NumberList[GetIndex(ViewIndex + 2)].SetActPosition(stage, phase + 1, StageNumberView.MOVE_ACT.HIDE);
			}
			else
			{
				NumberList[GetIndex(ViewIndex + 2)].SetActPosition(stage, phase + 1, StageNumberView.MOVE_ACT.NEXT_SHOW);
			}


			ViewIndex = GetIndex(ViewIndex + 1);

		}

		/// <summary>
		/// Reads the phase before stepping back, and does nothing on phase 1. Example with
		/// ViewIndex 2 and phase 3: slot 0 reappears with phase 1 as PREV_SHOW (because 3 &gt; 2),
		/// slot 1 becomes ACTIVE with 2, slot 2 moves to NEXT with 3, and slot 3 hides with 4.
		/// ViewIndex then becomes 1 and StageData steps back.
		/// </summary>
		public void Prev()
		{
			int stage = CommonState.StageIndex;
			int phase = StageData.Instance.StagePhase;

			if (phase > 1)
			{
				NumberList[GetIndex(ViewIndex - 2)].SetActPosition(stage, phase - 2, phase > 2 ? StageNumberView.MOVE_ACT.PREV_SHOW : StageNumberView.MOVE_ACT.HIDE);
				NumberList[GetIndex(ViewIndex - 1)].SetActPosition(stage, phase - 1, StageNumberView.MOVE_ACT.ACTIVE);
				NumberList[ViewIndex].SetActPosition(stage, phase, StageNumberView.MOVE_ACT.NEXT);
				NumberList[GetIndex(ViewIndex + 1)].SetActPosition(stage, phase + 1, StageNumberView.MOVE_ACT.HIDE);
				ViewIndex = GetIndex(ViewIndex - 1);
				StageData.Instance.PrePhase();
			}
		}

		/// <summary>
		/// Wraps an index by one array length, which covers the offsets of -2 to +2 used around
		/// ViewIndex: with four slots, -1 gives 3, -2 gives 2 and 5 gives 1.
		/// </summary>
		private int GetIndex(int i)
		{
			int tmp = i;

			if (tmp < 0)
			{
				tmp = tmp + NumberList.Length;
				tmp = Mathf.Abs(tmp);
			}
			else if (tmp >= NumberList.Length)
			{
				tmp = tmp - NumberList.Length;
			}

			return tmp;
		}


		public delegate void StageNumberDelegate();
		public event StageNumberDelegate OnGiveUpEvent;

		private void Instance_OnTravelAddEvent(long currenctPoint, long addedPoint)
		{
			// If a count-up is already running, the displayed value is kept and only the target
			// moves, so the counter does not jump back.
			if(isAddAct == false)
			{
				currentPoint = currenctPoint;
			}

			targetPoint = addedPoint;
			isAddAct = true;
		}

		void Update()
		{
			UpdateTravelPoint();
		}

		private void UpdateTravelPoint()
		{
			if(isAddAct)
			{
				// The step size shrinks as the gap closes. From 1000 toward 1620 it adds 50 per
				// frame until the gap is 500 or less, then 20, 10, 5 and finally 1, so it lands
				// exactly on the target.
				long term = targetPoint - currentPoint;
				if (term > 500L)
				{
					currentPoint += 50L;
				}
				else if (term > 300L)
				{
					currentPoint += 20L;
				}
				else if (term > 100L)
				{
					currentPoint += 10L;
				}
				else if (term > 50L)
				{
					currentPoint += 5L; ;
				}
				else
				{
					currentPoint++;
				}

				UpdateTravelPoint(currentPoint);
				if(currentPoint == targetPoint)
				{
					isAddAct = false;
				}
			}
		}

		private void UpdateTravelPoint(long point)
		{
			TravelPointText.text = string.Format("{0}\r\n{1}", Language.Instance.UI_0, point);
		}
	}
}
