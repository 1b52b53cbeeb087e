using UnityEngine;
using SelvaTec.Component;
using SelvaTec.IAP;
using SelvaTec.Save;

namespace SelvaTec.Game.Component.Store
{
	/// <summary>
	/// 결제 리스트 매니저
	/// </summary>
	public class StoreListManager : MonoBehaviour 
	{
	}
}
