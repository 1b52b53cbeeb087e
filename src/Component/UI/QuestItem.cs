/*
 * One daily-quest cell built on AchievementItemBase. It reads its QuestType's title, reward, value
 * and limit from QuestData and shows either a finished state or partial progress. init refreshes
 * the cell once on Start, and UpdateState refreshes it again when given NONE or this cell's own
 * type, as AchievementsViewManager does.
 */
namespace SelvaTec.Component.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using SelvaTec.Common;
	using SelvaTec.Save;
	using SelvaTec.Lang;
	
	public class QuestItem : AchievementItemBase 
	{
		public Text StateText;										// 상태 텍스트
		public Image StateBack;										// 상태별 백이미지
		public QuestData.QUEST_TYPE QuestType;						// 퀘스트 타입

		public object CommonUutil { get; private set; }

		/// <summary>
		/// 초기화
		/// </summary>
		protected override void init()
		{
			UpdateStateProc();
		}

		/// <summary>
		/// 퀘스트 상태 갱신(매개변수가 타입이 없거나 객체의 타입과 같을 때 실행)
		/// </summary>
		/// <param name="qt">퀘스트 타입</param>
		public void UpdateState(QuestData.QUEST_TYPE qt = QuestData.QUEST_TYPE.NONE)
		{
			if(QuestData.QUEST_TYPE.NONE == qt || qt == QuestType)
			{
				UpdateStateProc();
			}
		}

		/// <summary>
		/// 퀘스트 아이템 갱신
		/// </summary>
		private void UpdateStateProc()
		{
			QuestData qd = QuestData.Instance;
			// Activates the cell on every refresh, so any refresh also undoes an earlier Hide.
			CommonUtil.SetActive(gameObject, true);
			string title = qd.QuestTitle(QuestType);
			string content = qd.QuestContent(QuestType);
			
			SetTitle(title, content);
			Reward(qd.QuestRewardType(QuestType), qd.QuestRewardCount(QuestType));
			int limit = qd.QuestLimit(QuestType);
			int value = qd.QuestValue(QuestType);

			// A finished quest shows a full gauge and "limit / limit" whatever the stored value
			// is; for example, limit 5 shows 5 / 5.
			if (qd.IsComplete(QuestType))
			{
				CommonUtil.SetActive(FinishView, true);
				DrawGauge(1f);
				StateText.text = string.Format("<size='40'><color='#07f7fc'>{0}</color></size>", Language.Instance.UI_201);
				StateBack.color = new Color(0.17f, 0.01f, 0.007f);
				GaugeText.text = string.Format("{0} / {0}", limit);
			}
			else
			{
				CommonUtil.SetActive(FinishView, false);	
				DrawGauge(qd.QuestProgress(QuestType));
				StateText.text = Language.Instance.UI_200;
				StateBack.color = Color.black;
				GaugeText.text = string.Format("{0} / {1}", value, limit);
			}
		}
	}
}
