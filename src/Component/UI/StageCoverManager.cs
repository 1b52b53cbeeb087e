/*
 * Plays a full-screen stage cover whose Animator is driven by the integer parameter "State",
 * tracked in AnimState. The value is 0 while idle. FadeIn and FadeOut each pick one of two states
 * depending on whether the cover was idle when they were called. FadeOut also fills the loading
 * and game tip texts and cancels a pending delayed FadeIn. The completion methods raise the
 * matching events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Lang;
using UnityEngine.UI;
namespace SelvaTec.Component.UI
{
    public class StageCoverManager : MonoBehaviour
    {
        public Animator Anim;
        public Text TitleText;
        public Text TipText;
        public Text LoadTipText;
        private int AnimState;


        public delegate void StageCoverManagerDelegate();
        public event StageCoverManagerDelegate OnFadeInCompleteEvent = null;
        public event StageCoverManagerDelegate OnFadeOutCompleteEvent = null;




        public void FadeIn()
        {
            CommonUtil.SetActive(gameObject, true);
            StartCoroutine("FadeInDelay");
        }

        IEnumerator FadeInDelay()
        {
            // FadeIn waits two seconds first; if FadeOut runs during the wait it stops this
            // coroutine, so this fade-in never starts.
            yield return new WaitForSeconds(2);
            if (AnimState == 0)
            {
                AnimState = 1;
                Anim.SetInteger("State", AnimState);
            }
            else
            {
                // Reached when the cover was not idle, e.g. FadeOut set 2 and a later FadeIn then
                // picks 4.
                AnimState = 4;
                Anim.SetInteger("State", AnimState);
            }
        }


        public void FadeOut()
        {
            LoadTipText.text = Language.Instance.MESSAGE_118;
            TipText.text = GameTipManager.Instance.Tip;
        
            StopCoroutine("FadeInDelay");
            CommonUtil.SetActive(gameObject, true);
            if (AnimState == 0)
            {
                AnimState = 2;
                Anim.SetInteger("State", AnimState);
            }
            else
            {
                AnimState = 3;
                Anim.SetInteger("State", AnimState);
            }
        }

        public void Hide()
        {
            AnimState = 0;
            gameObject.SetActive(false);
        }


        public void OnFadeInComplete()
        {
            if (OnFadeInCompleteEvent != null)
            {
                OnFadeInCompleteEvent();
            }
            // Resetting to 0 lets the next FadeIn or FadeOut choose the states used for an idle
            // cover.
            AnimState = 0;
            gameObject.SetActive(false);
        }

        public void OnFadeOutComplete()
        {
            if (OnFadeOutCompleteEvent != null)
            {
                OnFadeOutCompleteEvent();
            }
        }
    }
}
