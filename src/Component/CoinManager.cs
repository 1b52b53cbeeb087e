/*
 * Sets a random COIN value from 1 to 4 unless one is already playing; OnPlayComplete resets it to
 * 0.
 */
using UnityEngine;

namespace SelvaTec.Component {
	public class CoinManager : MonoBehaviour {
		public Animator Anim;
		public bool IsAct;
		public void Play() {
			if (!IsAct) {
				IsAct = true;
				int ran = Random.Range(1, 5);
				Anim.SetInteger("COIN", ran);
			}

		}
		public void OnPlayComplete() {
			Anim.SetInteger("COIN", 0);
			IsAct = false;
		}
	}
}
