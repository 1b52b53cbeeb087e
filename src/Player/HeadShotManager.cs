using Spine;
using Spine.Unity;
using UnityEngine;
using SelvaTec.Component;

namespace SelvaTec.Player
{
    /// <summary>
    /// Apple set on a monster's head by the archer's head shot. It waits on its idle loop; Shot
    /// plays the hit or the miss and, when that animation ends, reports the result.
    /// </summary>
    public class HeadShotManager : MonoBehaviour
    {
        public SkeletonAnimation SpineAnim;
        public string IdleName = "Apple_Idle";
        public string SuccessName = "Apple_Hit";
        public string FailName = "Apple_Miss";

        private bool isSuccess = false;

        public delegate void HeadShotManagerDelegate(bool isSuccess);
        public event HeadShotManagerDelegate OnCompleteEvent;

        void Awake()
        {
            SpineAnim.AnimationState.Complete += AnimationState_Complete;
            SpineAnim.AnimationState.SetAnimation(0, IdleName, true);
        }

        public void Shot(bool isHead)
        {
            isSuccess = isHead;
            if (isHead)
            {
                SoundManager.Instance.Play(SoundManager.SOUND.APPLE_BOMB);
                SpineAnim.AnimationState.SetAnimation(0, SuccessName, false);
            }
            else
            {
                SpineAnim.AnimationState.SetAnimation(0, FailName, false);
            }
        }

        private void AnimationState_Complete(TrackEntry trackEntry)
        {
            string n = trackEntry.Animation.Name;
            if (SuccessName.Equals(n) || FailName.Equals(n))
            {
                if (OnCompleteEvent != null)
                {
                    OnCompleteEvent(isSuccess);
                }
            }
        }
    }
}
