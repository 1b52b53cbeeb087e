/*
 * Plays a skill's Spine animation in the mode set by PlayType when the object starts. Every Spine
 * event is relayed as OnAttackEvent, and the end is reported through OnAnimCompleteEvent. ONCE
 * ends on the animation's Complete callback, and TIME loops for LiveTime seconds and then reports.
 * LOOP never reports an end. FIRST_RUN_AND_LOOP plays once and then calls FirstRunAfter. IsPlay
 * turns false only when ONCE or TIME finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using SelvaTec.Common;
using SelvaTec.Save;

public class SkillAnimBase : MonoBehaviour {

    public SkeletonAnimation SpineAnim;
    [SpineAnimation]
    public string AnimName;

    public enum PLAY_TYPE {
        ONCE,
        TIME,
        LOOP,
        FIRST_RUN_AND_LOOP
    }

    public PLAY_TYPE PlayType;

    [Header("반복시간 : 초단위")]
    public float LiveTime;

    bool isPlay;

    public delegate void SkillAnimDelegate(SkillAnimBase anim);
    public event SkillAnimDelegate OnAttackEvent;
    public event SkillAnimDelegate OnAnimCompleteEvent;

    public bool StartSoundPlay;
    public AudioSource Sound;

    // Use this for initialization
    void Start() {
        SpineAnim.AnimationState.Event += AnimationState_Event;
        isPlay = true;
        switch (PlayType) {
            case PLAY_TYPE.ONCE:
                SpineAnim.AnimationState.Complete += AnimationState_Complete;
                SpineAnim.AnimationState.SetAnimation(0, AnimName, false);
                break;
            case PLAY_TYPE.TIME:
                StartCoroutine("TimeChecker");
                break;
            case PLAY_TYPE.LOOP:
                SpineAnim.AnimationState.SetAnimation(0, AnimName, true);
                break;
            case PLAY_TYPE.FIRST_RUN_AND_LOOP:
                SpineAnim.AnimationState.Complete += AnimationStateRunAndLoop_Complete;
                SpineAnim.AnimationState.SetAnimation(0, AnimName, false);
                break;
        }

        if (StartSoundPlay && SetupData.Instance.EffectPlay && Sound != null) {
            Sound.Play();
        }
    }

    /// <summary>
    /// Replays the animation once without looping. Only ONCE mode has the Complete handler attached
    /// that reports its end.
    /// </summary>
    public void Play() {
        if (SetupData.Instance.EffectPlay && Sound != null) {
            Sound.Play();
        }
        isPlay = true;
        SpineAnim.AnimationState.SetAnimation(0, AnimName, false);
    }

    public void SetSize (float s) {
        SpineAnim.gameObject.transform.localScale = new Vector3(s, s, s);
    }

    IEnumerator TimeChecker() {
        isPlay = true;
        SpineAnim.AnimationState.SetAnimation(0, AnimName, true);
        // The coroutine does not stop the looping animation, so the animation keeps running after
        // the end is reported.
        yield return new WaitForSeconds(LiveTime);
        isPlay = false;
        if (OnAnimCompleteEvent != null) {
            OnAnimCompleteEvent(this);
        }
    }

    /// <summary>
    /// Any Spine event on the track, whatever its name, is treated as the attack moment.
    /// </summary>
    private void AnimationState_Event(TrackEntry trackEntry, Spine.Event e) {
        if (OnAttackEvent != null) {
            OnAttackEvent(this);
        }
    }

    private void AnimationState_Complete(TrackEntry trackEntry) {
        isPlay = false;
        if (OnAnimCompleteEvent != null) {
            OnAnimCompleteEvent(this);
        }
    }

    private void AnimationStateRunAndLoop_Complete(TrackEntry trackEntry) {
        // Unsubscribed before FirstRunAfter so the hook runs once, even if the override then plays
        // a looping animation that completes repeatedly.
        SpineAnim.AnimationState.Complete -= AnimationStateRunAndLoop_Complete;
        FirstRunAfter();
    }

    public bool IsPlay {
        get {
            return isPlay;
        }
    }

    public void Show() {
        CommonUtil.SetActive(gameObject, true);
    }

    public void Hide() {
        CommonUtil.SetActive(gameObject, false);
    }

    /// <summary>
    /// Empty here. A subclass can override it to choose what plays after the first run in
    /// FIRST_RUN_AND_LOOP mode.
    /// </summary>
    protected virtual void FirstRunAfter() { }

}
