/*
 * Serializable dialogue records: a TalkData ties a talk code to its messages, each message carries
 * text, display flags and follow-up codes, and TalkSet builds a list of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SelvaTec.Common.Data
{
	[System.Serializable]
	public class TalkData
	{
		public TalkCode.Code code;		// 대화 코드
		public bool use;		// 사용 여부. 특수 대화는 보이기만 하면 되며 사용하지 않음.
		public TalkMessage[] message;

		public TalkData(){}
		public TalkData( TalkCode.Code c, params TalkMessage[] m)
		{
			code = c;
			message = m;
		}
	}

	[System.Serializable]
	public class TalkMessage
	{
		public string talk;
		public bool popup;		// 팝업으로 띄우기
		public bool focus;		// 팝업 대화의 경우 0번이 타이틀
		public TalkCode.Code[] afterCode;		// 대화가 끝난 후 진행할 대화.
		public bool afterTogather;		// after 코드를 함께 진행시킬 지, 완료 후 순차적으로 진행시킬지 정함.

		public int order;
	}

	public class TalkSet
	{
		public List<TalkData> TalkList;
		public TalkSet(){}

		/// <summary>
		/// Each call appends a new TalkData holding one message, so repeating a code gives separate
		/// entries. Popup, focus, order and afterTogather keep their defaults, and use stays false.
		/// </summary>
		public void AddTalk( TalkCode.Code tc, string mssage, TalkCode.Code[] afterCode )
		{
			if( TalkList == null )
			{
				TalkList = new List<TalkData>();
			}
			TalkMessage talk = new TalkMessage();
			talk.talk = mssage;
			talk.afterCode = afterCode;
			TalkList.Add(new TalkData( tc, talk));
		}
	}
}
