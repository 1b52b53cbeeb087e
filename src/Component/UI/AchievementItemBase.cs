namespace SelvaTec.Component.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using SelvaTec.Common;
	using SelvaTec.Save;
	using SelvaTec.Lang;

	public class AchievementItemBase : MonoBehaviour 
	{
		public Sprite[] RewardSprite;    // 0~4 : 골드, 무기, 강화석, 열쇠, 다이아
		public RectTransform GaugeRect;  // 게이지
		public Text GaugeText;           // 게이지 텍스트
		public GameObject FinishView;	 // 완료
		public Text AchievementTitle;    // 타이틀
		public Image RewardImage;        // 보상이미지
		public Text RewardText;			 // 보상량
		protected float gWidth;          // 게이지 만땅 길이

		void Start () 
		{
			// The gauge's full width is read from the rect's right offset as laid out in the
			// scene; a zero offset falls back to 386 so the gauge can still fill.
			gWidth = GaugeRect.offsetMax.x;
			if (gWidth == 0f)
			{
				gWidth = 386f;
			}
			init();
		}

		/// <summary>
		/// 초기화
		/// </summary>
		protected virtual void init()
		{

		}

		/// <summary>
		/// 게이지 변경
		/// </summary>
		/// <param name="p">진행률</param>
		protected void DrawGauge(float p)
		{
			// Progress is clamped to 0..1 so the gauge never grows past its full width or goes
			// negative.
			if (p > 1f)
			{
				p = 1f;
			}
			else if (p < 0f)
			{
				p = 0f;
			}

			// Example: with gWidth 386 and p 0.5 the right offset becomes 193.
			float gW = gWidth * p;
			GaugeRect.offsetMax = new Vector2(gW, GaugeRect.offsetMax.y);
		}

		/// <summary>
		/// 제목
		/// </summary>
		/// <param name="title"></param>
		/// <param name="subTitle"></param>
		protected void SetTitle(string title, string subTitle)
		{
			AchievementTitle.text = string.Format("<size='32'><color='yellow'>{0}</color></size>\r\n<size='24'>{1}</size>", title, subTitle);
		}

		/// <summary>
		/// 보상
		/// </summary>
		/// <param name="code">보상타입</param>
		/// <param name="count">보상갯수</param>
		protected void Reward(CommonData.PROPERTY_CODE code, int count)
		{
			Sprite sp = null;

			// RewardSprite must hold at least five entries in this order: gold, weapon, enchant
			// stone, key, diamond.
			switch (code)
			{
				case CommonData.PROPERTY_CODE.GOLD: sp = RewardSprite[0]; break;
				case CommonData.PROPERTY_CODE.WEAPON: sp = RewardSprite[1]; break;
				case CommonData.PROPERTY_CODE.ENCHANT_STONE: sp = RewardSprite[2]; break;
				case CommonData.PROPERTY_CODE.KEY: sp = RewardSprite[3]; break;
				case CommonData.PROPERTY_CODE.DIAMOND: sp = RewardSprite[4]; break;
			}

			// Other reward codes leave sp null, so the previous sprite stays while the count still
			// updates.
			if(sp != null)
			{
				RewardImage.sprite = sp;
				RewardImage.SetNativeSize();
			}

			RewardText.text = string.Format("{0}", count);
		}

		/// <summary>
		/// 보여줌
		/// </summary>
		public void Show()
		{
			CommonUtil.SetActive(gameObject, true);
		}

		/// <summary>
		/// 숨김
		/// </summary>
		public void Hide()
		{
			CommonUtil.SetActive(gameObject, false);
		}
	}
}
