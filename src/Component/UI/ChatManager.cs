/*
 * A simple chat panel: the send button passes the input field's text to SelvaTecNetManager and
 * then clears the field, and every received string is appended to the chat text on a new line.
 */
namespace SelvaTec.Component.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using SelvaTec.Net;

	public class ChatManager : MonoBehaviour
	{
		public InputField inputField;
        public UIButton sendBtn;
		public Text ChatText;
		public RectTransform ChatTextRect;
		public RectTransform ScrollContentRect;
		
		void Start ()
		{
			sendBtn.OnClickEvent += SendBtn_OnClickEvent;
			SelvaTecNetManager.Instance.AddReceiveEvent(ReceiveManager);
		}

		private void SendBtn_OnClickEvent()
		{
			OnSendMessage();
        }

		void ReceiveManager(string t)
		{
			ChatText.text = ChatText.text + "\r\n" + t;
		}

		public void OnSendMessage()
		{
			SelvaTecNetManager.Instance.SendData(inputField.text);
			inputField.text = string.Empty;
		}

		void Update ()
		{
		}
	}
}
