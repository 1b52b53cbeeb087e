/*
 * Plays a particle effect at a tap's screen position, choosing the effect by property code.
 */
using UnityEngine;

namespace SelvaTec.Component {
	using Data = SelvaTec.Common.CommonData;
	public class ClickEffectManager : MonoBehaviour {

		private static ClickEffectManager _instance;

		/// <summary>
		/// Finds the scene instance on first use and logs an error if none exists.
		/// </summary>
		public static ClickEffectManager Instance {
			get {
				if (!_instance) {
					_instance = FindObjectOfType(typeof(ClickEffectManager)) as ClickEffectManager;
					if (!_instance) {
						Debug.LogError("There needs to be one active Prefabs/Game/SoundManager script on a GameObject in your scene.");
					}
				}
				return _instance;
			}
		}

		public ParticleSystem[] GoldParticle;
		public ParticleSystem WeaponParticle;
		public ParticleSystem DiamondParticle;
		public ParticleSystem EnchantStoneParticle;


		public void Click(Vector2 p, Data.PROPERTY_CODE pc) {
			// NONE produces no effect.
			if (pc != Data.PROPERTY_CODE.NONE) {
				Vector3 vp = Camera.main.ScreenToWorldPoint(p);
				// The effect sits 0.1 lower on z than the manager, at the tap's world x and y.
				Vector3 pos = new Vector3(vp.x, vp.y, this.gameObject.transform.position.z - 0.1f);
				switch (pc) {
					case Data.PROPERTY_CODE.GOLD:
						// Gold uses a pool: the first idle system plays, and if all of them are
						// busy the tap shows nothing.
						for (int i = 0, cnt = GoldParticle.Length; i < cnt; i++) {
							ParticleSystem gp = GoldParticle[i];
							if (!gp.isPlaying) {
								gp.gameObject.transform.position = pos;
								gp.Play();
								break;
							}
						}
						break;
					case Data.PROPERTY_CODE.WEAPON:
						WeaponParticle.gameObject.transform.position = pos;
						WeaponParticle.Play();
						break;
					case Data.PROPERTY_CODE.ENCHANT_STONE:
						EnchantStoneParticle.gameObject.transform.position = pos;
						EnchantStoneParticle.Play();
						break;
					case Data.PROPERTY_CODE.DIAMOND:
						DiamondParticle.gameObject.transform.position = pos;
						DiamondParticle.Play();
						break;
					// AMOR reuses the weapon effect.
					case Data.PROPERTY_CODE.AMOR:
						WeaponParticle.gameObject.transform.position = pos;
						WeaponParticle.Play();
						break;

				}
			}
		}
	}
}
