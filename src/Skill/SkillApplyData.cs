/*
 * Tracks one skill's effect on a hero: its ActiveTime, whether it has entered a blank phase, and
 * the icon object that shows it. The constructor and UpdateSkill take ActiveTime from the skill.
 * They halve it for SILENT on a wizard and lengthen AIMING_ATTACK by the pet's aiming-time
 * ability. AddSkillTime extends it, and SetBlank switches the icon's StateManager to its blank
 * display once.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Skill {
    public class SkillApplyData {

        public float ActiveTime;
        public float BlankTime;

        /// <summary>
        /// Set by SetBlank and reset by UpdateSkill. Only types flagged isBlankIcon can set it to
        /// true.
        /// </summary>
        public bool isBlank;

        public bool isBlankIcon;

        public GameObject EffectView;
        public SkillBase Skill;
        public CommonData.HERO hero;

        public SkillApplyData (CommonData.HERO h, SkillBase s) {
            this.Skill = s;
            hero = h;
            Init();
        }

        private void Init() {
            ActiveTime = Skill.SkillActiveTime;
            switch (Skill.SkillType) {
                case CommonData.SKILL_TYPE.ATTACK_SPEED_UP:
                case CommonData.SKILL_TYPE.ATTACK_POWER_UP:
                case CommonData.SKILL_TYPE.ATTACK_SPEED_DOWN:
                case CommonData.SKILL_TYPE.ATTACK_POWER_DOWN:
                case CommonData.SKILL_TYPE.DEFENCE_UP:
                case CommonData.SKILL_TYPE.CRITICAL_UP:
                    // The buff and debuff types get a blank phase. BlankTime is set only here and
                    // UpdateSkill leaves it alone.
                    isBlankIcon = true;
                    BlankTime = 5f;
                    break;
                case CommonData.SKILL_TYPE.SILENT:
                    if (hero == CommonData.HERO.WIZARD) {
                        ActiveTime = Skill.SkillActiveTime * 0.5f;
                    }
                    break;
                case CommonData.SKILL_TYPE.AIMING_ATTACK:
                    float at = HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.AIMING_TIME);
                    if (at > 0) {
                        // The ability is a fraction: a 10-second skill with at = 0.2 gets an
                        // ActiveTime of 12.
                        ActiveTime += ActiveTime * at;
                    }
                    break;
            }
        }

        public void SetIcon (GameObject iconObj) {
            EffectView = iconObj;
        }

        /// <summary>
        /// Replaces the skill, restarts ActiveTime from it and releases the icon's blank display.
        /// isBlankIcon and BlankTime keep their constructor values.
        /// </summary>
        public void UpdateSkill(SkillBase s) {
            Skill = s;
            ActiveTime = s.SkillActiveTime;

            isBlank = false;
            if (isBlankIcon && EffectView != null) {
                StateManager sm = EffectView.GetComponent<StateManager>();
                if (sm != null) {
                    sm.SetBlankRelease();
                }
            }

            switch (Skill.SkillType) {
                case CommonData.SKILL_TYPE.SILENT:
                    if (hero == CommonData.HERO.WIZARD) {
                        ActiveTime = Skill.SkillActiveTime * 0.5f;
                    }
                    break;
                case CommonData.SKILL_TYPE.AIMING_ATTACK:
                    float at = HeroData.Instance.PetAbility(CommonData.EQUIPMENT_ABILITY.AIMING_TIME);
                    if (at > 0) {
                        ActiveTime += ActiveTime * at;
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds the new skill's time on top of the current ActiveTime, without the SILENT or
        /// AIMING_ATTACK adjustments.
        /// </summary>
        public void AddSkillTime(SkillBase s) {
            ActiveTime += s.SkillActiveTime;
        }

        public void SetBlank() {
            if (isBlankIcon && !isBlank) {
                isBlank = true;
                if (EffectView != null) {
                    StateManager sm = EffectView.GetComponent<StateManager>();
                    if (sm != null) {
                        sm.SetBlank();
                    }
                }
            }
        }

    }

}
