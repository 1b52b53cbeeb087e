/*
 * Raises OnFadeOutCompleteEvent when OnFadeOutComplete is called; FrontNewDirector then hides the
 * cover and plays Pop.
 */
using UnityEngine;
using SelvaTec.Api;
using SelvaTec.Component;
using SelvaTec.Common;

public class FrontNewCover : UIBaseView {
    public delegate void FrontNewCoverDelegate();
    public event FrontNewCoverDelegate OnFadeOutCompleteEvent;
    public void OnFadeOutComplete() {
        if (OnFadeOutCompleteEvent != null) {
            OnFadeOutCompleteEvent();
        }
    }
}
