/*
 * Plays a hero's grade-up display. Show records the old and new grade, sets the face and stars for
 * the old grade, and makes the panel visible. OnStarEffect then plays the star sound and particle
 * and redraws the stars for the new grade. OnEffectComplete waits one second, raises
 * OnGradeEffectCompleteEvent and hides the panel. Grades fall into tiers of five, each with its
 * own star and border sprites, and grades of 20 or more show the master view instead of stars.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Game.Component
{
    public class LevelUPEffectManager : MonoBehaviour
    {
        public delegate void LevelUpEffectDelegate();

        public UnityEngine.UI.Image FaceImg;
        public UnityEngine.UI.Image FaceBorderImg;
        public UnityEngine.UI.Image[] StarImg;
        public GameObject MasterView;
        public Text ClassText;
        public Image StarEffectImg;
        public ParticleSystem StarEffectParticle;
        public UnityEngine.Sprite[] FaceSprite;
        public UnityEngine.Sprite[] FaceBorderSprite;
        public UnityEngine.Sprite[] StarSprite;

        private CommonData.HERO hero;
        private int oldGrade;
        private int newGrade;

        /// <summary>
        /// Created once and reused by every HideDelay run.
        /// </summary>
        private WaitForSeconds hideTime = new WaitForSeconds(1f); 

        public event LevelUpEffectDelegate OnGradeEffectCompleteEvent;

        public void Show(CommonData.HERO h, int og, int ng)
        {
            // Turned off first so that OnStarEffect can start the particle again.
            SetStarEffectParticle(false);

            hero = h;
            oldGrade = og;
            newGrade = ng;
            // GetStarGrade also sets the border sprite. initDisplay then calls it again for the
            // old grade, so the border shows the old tier until OnStarEffect.
            StarEffectImg.sprite = GetStarGrade(newGrade);

            initDisplay();
            Show();
        }

        private void initDisplay()
        {
            // Only the three listed heroes change the face; any other value keeps the previous
            // sprite.
            switch (hero)
            {
                case CommonData.HERO.KNIGHT:
                    FaceImg.sprite = FaceSprite[0];
                    break;
                case CommonData.HERO.ARCHER:
                    FaceImg.sprite = FaceSprite[1];
                    break;
                case CommonData.HERO.WIZARD:
                    FaceImg.sprite = FaceSprite[2];
                    break;
            }

            ClassText.text = Lang.Language.Instance.Hero(hero);
            SetGradeView(oldGrade);
        }

        // 별 표시 
        private void ShowStar(int idx, bool isShow = true)
        {
            // Out-of-range indices are ignored, so if StarImg has fewer than five entries the
            // extra stars are simply not shown.
            if(0 <= idx && idx < StarImg.Length)
            {
                CommonUtil.SetActive(StarImg[idx].gameObject, isShow);
            }
        }


        // 강화도 별 이미지 표시
        private void SetGradeView(int grade)
        {
            Sprite spr = GetStarGrade(grade);

            // The master view is hidden and every star is cleared and given the tier sprite, so
            // each call draws from a blank state.
            CommonUtil.SetActive(MasterView, false);
            // 보이기전 가장 빛나는 별로 
            for (int i = 0, iLen = StarImg.Length; i < iLen; ++i)
            {
                ShowStar(i, false);
                if (spr != null)
                {
                    StarImg[i].sprite = spr;
                    StarImg[i].SetNativeSize();
                }
            }

            // Within a tier, the grade's remainder by 5 sets how many stars show (1 to 5) using
            // fixed slot patterns: 1 shows slot 0, 2 shows slots 1–2, 3 shows 0–2, 4 shows 1–4 and
            // 5 shows 0–4. E.g. grade 7 shows three stars in slots 0–2. Any grade outside 0–19
            // falls to the master view.
            switch (grade)
            {
                case 0:
                case 5:
                case 10:
                case 15:
                    ShowStar(0);
                    break;
                case 1:
                case 6:
                case 11:
                case 16:
                    ShowStar(1);
                    ShowStar(2);
                    break;
                case 2:
                case 7:
                case 12:
                case 17:
                    ShowStar(0);
                    ShowStar(1);
                    ShowStar(2);
                    break;
                case 3:
                case 8:
                case 13:
                case 18:
                    ShowStar(1);
                    ShowStar(2);
                    ShowStar(3);
                    ShowStar(4);
                    break;
                case 4:
                case 9:
                case 14:
                case 19:
                    ShowStar(0);
                    ShowStar(1);
                    ShowStar(2);
                    ShowStar(3);
                    ShowStar(4);
                    break;
                default:
                    CommonUtil.SetActive(MasterView,true);
                    break;
            }
        }

        /// <summary>
        /// Picks the tier by grade in steps of five and sets the border as a side effect. Master
        /// grades get the fifth border but reuse the fourth star sprite, and a negative grade lands
        /// in the first tier.
        /// </summary>
        private Sprite GetStarGrade(int grade)
        {
            Sprite spr = null;
            if (grade < 5)      // STAR1 ~ 4
            {
                FaceBorderImg.sprite = FaceBorderSprite[0];
                spr = StarSprite[0];
            }
            else if(grade < 10)     // STAR5 ~ 9
            {
                FaceBorderImg.sprite = FaceBorderSprite[1];
                spr = StarSprite[1];
            }
            else if(grade < 15)     // STAR10 ~ 14
            {
                FaceBorderImg.sprite = FaceBorderSprite[2];
                spr = StarSprite[2];
            }
            else if(grade < 20)     // STAR15 ~ 19
            {
                FaceBorderImg.sprite = FaceBorderSprite[3];
                spr = StarSprite[3];
            } else // MASTER
            {
                FaceBorderImg.sprite = FaceBorderSprite[4];
                spr = StarSprite[3];
            }
            return spr;
        }

        public void OnStarEffect()
        {
            SoundManager.Instance.Play(SoundManager.SOUND.STAR_EFFECT);

            SetStarEffectParticle(true);
            SetGradeView(newGrade);
        }

        public void OnEffectComplete()
        {
                // Started by name, so the coroutine method must stay named HideDelay.
                StartCoroutine("HideDelay");
        }

        IEnumerator HideDelay()
        {
            yield return hideTime;
            if (OnGradeEffectCompleteEvent != null)
            {
                // Raised before the panel hides.
                OnGradeEffectCompleteEvent();
            }
            Hide();
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        private void SetStarEffectParticle(bool isShow)
        {
            if (isShow)
            {
                // Starts the particle only when it was inactive, so repeated calls while it runs
                // do not restart it.
                if (StarEffectParticle.gameObject.activeSelf == false)
                {
                    CommonUtil.SetActive(StarEffectParticle.gameObject, true);
                    StarEffectParticle.Play();
                }
            } else
            {
                if (StarEffectParticle.gameObject.activeSelf == true)
                {
                    CommonUtil.SetActive(StarEffectParticle.gameObject, false);
                }
            }
        }
    }
}
