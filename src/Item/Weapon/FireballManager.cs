/*
 * Straight-flying fireball missile. InitStraightShot sets its start point, scale, looping flight
 * animation, smoke and launch sound. On arrival one of two explosion animations plays, and when an
 * effect animation completes the smoke stops and End hides the object.
 */
using System.Collections;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Player;

namespace SelvaTec.Item.Weapon
{
    public class FireballManager : MissileBase
    {
        public Spine.Unity.SkeletonAnimation ShotSpineAnim;
        public Spine.Unity.SkeletonAnimation EffectSpineAnim;
        public ParticleSystem SmokeEffect;

        private WaitForSeconds wt = new WaitForSeconds(0.1f);

        private void Start()
        {
            EffectSpineAnim.AnimationState.Complete += EffectAnimationState_Complete;
        }

        /// <summary>
        /// End runs here rather than on arrival, so the missile stays active until the explosion
        /// finishes.
        /// </summary>
        private void EffectAnimationState_Complete(Spine.TrackEntry trackEntry)
        {
            SmokeEffect.Stop();
            End();
        }

        protected override void MissileArriveExtend()
        {
            FireballEffect();
        }

        private IEnumerator FireballEffectDelay()
        {
            yield return wt;
            FireballEffect();
        }

        private void FireballEffect()
        {
            SoundManager.Instance.Play(SoundManager.SOUND.FIRE_BOMB);
            CommonUtil.SetActive(ShotSpineAnim.gameObject, false);
            CommonUtil.SetActive(EffectSpineAnim.gameObject, true);

            string[] animArray = { "fire_ATK_1", "fire_ATK_2" };
            // Integer Random.Range excludes the upper bound, which gives index 0 or 1.
            int rand = UnityEngine.Random.Range(0, animArray.Length);

            EffectSpineAnim.AnimationState.SetAnimation(0, animArray[rand], false);
        }

        protected override void InitStraightShot()
        {
            var s = Shoter.transform.position;

            // Replaces the base start point with one 1.5 right of and 0.7 above the shooter.
            startPoint = new Vector3(s.x + 1.5f, s.y + 0.7f, Target.transform.localPosition.z - 0.1f);

            CommonUtil.SetActive(ShotSpineAnim.gameObject, true);
            CommonUtil.SetActive(EffectSpineAnim.gameObject, false);

            // A size of 0 falls back to 0.3.
            if (shotSize == 0f)
            {
                shotSize = 0.3f;
            }

            // The explosion is drawn 0.2 larger than the shot: size 1 gives an effect scale of
            // 1.2, and the 0.3 fallback gives 0.5.
            var add = shotSize + 0.2f;
            EffectSpineAnim.transform.localScale = new Vector3(add, add, add);
            ShotSpineAnim.transform.localScale = new Vector3(shotSize, shotSize, shotSize);
            ShotSpineAnim.AnimationState.SetAnimation(0, "fireball", true);
            if (SmokeEffect.isPlaying)
            {
                SmokeEffect.Stop();
            }

            SmokeEffect.Play();
            SoundManager.Instance.Play(SoundManager.SOUND.FIRE_SHOT);
        }
    }
}
