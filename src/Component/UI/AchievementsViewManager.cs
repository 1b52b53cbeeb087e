namespace SelvaTec.Component.UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using SelvaTec.Lang;
    using SelvaTec.Save;
    using SelvaTec.Common;

	/// <summary>
	/// 일일퀘스트, 업적
	/// </summary>
	public class AchievementsViewManager : UIBaseView
	{
        // 뷰 타입
        private enum VIEW_TYPE
        {
            QUEST,
            ACHIEVEMENT
        }
        private VIEW_TYPE viewType;                     // 현재 보여지는 화면 타입

        public GameObject QuestsView;					// 퀘스트 보드
		public GameObject AchievementsView;				// 업적 보드
		public Image QuestTabImage;						// 퀘스트 탭
		public Image AchievementTabImage;               // 업적 탭
        public GameObject AchievementNewView;			// 탭 눌렀을때, 미수령 업적 알려주는 오브젝트

        [Header("탭이미지, 0 : 미선택, 1 : 선택")]
		public Sprite[] TabSprite;

        [Header("퀘스트")]
        // 퀘스트 화면 컴포넌트
        public Text QuestTimeText;						// 퀘스트 시간 안내
		public Text QuestInfoText;						// 완료 퀘스트/전체 퀘스트
        /// <summary>
        /// Full width of the overall quest gauge; progress 2/3 gives a right offset of about 359.3.
        /// </summary>
        private float QuestAllWidth = 539f;				// 퀘스트 게이지바 전체길이
		public RectTransform GaugeRect;					// 퀘스트 진행률 게이지바
		public Text AllQuestRewardText;					// 3개 완료시 받는 보상
		public Text QuestStateText;						// 전체 퀘스트를 완료했는지 체크 예) 진행중, 완료
		public Image QuestStateBack;					// 상태에 따른 백이미지
        public QuestItem[] QuestItems;					// 일일 퀘스트

        [Header("업적")]
        // 업적 화면 컴포넌트
        public AchievementsItem[] AchievementItems;		// 업적

        // 상단바 컴포넌트(퀘스트화면, 업적화면 공용)
        public UIButton CloseBtn;                       // 창 끄기 버튼
        public RectTransform TitleBackRect;				// 타이틀 백패널
		public RectTransform TitleTextRect;				// 타이틀 텍스트

        [Header("언어")]
        // 언어관련
        public Text TitleText;							// 타이틀
		public Text QuestTabText;						// 퀘스트 탭
		public Text AchievementTabText;					// 업적 탭
		public Text AchievementInfoText;				// '업적이란~' 내용
		public Text CloseBtnText;						// 닫기 버튼

		void Start () 
		{
			if (QuestAllWidth == 0f)
			{
				QuestAllWidth = 539f;
			}
            // These handlers are registered in Start and are not removed anywhere in this class.
            QuestData.Instance.AddStateUpdateEvent(questUpdate);
			AchievementsData.Instance.AddStateUpdateEvent(achievementUpdate);
			AchievementsData.Instance.AddAchievementCompleteEvent(achievementComplete);
			CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;

			// viewType starts as QUEST, the enum default, so this call does nothing on the first
			// Start; the quest board is drawn by ShowAction instead.
			OnQuestTab();
		}

		/// <summary>
		/// 퀘스트 상태에 변경이 있을 때
		/// </summary>
		/// <param name="q"></param>
		private void questUpdate(QuestData.QUEST_TYPE q)
		{
			// Updates that arrive while the board is hidden are skipped; ShowAction redraws
			// everything the next time it opens.
			if (gameObject.activeSelf)
			{
				UpdateQuest(q);
			}
		}

		/// <summary>
		/// 업적 상태에 변경이 있을 때
		/// </summary>
		/// <param name="a"></param>
		private void achievementUpdate(AchievementsData.ACHIEVEMENT_TYPE a)
		{
			if (gameObject.activeSelf)
			{
				UpdateAchievement(a);
			}
		}

		/// <summary>
		/// 업적 완료 되었을 때
		/// </summary>
		private void achievementComplete()
		{
			// The "new" marker is raised only while the quest tab is showing; opening the
			// achievement tab clears it.
			if (viewType == VIEW_TYPE.QUEST)
			{
				// 퀘스트에 들렀을 때 업적 완료가 있을 경우
				CommonUtil.SetActive(AchievementNewView, true);
			}
		}

		/// <summary>
		/// 닫기버튼을 눌렀을 때
		/// </summary>
		private void CloseBtn_OnClickEvent()
		{
			Hide();
		}

		/// <summary>
		/// 퀘스트 탭
		/// </summary>
		public void OnQuestTab()
		{
			// The guard makes a repeated tap on the tab that is already open do nothing.
			if (viewType == VIEW_TYPE.ACHIEVEMENT)
			{
				viewType = VIEW_TYPE.QUEST;
				CommonUtil.SetActive(QuestsView, true);
				CommonUtil.SetActive(AchievementsView, false);
				QuestTabImage.sprite = TabSprite[1];
				AchievementTabImage.sprite = TabSprite[0];
				UpdateQuest();
			}
		}

		/// <summary>
		/// 업적 탭
		/// </summary>
		public void OnAchievementTab()
		{
			if (viewType == VIEW_TYPE.QUEST)
			{
                viewType = VIEW_TYPE.ACHIEVEMENT;
				CommonUtil.SetActive(QuestsView, false);
				CommonUtil.SetActive(AchievementsView, true);
				QuestTabImage.sprite = TabSprite[0];
				AchievementTabImage.sprite = TabSprite[1];
				CommonUtil.SetActive(AchievementNewView, false);
				UpdateAchievement();
			}
		}

		void Update () 
		{
			// The time text is refreshed every frame while the quest tab is open, and the board is
			// redrawn when the daily check reports a change.
			if (viewType == VIEW_TYPE.QUEST)
			{
				System.TimeSpan ts = SystemTimer.Instance.GetTimeSpan(QuestData.Instance.EndTime);
				QuestTimeText.text = string.Format("{0}{1:00}:{2:00}:{3:00}"
					, Language.Instance.UI_198	// 퀘스트 종료까지 남은 시간 : 
					, (int)ts.TotalHours, ts.Minutes, ts.Seconds);

				if (QuestData.Instance.DayTimeCheck())
				{
					UpdateQuest();
				}
			}
		}

		/// <summary>
		/// 퀘스트 업데이트(최초 진입은 데이터 설정을 위해 타입 없이 실행)
		/// </summary>
		/// <param name="q">퀘스트 타입</param>
		private void UpdateQuest(QuestData.QUEST_TYPE q = QuestData.QUEST_TYPE.NONE)
		{
			int count = QuestData.Instance.QuestCount;
			int c = QuestData.Instance.CompleteCount;
			// Format order: {2} is the label, then completed/total, for example "label (2/3)".
			QuestInfoText.text = string.Format("{2} ({0}/{1})", c, count, Language.Instance.UI_197);

            // 폰트 사이즈 변경
            if (PlayData.Instance.Lang == CommonData.LANGUAGE.JAPAN)
            {
                QuestInfoText.fontSize = 42;
            }
            else
            {
                QuestInfoText.fontSize = 50;
            }

			float progress = 0f;
			// This also covers count 0, so the division below never runs with a zero total.
			if (c == count)
			{
				// 전부다 완료했을 경우
				progress = 1f;
				QuestStateText.text = string.Format("<size='40'><color='#07f7fc'>{0}</color></size>", Language.Instance.UI_201);
			}
			else
			{
				// 아직 완료하지 못했을 경우
				progress = c / (float)count;
				QuestStateText.text = Language.Instance.UI_200;
			}

			// 게이지
			float tW = (progress * QuestAllWidth);;
			GaugeRect.offsetMax = new Vector2(tW, GaugeRect.offsetMax.y);
			
			// 각 퀘스트
			for (int i = 0, max = QuestItems.Length; i < max; i++)
			{
				QuestItem qi = QuestItems[i];
				qi.UpdateState(q);
			}
        }

		/// <summary>
		/// 업적 업데이트(최초 진입은 데이터 설정을 위해 타입 없이 실행)
		/// </summary>
		/// <param name="a">업적 타입</param>
		private void UpdateAchievement(AchievementsData.ACHIEVEMENT_TYPE a = AchievementsData.ACHIEVEMENT_TYPE.NONE)
		{
			for (int i = 0, max = AchievementItems.Length; i < max; i++)
			{
				AchievementsItem ai = AchievementItems[i];
				ai.UpdateState(a);
			}
		}

		/// <summary>
		/// 언어 셋팅
		/// </summary>
        private void SetLanguage()
		{
            CloseBtnText.text = Language.Instance.UI_90;

            QuestTabText.text = Language.Instance.UI_196;
			AchievementTabText.text = Language.Instance.UI_122;

            if (PlayData.Instance.Lang == CommonData.LANGUAGE.ENGLISH)
            {
                AchievementTabText.fontSize = 38;
            }
            else
            {
                AchievementTabText.fontSize = 42;
            }

			AchievementInfoText.text = Language.Instance.UI_199;
			TitleText.text = Language.Instance.UI_122;
			float oW = 180f;

            if (PlayData.Instance.Lang == CommonData.LANGUAGE.ENGLISH)
            {
                oW = 150;
            }

			// The title backing is sized to the preferred text width plus a margin, and English
			// uses the smaller margin.
			float tW = LayoutUtility.GetPreferredWidth(TitleTextRect) + oW;
			TitleBackRect.offsetMin = new Vector2(TitleBackRect.offsetMin.x, TitleBackRect.offsetMin.y);
			TitleBackRect.offsetMax = new Vector2(TitleBackRect.offsetMin.x + tW, TitleBackRect.offsetMax.y);
		}

		/// <summary>
		/// 보여지기 시작
		/// </summary>
		protected override void ShowAction()
		{
			switch(viewType)
			{
				case VIEW_TYPE.QUEST:
					// The ALL entry holds the bonus for finishing every quest; its count goes to
					// the bonus text instead of a slot.
					List<SelvaTec.Save.QuestItem> list = QuestData.Instance.Quests;
					if (list != null)
					{
						int qc = 0;
						for (int i = 0, max = list.Count; i < max; i++)
						{
							SelvaTec.Save.QuestItem q = list[i];
							if (q.QuestType == QuestData.QUEST_TYPE.ALL)
							{
								AllQuestRewardText.text = string.Format("{0}", q.PropertyCount);
							}
							else
							{
								// Quests beyond the number of QuestItems slots are dropped, and
								// slots that are left unused get hidden below.
								if (qc < QuestItems.Length)
								{
									QuestItem qi = QuestItems[qc];
									qi.Show();
									// The type is assigned after Show, and UpdateQuest below then
									// draws each slot with its new type.
									qi.QuestType = q.QuestType;
									qc++;
								}
							}
						}
						for (int i = qc, max = QuestItems.Length; i < max; i++)
						{
							QuestItem qi = QuestItems[i];
							qi.Hide();
						}
					}
					UpdateQuest();
					// The marker is set here but never cleared here; it is cleared only when the
					// achievement tab is opened.
					if(AchievementsData.Instance.ClearCheckAchievement())
					{
						CommonUtil.SetActive(AchievementNewView, true);
					}
					break;
				case VIEW_TYPE.ACHIEVEMENT: UpdateAchievement(); break;
			}

			SetLanguage();
        }

        public bool IsShow
        {
            get
            {
                return gameObject.activeSelf;
            }
        }
    }
}
