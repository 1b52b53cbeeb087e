/*
 * Configures a HeroManager as the knight, a ground-range melee hero with no missile methods.
 * InitHero places the body parts, sets HeroType and the GROUND attack range, then loads stats and
 * the three skills from data keyed by that type. Weapons come from the Warrior equipment list, and
 * head and body armor from the save data, with auto-save switched off during attachment and one
 * Save afterwards. An attack start plays the attack sound effect.
 */
using UnityEngine;

namespace SelvaTec.Player.Hero
{
    /// <summary>
    /// 기사 캐릭터
    /// </summary>
    public class KnightManager : HeroManager
    {
        protected override void InitHero()
        {
            // Each part gets six values; in every call here the fourth and fifth are zero.
            SetMaskPos(new float[] { 0.206f, -0.284f, -0.002f, 0f, 0f, -75.14001f });
            SetHairPos(new float[] { 0.31f, 0.246f, -0.001f, 0f, 0f, 0f });
            SetWeaponPos(new float[] { 1.13f, -0.17f, 0.004f, 0f, 0f, -97.806f });
            SetBodyPos(new float[] { 0.11f, 0.005f, 0.002f, 0f, 0f, -81.71f });
            SetRightArm(new float[] { 0.368f, 0.051f, 0.001f, 0f, 0f, 141.83f });
            SetLeftArm(new float[] { 0.372f, 0.05f, 0.003f, 0f, 0f, 41.82f });
            SetRightLeg(new float[] { 0.225f, -0.062f, 0.003f, 0f, 0f, 112.89f });
            SetLeftLeg(new float[] { 0.194f, 0.118f, 0.003f, 0f, 0f, 64.6f });
            SetRightRunLeg(new float[] { 0.126f, 0.115f, 0.003f, 0f, 0f, 66.333f });

            // HeroType is set before InitStat, InitSkillList and the equipment steps because each
            // of them looks data up by it.
            HeroType = Common.CommonData.HERO.KNIGHT;
            attackRang = Common.CommonData.ATTACK_RANGE.GROUND;
            initTalk();
            InitStat();
            InitSkillList();
            // The three attach steps run with auto-save off; the explicit Save after re-enabling
            // it stores their combined result once.
            Save.HeroData.Instance.SetAutoSave(false);

            InitWeaponList();
            InitHeadList();
            InitBodyList();
            Save.HeroData.Instance.SetAutoSave(true);
            Save.HeroData.Instance.Save();
        }

        void initTalk()
        {
        }
        
        /// <summary>
        /// Clip names use the "Warrior_" prefix. No multi-attack or third special skill is set, and
        /// the attack clips are added without the 0.1 value the other heroes pass.
        /// </summary>
        protected override void InitSpineAnimName()
        {
            SetIdleName("Warrior_Idle");
            SetRunName("Warrior_Run");
            SetJumpName("Warrior_Jump");
            SetStateOverName("Warrior_Sick");
            SetSkillAttackName("Warrior_Skill1");
            SetSkillStateName("Warrior_Skill2");
            AddAttackName("Warrior_Attack1");
            AddAttackName("Warrior_Attack2");
            AddAttackName("Warrior_Attack3");
        }

        /// <summary>
        /// Without a balance entry for this hero, every stat keeps its earlier value; min_speed
        /// goes to AttackTerm and max_speed to SetMaxAttackSpeed.
        /// </summary>
        private void InitStat()
        {
            SelvaTec.Api.Data.Balance.BalanceHero m = Common.GameData.Instance.Hero(HeroType);
            if(m != null)
            {
                Str = m.str_base;
                StrGrow = m.str_up;
                Dex = m.dex_base;
                DexGrow = m.dex_up;
                Int = m.int_base;
                IntGrow = m.int_up;
                Power = m.power;
                DexPerSpeed = m.speed;
                AttackTerm = m.min_speed;
                SetMaxAttackSpeed(m.max_speed);
            }
        }

        /// <summary>
        /// Attached in order 0001, 0002, 0003, each built with this hero's type.
        /// </summary>
        private void InitSkillList()
        {
            Skill.Skill_0001 s = new Skill.Skill_0001(HeroType);
            Skill.Skill_0002 ss = new Skill.Skill_0002(HeroType);
            Skill.Skill_0003 sss = new Skill.Skill_0003(HeroType);
            AttachAndAddSkill(s);
            AttachAndAddSkill(ss);
            AttachAndAddSkill(sss);
        }

        /// <summary>
        /// Reads the Warrior list. The first entry always has MadeWeapon called on it, every
        /// ATTACHED entry is attached by index, and every entry's saved enchant level goes to
        /// AddEnchantCount; with nothing attached, index 0 is attached even if the list is empty.
        /// </summary>
        void InitWeaponList()
        {
            bool init = false;
            for (int i = 0, cnt = Common.EquipmentData.Instance.Warrior.weapon.Count; i < cnt; i++)
            {
                Item.Weapon.WeaponBase w = AddWeaponData(Common.EquipmentData.Instance.Warrior.weapon[i]);

                if(i == 0)
                {
                    w.MadeWeapon();
                }

                if (w.ItemState == Common.CommonData.ITEM_STATE.ATTACHED)
                {
                    AttachWeapon(i, false);
                    init = true;
                }

                int level = Save.HeroData.Instance.WeaponEnchantLevel(HeroType, w.WeaponCode);
                AddEnchantCount(level);
            }

            // 장착한 것이 없으면 0 장착
            if(init == false)
            {
                AttachWeapon(0, false);
            }
        }

        /// <summary>
        /// 머리 착용
        /// </summary>
        void InitHeadList()
        {
            // A saved head code of NONE falls back to the knight's starting head KH0001.
            Common.CommonData.ARMOR_CODE ac = Save.HeroData.Instance.GetAttachedHead(HeroType);
            if (ac == Common.CommonData.ARMOR_CODE.NONE)
            {
                AttachHeadAmor(Common.CommonData.ARMOR_CODE.ARMOR_KH0001, false);
            }
            else
            {
                AttachHeadAmor(ac, false);
            }
        }

        /// <summary>
        /// 몸 착용
        /// </summary>
        void InitBodyList()
        {
            // A saved body code of NONE falls back to the knight's starting body KB0001.
            Common.CommonData.ARMOR_CODE ac = Save.HeroData.Instance.GetAttachedBody(HeroType);
            if (ac == Common.CommonData.ARMOR_CODE.NONE)
            {
                AttachBodyAmor(Common.CommonData.ARMOR_CODE.ARMOR_KB0001, false);
            }
            else
            {
                AttachBodyAmor(ac, false);
            }
        }

        /// <summary>
        /// Each attack start plays the ATTACK effect sound.
        /// </summary>
        protected override void AttackStartProc()
        {
            PlayEffectSound(EFFECT_SOUND.ATTACK);
        }
    }
}
