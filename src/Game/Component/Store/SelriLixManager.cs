/*
 * Loads a list of cross-promotion games from SelriLixApiManager and shows them in a recycling
 * scroll view. Start wires the item click and item-set events and starts the scroll with no data.
 * Init requests the list; on success the parsed entries fill adList and set the scroll's item
 * count, and the scroll then asks for each visible item's data by DataIndex. Clicking an item
 * sends its app key and opens the URL the server returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Engine;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Component.UI;
using SelvaTec.Save;
using SelvaTec.Api;

namespace SelvaTec.Game.Component.Store
{
	public class SelriLixManager : MonoBehaviour
	{
		public XScrollManager SManager;
		public List<SelriLixItem> Items;

		public Text MessageText;
		public UIButton ReloadBtn;

		/// <summary>
		/// Created in Start; the list results and the item lookups both read it.
		/// </summary>
		private List<CrossAdItem> adList;
		void Start()
		{
			adList = new List<CrossAdItem>();

			for (int i = 0, cnt = Items.Count; i < cnt; i++)
			{
				SelriLixItem csItem = Items[i];
				csItem.OnAppClick += CSItem_OnAppClick;
			}

			SManager.OnItemSetEvent += SManager_OnItemSetEvent;
			SManager.InitScroll<SelriLixItem>(0, Items);
		}

		private void CSItem_OnAppClick(string appkey)
		{
			SelriLixApiManager.Instance.AppClick(appkey, AppClickComplete);
		}

		private void AppClickComplete(bool isSuccess, string resultText)
		{
			Debug.Log("Result > " + resultText);
			if(isSuccess)
			{
				// The reply is '|'-separated: a first field of "1" means success, and the second
				// field is the URL to open. Anything else shows the retry message.
				string[] rs = resultText.Split('|');
				if("1".Equals(rs[0]))
				{
					Application.OpenURL(rs[1]);
				}
				else
				{
					SystemMessageManager.Instance.Show("연결을 하는 중 문제가 발생하였습니다.\r\n다시 시도해주세요");
				}
			}
			else
			{
				SystemMessageManager.Instance.Show("연결을 하는 중 문제가 발생하였습니다.\r\n다시 시도해주세요");
			}
		}

		private void SManager_OnItemSetEvent(XScrollItem xitem)
		{
			SelriLixItem cItem = xitem as SelriLixItem;
			CrossAdItem data = GetData(cItem.DataIndex);

			if(data != null)
			{
				cItem.InitItem(data);
			}
		}

		private CrossAdItem GetData(int idx)
		{
			// Returns null for an index outside the loaded list, and the caller then leaves the
			// item as it was.
			CrossAdItem ad = null;
			if(idx >= 0 && idx < adList.Count)
			{
				ad = adList[idx];
			}

			return ad;
		}

		public void Init()
		{
			GetGameList();
		}

		private void GetGameList()
		{
			SManager.Hide();
			ReloadBtn.Hide();
			CommonUtil.SetActive(MessageText, true);
			MessageText.text = "잠시만 기다려주세요..";

			SelriLixApiManager.Instance.GetGameList(GetGameListResult);
		}

		private void GetGameListResult(bool isSuccess, string resultText)
		{
			if(isSuccess)
			{
				CommonUtil.SetActive(MessageText, false);
				SManager.Show();

				adList.Clear();
				Debug.Log("REsult > " + resultText);
				// The first '|' segment is skipped, as are segments shorter than five characters
				// after trimming, such as an empty trailing one.
				string[] rs = resultText.Split('|');
				for (int i = 1; i < rs.Length; i++)
				{
					if (rs[i].Trim().Length < 5)
						continue;

					adList.Add(new CrossAdItem(rs[i]));
				}

				SManager.InitDataCount(adList.Count, true);
			}
			else
			{
				MessageText.text = "문제가 생긴것 같네요..\r\n다시 시도해주세요..";
				ReloadBtn.Show();
			}
		}

		private delegate void SelriLixResultDelegate(bool isSuccess, string result);
	}
}
