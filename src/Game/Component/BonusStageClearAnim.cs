/*
 * Toggles the clear animation's object through CommonUtil, and OnShowComplete forwards its call to
 * any OnShowCompleteEvent subscribers.
 */
using SelvaTec.Common;

using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Game.Component
{
	public class BonusStageClearAnim: MonoBehaviour
	{
		public delegate void BonusStageClearDelegate();
		public event BonusStageClearDelegate OnShowCompleteEvent;

		public void Show()
		{
			CommonUtil.SetActive(gameObject, true);
		}

		public void Hide()
		{
			CommonUtil.SetActive(gameObject, false);
		}

		public void OnShowComplete()
		{
			if(OnShowCompleteEvent != null)
			{
				OnShowCompleteEvent();
			}
		}
	}

}
