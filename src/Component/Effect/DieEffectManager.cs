/*
 * Plays a one-shot Spine death effect at a position, scaled to 1.5 for bosses, along with the
 * monster-die sound. Play sets isPlaying and starts the animation on track 0. The Complete handler
 * subscribed in Start clears the flag and deactivates the object, so IsPlay tells a caller whether
 * this instance is idle.
 */
using UnityEngine;
using Spine.Unity;

namespace SelvaTec.Component.Effect
{
    public class DieEffectManager : MonoBehaviour
    {

        public SkeletonAnimation SpineAnim;
        
        private bool isPlaying = false;

        private void Start()
        {
            SpineAnim.AnimationState.Complete += AnimationState_Complete;
        }

        private void AnimationState_Complete(global::Spine.TrackEntry trackEntry)
        {
            isPlaying = false;
            Hide();
        }

        private void SetMotion(string n, bool loop = false)
        {
            isPlaying = true;
            SpineAnim.AnimationState.SetAnimation(0, n, loop);
        }

        public bool IsPlay
        {
            get
            {
                return isPlaying;
            }
        }

        /// <summary>
        /// Ignored while already playing. The scale is set on every call, so an instance last used
        /// for a boss returns to 1 for a normal monster.
        /// </summary>
        public void Play(Vector3 p, bool isBoss)
        {
            if(isPlaying == false)
            {
                Show();

                if(isBoss)
                {
                    this.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                else
                {
                    this.transform.localScale = new Vector3(1f, 1f, 1f);
                }

                this.transform.position = new Vector3(p.x, p.y, p.z);
                SetMotion("Debuff_EF", false);

                SoundManager.Instance.Play(SoundManager.SOUND.MONSTER_DIE);
            }
        }


        public void Show()
        {
            SelvaTec.Common.CommonUtil.SetActive(this.gameObject, true);
        }

        public void Hide()
        {
            SelvaTec.Common.CommonUtil.SetActive(this.gameObject, false);
        }

    }
}
