/*
 * Sits on each state icon (power, speed, critical, defence up or down) over a hero or monster. A
 * buff about to run out makes its icon blink (SetBlank) until it is cast again (SetBlankRelease);
 * Init shows the icon again when the state view is switched back on.
 */
using UnityEngine;

namespace SelvaTec.Common
{
	public class StateManager : MonoBehaviour
	{
		public SpriteRenderer StateIcon;		// 상태 아이콘

		private const float BLANK_TERM = 0.25f;	// 깜빡임 주기

		private bool isBlank = false;
		private bool isShow = true;
		private float blankCheck = 0f;

		/// <summary>
		/// Shows the icon; a blink that is running goes on from the shown half.
		/// </summary>
		public void Init()
		{
			blankCheck = 0f;
			SetShow( true );
		}

		public void SetBlank()
		{
			isBlank = true;
			blankCheck = 0f;
		}

		public void SetBlankRelease()
		{
			isBlank = false;
			SetShow( true );
		}

		private void Update()
		{
			if( isBlank )
			{
				blankCheck += Time.deltaTime;
				if( blankCheck >= BLANK_TERM )
				{
					blankCheck = 0f;
					SetShow( !isShow );
				}
			}
		}

		private void SetShow( bool show )
		{
			isShow = show;
			Color c = StateIcon.color;
			c.a = show ? 1f : 0f;
			StateIcon.color = c;
		}
	}
}
