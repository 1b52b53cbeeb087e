/*
 * Shakes the camera through an Animator: Shake sets State to 1, and OnShakeComplete sets it back
 * to 0.
 */
using UnityEngine;

namespace SelvaTec.Game
{
	public class CamDirector : MonoBehaviour
	{
		public Camera camera;

		public Animator Anim;

		public void Shake()
		{
			this.Anim.SetInteger("State", 1);
		}

		public void OnShakeComplete()
		{
			this.Anim.SetInteger("State", 0);
		}

		public Camera Camera
		{
			get
			{
				return this.camera;
			}
		}
	}
}
