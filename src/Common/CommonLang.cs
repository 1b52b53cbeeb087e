/*
 * Switches the game language, rebuilds every language-dependent table, and then notifies
 * subscribers through the event on a lazily created singleton.
 */
using UnityEngine;

using SelvaTec.Save;
using SelvaTec.Lang;
namespace SelvaTec.Common
{
	public class CommonLang
	{
		public delegate void CommonLangDelegate ();
		public event CommonLangDelegate OnLanguageChangeEvent;

		private static CommonLang _instance;
		public static CommonLang Instance {
			get {
				if( _instance == null )
				{
					_instance = new CommonLang();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Does nothing when lang is already the current language. Otherwise it saves the new
		/// language, reloads text, tips, equipment info and talk data in that order, and raises the
		/// event only when eventAct is true.
		/// </summary>
		public void LoadLanguage( CommonData.LANGUAGE lang, bool eventAct = true )
		{
			if( PlayData.Instance.Lang != lang )
			{
				PlayData.Instance.SetLanguage(lang);
				Language.Instance.Init();
				GameTipManager.Init();
				EquipmentInfo.Load();
				TalkManager.Instance.Init();
				if( eventAct && OnLanguageChangeEvent != null )
				{
					OnLanguageChangeEvent();
				}
			}
		}

		public void AddLangChangeEvent( CommonLangDelegate e )
		{
			if( e != null )
			{
				OnLanguageChangeEvent += e;
			}
		}

		public void InitEvent()
		{
			OnLanguageChangeEvent = null;
		}
	}
}
