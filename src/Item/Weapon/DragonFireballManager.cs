/*
 * Flies a fireball at a HeroManager from off screen and plays an explosion when it reaches the
 * hero. Fire picks the hit layer, shows the shot animation, starts the smoke and sound, and sets
 * the start and end points; Update then eases the object toward the end. Either the hit trigger or
 * coming near the end calls HitAction, which stops the motion, swaps to the bomb animation and
 * raises OnHitEvent. The object destroys itself when that animation completes.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Skill;

namespace SelvaTec.Item.Weapon
{
    public class DragonFireballManager : MonoBehaviour
    {
        public delegate void DragonFireballDelegate();
        public event DragonFireballDelegate OnHitEvent;

        private const string METEO_BOMB = "Meteo_2";

        public SkeletonAnimation ShotSpineAnim;

        public SkeletonAnimation EffectSpineAnim;

        public DragonFireballHitManager HitView;

        public AudioSource Sound;

        public AudioClip BombSound;

        public ParticleSystem SmokeEffect;

        private bool isAct;
        private Vector3 EndPos;
        private SkillBase skill;

        private HeroManager TargetHero;

        /// <summary>
        /// The handlers are hooked in Start, so a trigger hit or animation completion before Start
        /// has run is not handled.
        /// </summary>
        private void Start()
        {
            EffectSpineAnim.AnimationState.Complete += AnimationState_Complete;
            HitView.OnHitEvent += HitView_OnHitEvent;
        }

        /// <summary>
        /// Uses the hit object's parent position as the explosion point; a null object just
        /// destroys the fireball.
        /// </summary>
        private void HitView_OnHitEvent(GameObject hitObj)
        {
            if (hitObj != null)
            {
                var p = hitObj.transform.parent.position;
                HitAction(p);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Clearing isAct first stops UpdateMove, so the distance path cannot fire a second
        /// HitAction.
        /// </summary>
        private void HitAction(Vector3 p)
        {
            isAct = false;
            // A fixed z of -2.5 draws the explosion in front.
            gameObject.transform.position = new Vector3(p.x, p.y, -2.5f);
            EffectSpineAnim.gameObject.SetActive(true);
            ShotSpineAnim.gameObject.SetActive(false);
            SmokeEffect.Stop();
            HitView.Hide();
            EffectSpineAnim.AnimationState.SetAnimation(0, METEO_BOMB, false);

            if(OnHitEvent!=null)
                OnHitEvent();
        }

        /// <summary>
        /// Fires for every completed track entry, so it checks the current animation name and
        /// destroys the object only after the bomb animation.
        /// </summary>
        private void AnimationState_Complete(TrackEntry trackEntry)
        {
            string animationName = EffectSpineAnim.AnimationName;
            if (METEO_BOMB.Equals(animationName))
            {
                Destroy(gameObject);
            }
        }

        public void Fire(int index, HeroManager hm, SkillBase s)
        {
            TargetHero = hm;
            skill = s;

            int layer = 0;
            // Index 0, 1 and 2 map to layers 11, 12 and 13; any other index leaves layer 0.
            switch (index)
            {
                case 0:
                    layer = 11;
                    break;
                case 1:
                    layer = 12;
                    break;
                case 2:
                    layer = 13;
                    break;
            }

            HitView.SetLayer(layer);
            HitView.SetSkill(skill);

            EffectSpineAnim.gameObject.SetActive(false);
            ShotSpineAnim.gameObject.SetActive(true);

            // Stopping first makes Play restart the smoke from the beginning.
            if (SmokeEffect.isPlaying)
            {
                SmokeEffect.Stop();
            }

            SmokeEffect.Play();
            if (SetupData.Instance.EffectPlay)
            {
                Sound.Play();
            }

            var p = hm.gameObject.transform.position;
            // Starts at a fixed x of 10, 5 above the hero, and aims 5 left of and 0.5 below the
            // hero, so the path runs down and to the left.
            gameObject.transform.position = new Vector3(10.0f, p.y + 5f, p.z - 0.1f);
            EndPos = new Vector3(p.x - 5f, p.y - 0.5f, p.z - 0.1f);
            isAct = true;
        }

        private void Update()
        {
            if (isAct)
            {
                UpdateMove();
            }
        }

        private void UpdateMove()
        {
            // Lerp covers 4·deltaTime of the remaining gap each frame, so the fireball slows as it
            // closes in. The hit triggers at 6 units, well before EndPos. Example: with the hero
            // at the origin, the path runs from (10, 5) toward (-5, -0.5), so the gap starts near
            // 16.
            var cur = Vector3.Lerp(gameObject.transform.position, EndPos, 4 * Time.deltaTime);
            gameObject.transform.position = cur;
            var d = Vector3.Distance(cur, EndPos);
            if (d <= 6.0f)
            {
                // If the hero is gone when the fireball comes in range, the fireball is destroyed
                // without exploding.
                if (TargetHero != null)
                {
                    HitAction(TargetHero.gameObject.transform.position);
                    TargetHero.HitDragonMeteor(skill);
                }
                else
                {
                    isAct = false;
                    Destroy(gameObject);
                }
            }
        }
    }
}
