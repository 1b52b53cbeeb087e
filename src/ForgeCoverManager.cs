/*
 * A full-screen cover used during forging effects: Show stores a key, plays the fade sound and
 * activates the object. FadeIn sets the animator's FadeIn flag. Each completion call passes the
 * stored key to its subscribers, and fade-in completion also clears IsPlay and deactivates the
 * cover.
 */
using UnityEngine;

namespace SelvaTec
{
    namespace Game
    {
        namespace Component
        {
            public class ForgeCoverManager : MonoBehaviour
            {
                public delegate void OnForgeCoverManagerDelegate(string k);
                public event OnForgeCoverManagerDelegate OnFadeOutCompleteEvent;
                public event OnForgeCoverManagerDelegate OnFadeInCompleteEvent;

                public Animator Anim;

                /// <summary>
                /// Key from the latest Show; it is returned unchanged with both completion events.
                /// </summary>
                private string fadeKey;
                /// <summary>
                /// Set by Show and cleared only when OnFadeInComplete runs.
                /// </summary>
                private bool isPlay;

                public void Show(string k)
                {
                    isPlay = true;
                    this.fadeKey = k;
                    SelvaTec.Component.SoundManager.Instance.Play(SelvaTec.Component.SoundManager.SOUND.WEAPON_FADE_IN);
                    Common.CommonUtil.SetActive(gameObject, true);
                }

                public void FadeIn()
                {
                    Anim.SetBool("FadeIn", true);
                }

                public void OnFadeOutComplete()
                {
                    if(OnFadeOutCompleteEvent != null)
                    {
                        OnFadeOutCompleteEvent(this.fadeKey);
                    }
                }

                public void OnFadeInComplete()
                {
                    if(OnFadeInCompleteEvent != null)
                    {
                        OnFadeInCompleteEvent(this.fadeKey);
                    }
                    this.isPlay = false;
                    // Deactivated after subscribers run, so handlers still see the cover active.
                    Common.CommonUtil.SetActive(gameObject, false);
                }

                public bool IsPlay
                {
                    get { return this.isPlay; }
                }
            }
        }
    }
}
