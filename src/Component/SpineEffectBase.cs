/*
 * Base for one-shot Spine effects. Subclasses set AnimName in Init, and Play starts that animation
 * on track 0 with real-time mode on or off. The Complete handler clears isPlaying, turns real-time
 * off and passes the finished animation name to OnSpineAnimComplete. IsPlay guards against
 * overlapping plays.
 */
using UnityEngine;
using Spine.Unity;

namespace SelvaTec.Component
{
    public class SpineEffectBase : MonoBehaviour
    {
        public SkeletonAnimation SpineAnim;
        public delegate void SpineEffectBaseDelegate();
        public event SpineEffectBaseDelegate OnEffectCompleteEvent;
        protected string AnimName;

        private bool isPlaying = false;

        private void Start()
        {
            // Init runs here in Start, so AnimName is set only from the object's first frame on.
            Init();
            if(SpineAnim != null)
            {
                SpineAnim.AnimationState.Complete += AnimationState_Complete;
            }
        }

        private void AnimationState_Complete(global::Spine.TrackEntry trackEntry)
        {
            isPlaying = false;
            SpineAnim.SetRealtime(false);
            OnSpineAnimComplete(SpineAnim.AnimationName);
        }

        protected virtual void Init()
        {

        }

        protected virtual void OnSpineAnimComplete(string playAnimName)
        { }

        public bool IsPlay
        {
            get
            {
                return isPlaying;
            }
        }

        public void Play(bool isRealTime, SpineEffectBaseDelegate e = null)
        {
            if(isPlaying == false)
            {
                isPlaying = true;
                SpineAnim.SetRealtime(isRealTime);
                SpineAnim.AnimationState.SetAnimation(0, AnimName, false); 
            }
        }
        public void Play(Vector3 p, bool isRealTime, SpineEffectBaseDelegate e = null)
        {
            // Places the effect 0.1 forward in z before playing. The position changes even when a
            // play is already running and the rest of the call is ignored.
            this.transform.position = new Vector3(p.x , p.y , p.z - 0.1f);
            
            Play(isRealTime, e);
           
        }

    }
}
