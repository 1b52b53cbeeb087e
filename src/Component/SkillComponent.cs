/*
 * Base for pooled Spine skill effects: Play moves the object to the target's x and y at z -2.5,
 * activates it and starts PlayAniName. Hide deactivates it and returns it under the parent given
 * to Init. A LoopTime of zero or below plays once and hides when Spine reports completion; a
 * positive LoopTime loops and hides after that many seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;
using Spine.Unity;

namespace SelvaTec.Component {
    public class SkillComponent : MonoBehaviour {
        public SkeletonAnimation SpineAnim;
        [global::Spine.Unity.SpineAnimation]
        public string PlayAniName;
        [Header("초단위 반복시간, 0 : 한번, -1 : 무제한")]
        public float LoopTime;

        void Start() {
            if(SpineAnim != null) {
                SpineAnim.AnimationState.Complete += AnimationState_Complete;
            }
        }

        private void AnimationState_Complete(global::Spine.TrackEntry trackEntry) {
            // When looping, Complete fires at the end of every loop and is ignored here; the
            // LoopCheck coroutine ends the effect instead.
            if(LoopTime <= 0) {
                Hide();
            }
        }

        private bool isPlay = false;
        public bool IsPlay { get { return isPlay; } }

        private GameObject BaseView;
        private GameObject PlayView;

        public void Init(GameObject b) {
            this.BaseView = b;
            Hide();
        }

        public void Play(GameObject obj) {
            // A call while already playing is ignored; isPlay stays true until Hide, which is what
            // pool lookups check.
            if (!isPlay) {
                isPlay = true;
                PlayView = obj;
                this.gameObject.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, -2.5f);

                InitPlay();

                // Stops a timer left from an earlier looping play so it cannot hide this new one
                // early.
                StopCoroutine("LoopCheck");

                CommonUtil.SetActive(this.gameObject, true);
                if(LoopTime <= 0) {
                    SpineAnim.AnimationState.SetAnimation(0, PlayAniName, false);
                } else {
                    SpineAnim.AnimationState.SetAnimation(0, PlayAniName, true);

                    StartCoroutine("LoopCheck");
                }
            }
        }

        private IEnumerator LoopCheck() {
            yield return new WaitForSeconds(LoopTime);
            Hide();
        }

        public void Stop() {
            Hide();
        }

        protected virtual void InitPlay() {

        }

        public void Hide() {
            isPlay = false;
            if(BaseView != null) {
                this.gameObject.transform.SetParent(BaseView.transform, false);
            }
            CommonUtil.SetActive(this.gameObject, false);
        }
    }
}
