/*
 * An info panel shown and hidden by toggling its own GameObject. The close button hides it the
 * same way, and IsActive reports activeSelf.
 */
using UnityEngine;
using SelvaTec.Component.UI;

namespace SelvaTec.Game.BossLobby
{
	public class TimeAttackInfoManager : MonoBehaviour
	{
		public UIButton CloseBtn;

		private void Start()
		{
			// Start runs only once the object has been active, so the close button gets wired the
			// first time the panel is shown.
			this.CloseBtn.OnClickEvent += new UIButton.UIButtonClickDelegate(this.CloseBtn_OnClickEvent);
		}

		private void CloseBtn_OnClickEvent()
		{
			SelvaTec.Common.CommonUtil.SetActive(base.gameObject, false);
		}

		public void Show()
		{
			SelvaTec.Common.CommonUtil.SetActive(base.gameObject, true);
		}

		public void Hide()
		{
			SelvaTec.Common.CommonUtil.SetActive(base.gameObject, false);
		}

		public bool IsActive
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		public void OnShowComplete()
		{
		}
	}
}
