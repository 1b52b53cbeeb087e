/*
 * Texts looked up by key (e.g. "TEXT_LOGIN_MESSAGE_14") for the title and nickname screens. They
 * sit in the "Text" list of the same per-language file Language reads (Language/Lang_Korean,
 * Lang_Japan, or Lang_English for every other language); the list is read again whenever the
 * player's language has changed since the last lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Api.Data
{
	public class LanguageDataManager
	{
		[Serializable]
		public class LanguageText
		{
			public string key;
			public string value;
		}

		public List<LanguageText> Text;

		private static LanguageDataManager _instance;
		private static CommonData.LANGUAGE loadedLang;

		private static void Load()
		{
			string path = string.Empty;
			switch( PlayData.Instance.Lang )
			{
			case CommonData.LANGUAGE.KOREAN: path = "Language/Lang_Korean"; break;
			case CommonData.LANGUAGE.JAPAN: path = "Language/Lang_Japan"; break;
			default: path = "Language/Lang_English"; break;
			}

			_instance = new LanguageDataManager();
			TextAsset ta = Resources.Load<TextAsset>( path );
			if( ta != null )
			{
				_instance = JsonUtility.FromJson<LanguageDataManager>( ta.text );
			}
			loadedLang = PlayData.Instance.Lang;
		}

		/// <summary>
		/// The text of key in the current language; a key the file does not hold gives the key
		/// itself.
		/// </summary>
		public static string GetString( string key )
		{
			if( _instance == null || loadedLang != PlayData.Instance.Lang )
			{
				Load();
			}

			string s = key;
			if( _instance.Text != null )
			{
				for( int i = 0, cnt = _instance.Text.Count; i < cnt; i++ )
				{
					LanguageText t = _instance.Text[ i ];
					if( key.Equals( t.key ) )
					{
						s = t.value;
						break;
					}
				}
			}
			return s;
		}
	}
}
