/*
 * Shows a speech bubble for a talk code. SetTalk picks a random message, and SetTalkProc wraps its
 * text into lines, sizes the bubble to the text, starts the animation and sets the colors.
 * CloseTalk then arms a timer that Update counts down until Stop hides the bubble. A new message
 * replaces a visible one only when its order is at least the current one; otherwise it is dropped.
 * Messages with a positive order report to CommunicationManager, and when that reports the last
 * step, TalkComplete runs as the bubble closes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Save;
using SelvaTec.Player;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Linq;
using SelvaTec.Service;

namespace SelvaTec.Game.Component
{
    /// <summary>
    /// 会話エリア関連
    /// </summary>
    public class TalkBoxManager : MonoBehaviour
    {

		// Animation
		public Animator Anim;       // ふきだしのアニメーション

		// 会話エリア
		public Image BodyImage;
		public Image TailImage;
		public RectTransform TalkTrans;
		public RectTransform TalkTextTrans;
		public Text TalkText;

		private bool isTalking = false;     // 会話のポップアップ中はtrueになっている
		private TalkCode.Code talkCode;     // キャラ上下字空面以外の会話に使用する
		private int talkIndex;              // 会話している内容のtalk配列番号
		/// <summary>
		/// -1 means no bubble is showing, so any message order is accepted.
		/// </summary>
		private int talkOrder = -1;         // 会話順
		private TalkMessage talkMessage;    // 会話用データ
		private bool isClose = false;       // 会話終了中はtrueになっている
		private float closeTime = 2.0f;             // 会話終了までの時間
		private float closeTimeCheck = 0.0f;        // 会話終了確認用
		/// <summary>
		/// Taken from AfterTalk's result and cleared by CloseUpdate right after it calls
		/// TalkComplete, so completion is reported only once.
		/// </summary>
		private bool isLast = false;                // 最後の会話がではtrueになっている


		/// <summary>
		/// Fixed bottom-left offset of the bubble; the top-right corner comes from the wrapped
		/// text's preferred size.
		/// </summary>
		private const float startX = -40.0f;
		private const float startY = -2.0f;

        /// <summary>
        /// 会話内容のセット
        /// talkCodeに紐付いた会話をrandomで選んでいる
        /// </summary>
        ///<param name="c">固定フレーズタイプenum</param>
		public void SetTalk(TalkCode.Code c)
		{
			talkCode = c;

			TalkMessage[] talkMessageList = TalkManager.Instance.Talk(c);
			// With a null list nothing changes and any current bubble stays.
			if (talkMessageList != null)
			{
				// The integer Range excludes its upper bound, so the index runs from 0 to
				// Length-1.
				talkIndex = UnityEngine.Random.Range(0, talkMessageList.Length);
				SetTalkProc(talkMessageList[talkIndex]);
			}
		}

        /// <summary>
        /// 会話の内容をセットする
        /// 何かのアクションの後に話を区切っている部分は、talkの文章の間に\r\nで改行している
        /// 吹き出しのアニメーションは2種類あった　ので、condition付である
        /// </summary>
        /// <param name="tm">会話が記載されているデータ</param>
		private void SetTalkProc(TalkMessage tm)
		{
			// Equal or higher order interrupts: with order 2 showing, order 3 stops it and is
			// shown, while order 1 is ignored because isTalking stays true.
			if (isTalking && talkOrder <= tm.order)
			{
				Stop();
			}

			if (isTalking == false)
			{
				isClose = false;
				closeTimeCheck = 0.0f;

				talkMessage = tm;
				talkOrder = tm.order;
				isTalking = true;

				string buffText = tm.talk;

				if (buffText != null && string.Empty.Equals(buffText) == false)
				{
					Show();

					// 表示可能サイズを算出
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					CommonData.LANGUAGE lang = PlayData.Instance.Lang;
					if (lang == CommonData.LANGUAGE.JAPAN)
					{
						// 日本語
						int MaxCount = 12;
						string[] splitTalk = buffText.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
						for (int i = 0, max = splitTalk.Length; i < max; i++)
						{
							string val = splitTalk[i];
							if (val.Length > MaxCount)
							{
								int length = val.Length;
								// Japanese text is cut into fixed chunks of 12 characters per
								// line; a 30-character segment gives ceil(30/12)=3 lines of 12, 12
								// and 6.
								int count = Mathf.CeilToInt(length / (float)MaxCount);
								for (int j = 0; j < count; j++)
								{
									int start = j * MaxCount;
									int last = MaxCount;
									if (start + last >= length)
									{
										last = length - start;
									}
									sb.Append(val.Substring(start, last));
									if (j != count - 1)
									{
										sb.Append("\r\n");
									}
								}
							}
							else
							{
								sb.Append(val);
							}

							// Line breaks already in the text are kept between segments.
							if (i != max - 1)
							{
								sb.Append("\r\n");
							}
						}
					}
					else
					{
						// 英語
						int MaxCount = 8;
						if (PlayData.Instance.Lang == CommonData.LANGUAGE.ENGLISH)
						{
							MaxCount = 14;
						}
						// Other languages break after the word whose length pushes the running
						// count past MaxCount (14 for English, 8 otherwise); spaces are not
						// counted. With 14, "Hello there my friend" reaches 5, 10, 12, then 18 at
						// "friend", and since that is the last word no break is added.
						string[] splitTalk = buffText.Split(new char[] { ' ' });
						int count = 0;
						for (int i = 0, max = splitTalk.Length; i < max; i++)
						{
							string val = splitTalk[i];
							count += val.Length;
							sb.Append(val);

							if (count > MaxCount)
							{
								if (i != max - 1)
								{
									sb.Append("\r\n");
								}
								count = 0;
							}
							else
							{
								sb.Append(" ");
							}
						}
					}

					// The text is set before measuring so the preferred width and height reflect
					// the wrapped lines; 35 is added to the height as padding.
					TalkText.text = sb.ToString();
					float width = UnityEngine.UI.LayoutUtility.GetPreferredWidth(TalkTextTrans);
					float height = UnityEngine.UI.LayoutUtility.GetPreferredHeight(TalkTextTrans) + 35;
					TalkTrans.offsetMin = new Vector2(startX, startY);
					TalkTrans.offsetMax = new Vector2(width, height);

					// 表示開始
					Anim.SetInteger("State", (tm.popup) ? 2 : 1);

					// Focused messages use a red bubble with white text; the others use white with
					// black text.
					if (tm.focus) {
						BodyImage.color = Color.red;
						TailImage.color = Color.red;
						TalkText.color = Color.white;
					} else {
						BodyImage.color = Color.white;
						TailImage.color = Color.white;
						TalkText.color = Color.black;
					}

					// 終了処理の開始
					CloseTalk();
				}
			}
		}

        /// <summary>
        /// talkの終了処理
        /// </summary>
        /// <param name="closeDelay">会話を閉じるまでに必要な秒数</param>
		private void CloseTalk(float closeDelay = 2.0f)
		{
			// Only messages with a positive order are reported to CommunicationManager; the others
			// never set isLast.
			if (talkOrder > 0)
			{
				isLast = CommunicationManager.Instance.AfterTalk(talkCode, talkIndex, 1.5f);
			}
			closeTime = closeDelay;
			closeTimeCheck = 0;
			isClose = true;
		}

		private void Update()
        {
			CloseUpdate();
        }
        
		private void CloseUpdate()
		{
			if (isClose)
			{
				// Time.deltaTime follows the time scale, so the close delay stretches or shrinks
				// with it.
				closeTimeCheck += UnityEngine.Time.deltaTime;
				if (closeTimeCheck >= closeTime)
				{
					if (isLast)
					{
						isLast = false;
						// TalkComplete is called before Stop hides the bubble.
						CommunicationManager.Instance.TalkComplete();
					}
					Stop();
				}
			}
		}

        /// <summary>
        /// talkの表示
        /// </summary>
        public void Show()
		{
			CommonUtil.SetActive(gameObject, true);
		}

        /// <summary>
        /// talkの非表示
        /// </summary>
        public void Hide()
		{
			// Hide cancels a pending close but leaves isTalking and talkOrder set; only Stop
			// clears them.
			if (isClose)
			{
				isClose = false;
			}
			CommonUtil.SetActive(gameObject, false);
		}

        /// <summary>
        /// talkの初期化
        /// </summary>
		public void Stop()
		{
			isClose = false;
			isTalking = false;
			// Reset so the next message is accepted whatever its order.
			talkOrder = -1;
			Hide();
		}
	}
}
