/*
 * Drives one skill slot on screen. SetSkill binds a hero and skill, hides the cover, countdown and
 * silence views, loads the icon into both the icon and its cover, then applies the lock or level
 * display and the cooldown. Each game tick runs UpdateState, which compares the skill's cooldown
 * end with SystemTimer time. It shrinks the cover's fill by the remaining share and writes
 * minutes, seconds and milliseconds into six digit images, and once the end has passed it makes
 * the skill active again. A tap reaches OnSkill, which raises OnSkillActEvent only for an
 * unlocked, active skill whose hero is not silenced, and otherwise plays the wait sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;
using SelvaTec.Player;
using SelvaTec.Skill;
using SelvaTec.Component.Engine;
using static SelvaTec.Common.CommonData;

namespace SelvaTec.Game.Component
{
    public class SkillIconManager : SelvaTecBehaviour
    {
        public Image SkillIcon;
        public GameObject SkillIconView;
        public Text SkillName;
        public GameObject SkillCover;
        public Image SkillCoverImage;
        public GameObject SilentView;
        public Text SilentText;
        public Image LockImage;
        public GameObject FeverEffectView;        

        public GameObject LevelView;
        public Text LevelText;

        public delegate void SkillIconDelegate(SkillBase skill);
        /// <summary>
        /// Raised by OnSkill with the bound skill; listeners perform the actual skill use.
        /// </summary>
        public event SkillIconDelegate OnSkillActEvent;

        [Header("스킬쿨타이머")]
        public GameObject CoolTimeView;
        /// <summary>
        /// Needs at least six images: indices 0-1 for minutes, 2-3 for seconds, 4-5 for
        /// milliseconds, as UpdateState passes them to SetNumber.
        /// </summary>
        public Image[] CoolTimeImage;

        private HeroManager Hero;
        private SkillBase skill;

        void Start()
        {
            // Registering reruns this on every language change, and the direct call sets the text
            // for the current language at start.
            CommonLang.Instance.AddLangChangeEvent(UpdateLanguageEvent);
            UpdateLanguageEvent();
        }

        void UpdateLanguageEvent()
        {
            SilentText.text = Language.Instance.UI_221;

            // The lock label is language-dependent, so it is rewritten here, while a level label
            // built from numbers is left as it is.
            if (skill != null && skill.State == CommonData.SKILL_STATE.LOCK)
            {
                LevelText.text = Language.Instance.UI_222;
            }
        }

        public void SetSkill(HeroManager h, SkillBase s, bool isSilent)
        {
            Hero = h;
            skill = s;
            
            CommonUtil.SetActive(SkillCover, false);
            CommonUtil.SetActive(CoolTimeView, false);
            CommonUtil.SetActive(SilentView, false);

            if (s != null)
            {
                // IconPath is only tested for null; the sprite itself is looked up by SkillType,
                // and a null result keeps whatever sprite was there before.
                if(s.IconPath != null)
                {
                    var icon = HeroResourceManager.Instance.SkillIcon(s.SkillType);
                    if (icon != null)
                    {
                        SkillIcon.sprite = icon;
                        SkillCoverImage.sprite = icon;
                    }

                    CommonUtil.SetActive(SkillIconView,true);
                }
                SkillName.text = skill.Name;
            }
            else
            {
                // With no skill, SkillLevelCheck and UpdateState both do nothing, so the slot
                // shows just the hidden icon.
                CommonUtil.SetActive(SkillIcon.gameObject, false);
            }

            SkillLevelCheck(isSilent);

            UpdateState();
        }

        
        public void UpdateSkillState(bool isSilent)
        {
            SkillLevelCheck(isSilent);
        }        

        private void SkillLevelCheck(bool isSilent)
        {
            if (skill != null)
            {                
                // A locked skill shows a full cover, the lock image and the lock label instead of
                // a level.
                if (skill.State == CommonData.SKILL_STATE.LOCK)     // 잠김
                {
                    CoolTimeView.SetActive(false);
                    SkillCover.SetActive(true);
                    CommonUtil.SetActive(CoolTimeView, true);
                    LockImage.gameObject.SetActive(true);
                    SkillCoverImage.fillAmount = 1;
                    LevelText.text = Language.Instance.UI_222;
                }
                else     // 활성
                {
                    CoolTimeView.SetActive(true);
                    SkillCover.SetActive(false);
                    CommonUtil.SetActive(CoolTimeView, false);
                    LockImage.gameObject.SetActive(false);
                    LevelText.text = $"Lv.{skill.SkillLevel}";

                    // SilentView follows isSilent here, so a refresh through UpdateSkillState
                    // also hides it once silence ends.
                    if (isSilent)
                    {
                        SilentView.SetActive(true);
                    }
                    else
                    {
                        SilentView.SetActive(false);
                    }
                }                
            }
        }        

        private void UpdateState()
        {            
            if (skill != null)
            {
                // Cooldown display runs only for unlocked skills, and only while ActiveState is
                // COOL.
                if (skill.State != CommonData.SKILL_STATE.LOCK)     // 1차 잠금 
                {
                    if (skill.ActiveState == CommonData.SKILL_ACTIVE_STATE.COOL)
                    {
                        DateTime nTime = SystemTimer.Instance.DateTime;
                        TimeSpan time = skill.CoolEndTime - nTime;
                                                
                        // A negative span means the end time has passed; at exactly zero the
                        // countdown stays for one more tick and shows zeros.
                        if (time.TotalSeconds < 0)
                        {        // 쿨타임 종료
                            skill.SetStateActive();

                            SkillCover.SetActive(false); 
                            CommonUtil.SetActive(CoolTimeView, false); 
                        }
                        else
                        {      // 쿨타임중                     
                            // The cover is hidden when a cooldown starts, so the first cooldown
                            // tick resets it to full and shows it together with the countdown.
                            if (SkillCover.activeSelf == false)
                            {
                                SkillCoverImage.fillAmount = 1;   
                                SkillCover.SetActive(true);
                                CommonUtil.SetActive(CoolTimeView, true);
                            }
                            
                            // The fill is the remaining share of the cooldown; for example, 5
                            // seconds left with ApplySkillCoolTime 20 gives 0.25.
                            float ratio = (float)(time.TotalSeconds / skill.ApplySkillCoolTime);
                            SkillCoverImage.fillAmount = ratio;

                            SetNumber(time.Minutes, 0, 1);
                            SetNumber(time.Seconds, 2, 3);
                            SetNumber(time.Milliseconds / 10, 4, 5);
                        }
                    }

                }
                else
                {                    
                    CommonUtil.SetActive(CoolTimeView, false);
                }
            }
        }

        /// <summary>
        /// Takes the first two entries of Util.DigitArr(t) for images n1 and n2. When only one
        /// entry comes back, a zero is placed in front, so 7 shows as 0 and 7.
        /// </summary>
        private void SetNumber(int t, int n1, int n2)
        {
            int [] number = Util.DigitArr(t);

            if (number.Length >= 2)
            {
                CoolTimeImage[n1].sprite = HeroResourceManager.Instance.TimeNumber(number[0]);
                CoolTimeImage[n2].sprite = HeroResourceManager.Instance.TimeNumber(number[1]);
            }
            else
            {
                CoolTimeImage[n1].sprite = HeroResourceManager.Instance.TimeNumber(0);
                CoolTimeImage[n2].sprite = HeroResourceManager.Instance.TimeNumber(number[0]);
            }

            // Digit sprites can differ in size, so each image is resized to its new sprite.
            CoolTimeImage[n1].SetNativeSize();
            CoolTimeImage[n2].SetNativeSize();
        }

        /// <summary>
        /// Clears a running cooldown at once for an unlocked skill. It reads skill without a null
        /// check, so SetSkill must have bound one first.
        /// </summary>
        public void InitCoolTime()
        {
            if (skill.State != SKILL_STATE.LOCK)
            {
                skill.InitCoolTime();
                SkillCover.SetActive(false);
                CommonUtil.SetActive(CoolTimeView, false);
            }
        }

        protected override void GameUpdateProc()
        {
            UpdateState();
        }

        public void OnSkill()
        {
            if (skill != null)
            {
                if (skill.State != CommonData.SKILL_STATE.LOCK)
                {
                    if (skill.ActiveState == CommonData.SKILL_ACTIVE_STATE.ACTIVE)      // 쿨타임 종료 
                    {
                        // Silence is read from the hero at tap time, separately from the isSilent
                        // flag used for the display.
                        if (!Hero.IsSilent)
                        {
                            OnSkillActEvent?.Invoke(skill);
                        }
                        else
                        {
                            SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
                        }
                    }
                    else
                    {
                        // A tap during cooldown makes no sound while the hero's fever state is
                        // FEVER.
                        if(CommonState.FeverState(Hero.HeroType) != CommonData.FEVER_STATE.FEVER)
                            SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
                    }                   
                }
                else
                {
                    SoundManager.Instance.Play(SoundManager.SOUND.WAIT);
                }
            }
        }

        public void SetFeverEffect(bool isShow)
        {
            if(FeverEffectView != null)
            {
                if (isShow) {
                    // The view is switched only when its state differs from the one requested, so
                    // repeated calls change nothing.
                    if (FeverEffectView.gameObject.activeSelf == false) {
                        FeverEffectView.gameObject.SetActive(true);
                    }
                } else {
                    if (FeverEffectView.gameObject.activeSelf == true) {
                        FeverEffectView.gameObject.SetActive(false);
                    }                    
                }
            }           
        }
    }
}
