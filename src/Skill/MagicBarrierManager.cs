/*
 * Runs a Spine-animated barrier through its spawn, ready, open, idle and close animations. It
 * switches BarrierView's hit collider on only while the wall is up. Show starts the cycle, and
 * each animation's Complete callback picks the next one. A mouse click in the ready state raises
 * the wall. The wall drops when BarrierView reports a hit or after a half-second timer. Start must
 * run before Show, or the spawn animation completes with no callback to move it on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Skill {

    public class MagicBarrierManager : MonoBehaviour {

        public SkeletonAnimation SpineAnim;
        public MagicBarrierHitManager BarrierView;

        const string B_SPAWN = "Wall_Ready1";
        const string B_GUARD_READY = "Wall_Ready2";
        const string B_WALL_OPEN = "Wall_Open";
        const string B_WALL_IDLE = "Wall_Idle";
        const string B_WALL_CLOSE = "Wall_Close";

        /// <summary>
        /// Only OnMouseDown reads this, so the wall can be raised only while the state is IDLE.
        /// </summary>
        BARRIER_STATE state;

        enum BARRIER_STATE {
            OPEN,
            IDLE,
            DEFENCE
        }

        public MagicBarrierManager() {
        }

        // Start is called before the first frame update
        void Start() {
            BarrierView.OnHitEvent += BarrierView_OnHitEvent;
            SpineAnim.AnimationState.Complete += AnimationState_Complete;
        }

        public void Show(int layer) {
            BarrierView.gameObject.layer = layer;
            BarrierView.Close();
            MOTION_SPAWN();
        }

        private void BarrierView_OnHitEvent() {
            MOTION_GUARD_CLOSE();
        }

        void SetMotion (string m, bool isLoop = false) {
            SpineAnim.AnimationState.SetAnimation(0, m, isLoop);
        }

        private void MOTION_SPAWN() {
            state = BARRIER_STATE.OPEN;
            SetMotion(B_SPAWN);
        }

        private void MOTION_GUARD_READY() {
            state = BARRIER_STATE.IDLE;
            SetMotion(B_GUARD_READY, true);
        }

        private void MOTION_GUARD_OPEN() {
            BarrierView.Open();
            state = BARRIER_STATE.DEFENCE;
            SetMotion(B_WALL_OPEN);
            SoundManager.Instance.Play(SoundManager.SOUND.BOSS5_GROUND);
        }

        private void MOTION_GUARD() {
            state = BARRIER_STATE.DEFENCE;
            SetMotion(B_WALL_IDLE, true);

            // Started by name so that MOTION_GUARD_CLOSE can stop it by the same string. If a hit
            // closes the wall first, the pending timer is cancelled.
            StartCoroutine("WallDefenceTimer");
        }

        private IEnumerator WallDefenceTimer() {
            yield return new WaitForSeconds(0.5f);
            MOTION_GUARD_CLOSE();
        }

        private void MOTION_GUARD_CLOSE() {
            BarrierView.Close();
            StopCoroutine("WallDefenceTimer");
            state = BARRIER_STATE.IDLE;
            SetMotion(B_WALL_CLOSE);
        }

        /// <summary>
        /// Dispatches on the current animation name, not on trackEntry. Wall_Ready1 and Wall_Close
        /// lead to the looping Wall_Ready2, and Wall_Open leads to the looping Wall_Idle.
        /// Completions of the looping animations match no branch and change nothing.
        /// </summary>
        private void AnimationState_Complete(TrackEntry trackEntry) {
            string n = SpineAnim.AnimationName;

            if (B_SPAWN.Equals(n)) {
                MOTION_GUARD_READY();
            } else if (B_WALL_OPEN.Equals(n)) {
                MOTION_GUARD();
            } else if (B_WALL_CLOSE.Equals(n)) {
                MOTION_GUARD_READY();
            }

        }

        private void OnMouseDown() {
            if (state == BARRIER_STATE.IDLE) {
                MOTION_GUARD_OPEN();
            }
        }

        public void Close() {
            MOTION_GUARD_CLOSE();
        }

    }

}
