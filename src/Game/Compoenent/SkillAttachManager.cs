/*
 * Lets the player put a pending skill into one of a hero's numbered skill slots. Show stores the
 * hero and the skill, paints every slot from the hero's AttachedSkill list and opens the panel.
 * OnSkillAttach then repaints the chosen slot, passes the skill to Hero.SetSkill and closes the
 * panel. SkillIcon and SkillName are parallel arrays indexed by slot number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Player;
using SelvaTec.Skill;

namespace SelvaTec.Game.Compoenent
{
    public class SkillAttachManager : MonoBehaviour
    {
        public Image[] SkillIcon;
        public Text[] SkillName;
        private HeroManager Hero;
        private SkillBase Skill;
        // Use this for initialization
        void Start()
        {

        }

        public void Show(HeroManager h, SkillBase s)
        {
            this.Hero = h;
            this.Skill = s;
            LoadSKillIcon();
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Does nothing once the pending skill has been cleared, so a second slot click after
        /// attaching has no effect. LoadSKillIcon has to run before Skill is set to null, because
        /// it paints the slot from Skill.
        /// </summary>
        public void OnSkillAttach(int idx)
        {
            if (this.Skill != null)
            {
                LoadSKillIcon(idx);
                Hero.SetSkill(idx, this.Skill);
                this.Skill = null;
                Hide();
            }
        }

        private void LoadSKillIcon(int idx = -1)
        {
            if (idx == -1)
            {
                List<SkillBase> skills = Hero.AttachedSkill;
                for (int i = 0, count = skills.Count; i < count; i++)
                {
                    SkillBase skill = skills[i];
                    setSkillIcon(i, skill);
                }
            }
            else if (idx < SkillIcon.Length)
            {
                // If the pending skill already sits in another slot, that list entry is set to
                // null and its icon hidden, so the skill shows in one slot only. For example,
                // moving it from slot 0 to slot 2 empties slot 0 first.
                List<SkillBase> skills = Hero.AttachedSkill;
                for (int i = 0, count = skills.Count; i < count; i++)
                {
                    SkillBase skill = skills[i];
                    if (skill == this.Skill)
                    {
                        skills[i] = null;
                        setSkillIcon(i);
                        break;
                    }
                }
                setSkillIcon(idx, this.Skill);
            }
        }

        private void setSkillIcon(int idx, SkillBase s = null)
        {
            Image icon = SkillIcon[idx];
            if (s != null)
            {
                if (s.IconPath != null)
                {
                    icon.sprite = Resources.Load<Sprite>(s.IconPath);
                    icon.SetNativeSize();
                    icon.gameObject.SetActive(true);
                }
                Text sname = SkillName[idx];
                sname.text = s.Name;
            }
            else
            {
                icon.gameObject.SetActive(false);
            }
        }

        public void OnClose()
        {
            this.gameObject.SetActive(false);
        }
    }
}
