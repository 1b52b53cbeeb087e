/*
 * Holds the heroes' speech lines of the current language. Init reads the per-language talk file
 * (Language/Talk_Korean, Talk_Japan, or Talk_English for every other language) as a TalkSet and
 * keeps the messages by talk code; entries that repeat a code are joined into one message list.
 * Callers use the lazily created Instance; DirectorBase runs Init at boot and CommonLang again
 * after a language switch.
 */
using System.Collections.Generic;
using UnityEngine;

using SelvaTec.Common.Data;
using SelvaTec.Save;

namespace SelvaTec.Common
{
	public class TalkManager
	{
		private static TalkManager _instance;
		public static TalkManager Instance {
			get {
				if( _instance == null )
				{
					_instance = new TalkManager();
				}
				return _instance;
			}
		}

		// 대화 코드별 대사 목록
		private Dictionary<TalkCode.Code, TalkMessage[]> talkList;

		/// <summary>
		/// Replaces every line with those of the current language; a missing file leaves no lines.
		/// </summary>
		public void Init()
		{
			string path = string.Empty;
			switch( PlayData.Instance.Lang )
			{
			case CommonData.LANGUAGE.KOREAN: path = "Language/Talk_Korean"; break;
			case CommonData.LANGUAGE.JAPAN: path = "Language/Talk_Japan"; break;
			default: path = "Language/Talk_English"; break;
			}

			Dictionary<TalkCode.Code, List<TalkMessage>> list = new Dictionary<TalkCode.Code, List<TalkMessage>>();

			TextAsset ta = Resources.Load<TextAsset>( path );
			if( ta != null )
			{
				TalkSet set = JsonUtility.FromJson<TalkSet>( ta.text );
				if( set != null && set.TalkList != null )
				{
					for( int i = 0, cnt = set.TalkList.Count; i < cnt; i++ )
					{
						TalkData d = set.TalkList[ i ];
						if( d.message != null && d.message.Length > 0 )
						{
							if( !list.ContainsKey( d.code ) )
							{
								list.Add( d.code, new List<TalkMessage>() );
							}
							list[ d.code ].AddRange( d.message );
						}
					}
				}
			}

			talkList = new Dictionary<TalkCode.Code, TalkMessage[]>();
			foreach( KeyValuePair<TalkCode.Code, List<TalkMessage>> pair in list )
			{
				talkList.Add( pair.Key, pair.Value.ToArray() );
			}
		}

		public bool ContainTalk( TalkCode.Code c )
		{
			return talkList != null && talkList.ContainsKey( c );
		}

		/// <summary>
		/// The lines of one code, or null when the code has none.
		/// </summary>
		public TalkMessage[] Talk( TalkCode.Code c )
		{
			TalkMessage[] messages = null;
			if( talkList != null )
			{
				talkList.TryGetValue( c, out messages );
			}
			return messages;
		}
	}
}
