/*
 * Shows or hides the intro object and plays one sound per hero from OnKnight, OnArcher or
 * OnWizard. It raises OnCompleteEvent from SetComplete, which also plays CompleteAni, or from
 * OnComplete, which does not.
 */
using UnityEngine;
using SelvaTec.Common;

public class IntroActionManager : MonoBehaviour {
    public Animator Anim;

    public AudioSource WarriorSound;
    public AudioSource ArcherSound;
    public AudioSource WizardSound;
    public delegate void IntroActionManagerDelegate();
    public event IntroActionManagerDelegate OnCompleteEvent;

    public void Show() {
        CommonUtil.SetActive(this.gameObject, true);
    }
    public void Hide() {
        CommonUtil.SetActive(this.gameObject, false);
    }

    public void SetComplete() {
        Anim.Play("CompleteAni");
        if (OnCompleteEvent != null) {
            OnCompleteEvent();
        }
    }

    public void OnKnight() {
        WarriorSound.Play();
    }

    public void OnArcher() {
        ArcherSound.Play();
    }

    public void OnWizard() {
        WizardSound.Play();
    }

    public void OnComplete() {
        if (OnCompleteEvent != null) {
            OnCompleteEvent();
        }
    }
}
