/*
 * Drives a stage-title banner through an Animator. Show fills in the title and the level banner,
 * reads the level-up flag from StageData, and resets the GradeUp parameter. ShowComplete notifies
 * listeners and, after one second, plays either the level-up clip or the hide clip depending on
 * that flag. NewLevelHit plays a sound and a particle effect. HideComplete passes the flag to
 * listeners, stops the effect and deactivates the banner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Component {
    public class StageTitleManager : MonoBehaviour {
        public Animator Anim;
        public Text StageTitleText;
        public Image LevelBackImage;
        public Text LevelText;
        public Image NextLevelBackImage;
        public Text NextLevelText;
        public GameObject EffectView;
        public ParticleSystem EffectParticle;

        public delegate void StageTitleManagerDelegate();
        public event StageTitleManagerDelegate OnShowCompleteEvent;
        public delegate void StageTitleNewLevelDelegate(bool newLevel);
        public event StageTitleNewLevelDelegate OnHideCompleteEvent;


        /// <summary>
        /// Cached so every WaitPlay reuses one one-second delay object.
        /// </summary>
        private WaitForSeconds wait = new WaitForSeconds(1f);

        // 새로운 레벨을 가졌는지 확인하는 변수
        private bool isNewLevel; 

        public void Show(string title = "") {
            CommonUtil.SetActive(this.gameObject, true);
            StageTitleText.text = string.Format("{0}", title);
            // Captured at Show time, so WaitPlay and HideComplete use this copy even if StageData
            // changes later.
            isNewLevel = StageData.Instance.IsLevelEffect;
            setLevelView();
            Anim.SetInteger("GradeUp", 0);
        }

        public void Hide() {
            CommonUtil.SetActive(this.gameObject, false);
        }

        /// <summary>
        /// With a level-up, the new level goes on the Next widgets and lv - 1 on the current ones.
        /// Example: StageLevel 3 with the flag set shows 2 and 3; without it, only level 3 is set
        /// and the Next widgets keep their earlier contents.
        /// </summary>
        private void setLevelView() {
            int lv = StageData.Instance.StageLevel;
            if (isNewLevel) {
                setLevelTitle(lv, NextLevelText, NextLevelBackImage);
                setLevelTitle(lv - 1, LevelText, LevelBackImage);
            }
            else {
                setLevelTitle(lv, LevelText, LevelBackImage);
            }
        }

        private void setLevelTitle(int lv, Text levelText, Image levelBack) {
            Sprite ims = HeroResourceManager.Instance.LevelBanner(lv);
            // If no banner sprite exists for lv, the previous sprite and size remain, but the text
            // is still updated.
            if (ims != null) {
                levelBack.sprite = ims;
                levelBack.SetNativeSize();
            }
            levelText.text = StageData.Instance.GetLevelTitle(lv);
        }

        public void ShowComplete() {
            if (OnShowCompleteEvent != null) {
                OnShowCompleteEvent();
            }
            // Started by name, so this string must match the WaitPlay method name.
            StartCoroutine("WaitPlay");
        }
        IEnumerator WaitPlay() {
            yield return wait;
            if (isNewLevel) {
                Anim.Play("GradeUpDisplay");
            }
            else {
                Anim.Play("HideDisplay");
            }
        }

        public void NewLevelHit() {
            SoundManager.Instance.Play(SoundManager.SOUND.STAR_EFFECT);

            CommonUtil.SetActive(EffectView, true);
            EffectParticle.Play();
        }

        /// <summary>
        /// Listeners receive the captured flag before the effect stops and the object is
        /// deactivated.
        /// </summary>
        public void HideComplete() {
            if (OnHideCompleteEvent != null) {
                OnHideCompleteEvent(this.isNewLevel);
            }
            EffectParticle.Stop();
            CommonUtil.SetActive(EffectView, false);

            this.gameObject.SetActive(false);
        }
    }
}
