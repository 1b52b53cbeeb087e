/*
 * Frame rate display, switched on and off from the stage number view's FPS button. While enabled
 * it counts frames and shows the frames per second of each half-second period; while disabled the
 * text is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Common
{
	public class FPSUtil : MonoBehaviour
	{
		public Text FPSText;

		private const float UPDATE_TERM = 0.5f;	// 갱신 주기

		private int frameCount = 0;
		private float timeCheck = 0f;

		private void OnEnable()
		{
			frameCount = 0;
			timeCheck = 0f;
			FPSText.enabled = true;
		}

		private void OnDisable()
		{
			FPSText.enabled = false;
		}

		private void Update()
		{
			frameCount++;
			timeCheck += Time.deltaTime;
			if( timeCheck >= UPDATE_TERM )
			{
				FPSText.text = string.Format( "FPS {0:0.0}", frameCount / timeCheck );
				frameCount = 0;
				timeCheck = 0f;
			}
		}
	}
}
