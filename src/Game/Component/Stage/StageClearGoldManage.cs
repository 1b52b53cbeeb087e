/*
 * Shows a clear-bonus gold banner: Show activates it and writes the formatted amount, OnShowStart
 * plays the coin sound and starts the particles, and OnComplete stops them and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Save;

namespace SelvaTec.Game.Component.Stage
{
	public class StageClearGoldManage : MonoBehaviour
	{
		public Animator Anim;
		public ParticleSystem GoldParticle;

		public Text GoldText;

		public void OnShowStart()
		{
			SoundManager.Instance.Play(SoundManager.SOUND.COIN3);
			GoldParticle.Play();
		}

		public void OnComplete()
		{
			GoldParticle.Stop();
			Hide();
		}

		public void Show(long gold)
		{
			CommonUtil.SetActive(gameObject, true);

			GoldText.text = string.Format("<size='40'>Clear Bonus!!</size>\r\n{0} 골드", Util.GoldDisplay(gold));
		}

		public void Hide()
		{
			CommonUtil.SetActive(gameObject, false);
		}
	}
}
