/*
 * Plays the single Spine animation named by AnimName at a position and hides the object when Spine
 * reports completion. isPlay blocks overlapping plays and is cleared by the Complete handler
 * subscribed in Start.
 */
using UnityEngine;
using Spine.Unity;

namespace SelvaTec.Component.Effect
{
    public class EffectHitManager : MonoBehaviour
    {
        public SkeletonAnimation SpineAnim;
        public string AnimName;
        public bool CriticalEffect;
        private bool isPlay = false;

        private void Start()
        {
            SpineAnim.AnimationState.Complete += AnimationState_Complete;
        }

        private void AnimationState_Complete(global::Spine.TrackEntry trackEntry)
        {
            isPlay = false;
            Hide();
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void Play(Vector3 p)
        {
            if(!isPlay)
            {
                isPlay = true;
                
                
                // Critical hits draw 0.02 forward in z at 1.5 scale. Normal hits use 0.01 and keep
                // whatever scale the object already has, including 1.5 left from an earlier
                // critical play.
                if(CriticalEffect)
                {
                    float scale = 1.5f;
                    this.transform.position = new Vector3(p.x, p.y, p.z - 0.02f);
                    this.transform.localScale = new Vector3(scale, scale, scale);
                }
                else
                {
                    this.transform.position = new Vector3(p.x, p.y, p.z - 0.01f);
                }
                this.gameObject.SetActive(true);
                SpineAnim.AnimationState.SetAnimation(0, AnimName, false);
            }
        }

        public bool IsPlay
        {
            get
            {
                return isPlay;
            }
        }
    }
}
