/*
 * Shows and hides the boss timer object through CommonUtil and runs Init each time it is shown.
 */
using SelvaTec.Common;
using static SelvaTec.Common.CommonData;

using UnityEngine;

namespace SelvaTec.Game.Component
{
	public class BossTimerAnimManager : MonoBehaviour
	{
		public Animator Anim;

		//이동 시작
		public void MoveUp()
		{
			if(gameObject.activeSelf)
			{

			}
		}

		//내려오기
		public void MoveDown()
		{
			if(gameObject.activeSelf)
			{
               
			}
		}

		//내려오기 완료
		public void OnMoveDownComplete()
		{
		}

		//초기화
		public void Init()
		{
			if(gameObject.activeSelf)
			{
			}

			if(CommonState.UIState == UI_STATE.OPEN_INVENTORY)
			{
			}
		}

		public void Show()
		{
			// The object is activated before Init, so Init's activeSelf check sees it as active.
			CommonUtil.SetActive(gameObject, true);
			Init();
		}

		public void Hide()
		{
			CommonUtil.SetActive(gameObject, false);
		}
	}

}
