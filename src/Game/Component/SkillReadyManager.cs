/*
 * Queues skills waiting to show a ready notice and shows them one at a time, using the first
 * skill's icon. SetSkill adds to the queue but starts the display only when the queue was empty.
 * OnReadyComplete removes the shown skill and moves on to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Lang;

namespace SelvaTec.Game.Component
{
    public class SkillReadyManager : MonoBehaviour
    {
        public Animator Anim;
        public UnityEngine.UI.Image IconImage;
        public Text ReadyText;
       
        private List<Skill.SkillBase> readyList;
        
        void Start()
        {
            LanguageChangeEvent();
            // The localized label is set now and refreshed on every language change; the panel
            // starts hidden.
            CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
            CommonUtil.SetActive(this.gameObject, false);
        }

        private void LanguageChangeEvent()
        {
            ReadyText.text = Language.Instance.UI_151;
        }

        public void SetSkill(Skill.SkillBase s)
        {
            if(readyList == null)
            {
                readyList = new List<Skill.SkillBase>();
            }

            readyList.Add(s);

            // Only the first entry starts the display; later ones wait for OnReadyComplete.
            if(readyList.Count == 1)
            {
                InitSkill();
                CommonUtil.SetActive(this.gameObject, true);
            }
        }


        public void OnReadyComplete()
        {
            CommonUtil.SetActive(this.gameObject, false);
            // Needs at least one queued skill; with an empty or unset list this call throws.
            readyList.RemoveAt(0);
            if(readyList.Count!=0)
            {
                InitSkill();
                
            }
        }

        private void InitSkill()
        {
            Skill.SkillBase s = readyList[0];
            Sprite spr = HeroResourceManager.Instance.SkillIcon(s.SkillType);
            // With no icon, the previous sprite stays.
            if(spr != null)
            {
                IconImage.sprite = spr;
                IconImage.SetNativeSize();
            }
            CommonUtil.SetActive(this.gameObject, true);

        }
    }
   
}
