/*
 * Small static helpers for writing a text file under the project's Resources/GameData folder and
 * for showing or hiding UI objects while tolerating null.
 */
using UnityEngine;
using System.IO;

using SelvaTec.Save;
using SelvaTec.Lang;

using UI = UnityEngine.UI;

namespace SelvaTec.Common
{
	public class CommonUtil
	{
		public CommonUtil(){}

		/// <summary>
		/// The path is relative to the working directory, and FileMode.Create replaces any existing
		/// file of that name.
		/// </summary>
		public static void SaveFile( string data, string file )
		{
			string path = string.Format("Assets/Resources/GameData/{0}", file );
			using( var fileStream = new FileStream( path, FileMode.Create ) )
			{
				using( var writer = new StreamWriter(fileStream) )
				{
					writer.Write(data);
				}
			}
		}

		public static void SetActive( UI.Image i, bool isShow )
		{
			if( i != null )
			{
				SetActive( i.gameObject, isShow);
			}
		}

		public static void SetActive( UI.Text t, bool isShow )
		{
			if( t != null )
			{
				SetActive( t.gameObject, isShow);
			}
		}

		/// <summary>
		/// Null objects are ignored, and SetActive is called only when activeSelf differs from the
		/// wanted state.
		/// </summary>
		public static void SetActive( GameObject g, bool isShow )
		{
			if( g != null )
			{
				if( isShow )
				{
					if( !g.activeSelf )
					{
						g.SetActive(true);
					} 
				}else{
					if( g.activeSelf )
					{
						g.SetActive(false);
					}
				}
			}
		}



	}
}
