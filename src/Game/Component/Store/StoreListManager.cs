using UnityEngine;
using SelvaTec.Component;
using SelvaTec.Handler;
using SelvaTec.IAP;
using SelvaTec.Component.NativeUI;
using SelvaTec.Component.OKCancelPopup;
using SelvaTec.Component.UI.Globa;
using SelvaTec.Save;
using SelvaTec.Sound;
using SelvaTec.Component.NoticePopup;
using SelvaTec.Component.PopupManage;
using SelvaTec.Achieve;

namespace SelvaTec.Game.Component.Store
{
	/// <summary>
	/// 결제 리스트 매니저
	/// </summary>
	public class StoreListManager : MonoBehaviour 
	{
	}
}
