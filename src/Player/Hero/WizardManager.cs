/*
 * Configures a HeroManager as the wizard: placement of six body parts, Spine animation names with
 * the "Cha3_" prefix, stats from balance data, three skills, and equipment restored from save
 * data. Unlike the archer and knight, no leg or run-leg placement is set. Equipment is attached
 * with auto-save off, followed by one Save, and InitHero ends by finding the "PlayView" object
 * that AttackMissile measures its height from.
 */
using UnityEngine;

namespace SelvaTec.Player.Hero
{
    /// <summary>
    /// 마법사 
    /// </summary>
    public class WizardManager : HeroManager
    {
        /// <summary>
        /// Found by name at the end of InitHero; AttackMissile reads its transform, so it needs an
        /// active object named "PlayView" in the scene.
        /// </summary>
        private GameObject PlayView;

        protected override void InitHero()
        {
            // Only mask, hair, weapon, body and both arms are placed; each array has zero as its
            // fourth and fifth value.
            SetMaskPos(new float[] { 0.125f, -0.177f, -0.002f, 0f, 0f, -83.23f });
            SetHairPos(new float[] { 0.094f, -0.029f, -0.001f, 0f, 0f, -111.98f });
            SetWeaponPos(new float[] { 1.011f, 0.046f, 0.1f, 0f, 0f, -90.686f });
            SetBodyPos(new float[] { 0.422f, 0.058f, 0.001f, 0f, 0f, -83.12f });
            SetRightArm(new float[] { 0.302f, -0.04f, 0.001f, 0f, 0f, 114.88f });
            SetLeftArm(new float[] { 0.428f, -0.037f, 0.003f, 0f, 0f, 37.7f });

            // Set before the stat, skill and equipment steps, which all look data up by HeroType.
            HeroType = Common.CommonData.HERO.WIZARD;
            initTalk();
            InitStat();
            InitSKillList();

            // Attachment runs with auto-save off, and one Save after re-enabling it writes the
            // result.
            Save.HeroData.Instance.SetAutoSave(false);

            InitWeaponList();
            InitHeadList();
            InitBodyList();

            Save.HeroData.Instance.SetAutoSave(true);

            Save.HeroData.Instance.Save();

            PlayView = GameObject.Find("PlayView");
        }

        void initTalk()
        {
        }

        protected override void InitSpineAnimName()
        {
            SetIdleName("Cha3_Idle");
            SetRunName("Cha3_Run");
            SetJumpName("Cha3_Jump");
            SetStateOverName("Cha3_Sick");
            // The skill attack and skill state share the single "Cha3_Skill" clip; each normal
            // attack clip is added with the value 0.1.
            SetSkillAttackName("Cha3_Skill");
            SetSkillStateName("Cha3_Skill");
            AddAttackName("Cha3_Attack1", 0.1f);
            AddAttackName("Cha3_Attack2", 0.1f);
            AddAttackName("Cha3_Attack3", 0.1f);
        }

        /// <summary>
        /// Without a balance entry for this hero, every stat keeps its earlier value; min_speed
        /// goes to AttackTerm and max_speed to SetMaxAttackSpeed.
        /// </summary>
        private void InitStat()
        {
            SelvaTec.Api.Data.Balance.BalanceHero m = Common.GameData.Instance.Hero(HeroType);
            if (m != null)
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
        /// Skills 0007, 0008 and 0009 are attached in that order.
        /// </summary>
        private void InitSKillList()
        {
            Skill.Skill_0007 s = new Skill.Skill_0007(HeroType);
            Skill.Skill_0008 ss = new Skill.Skill_0008(HeroType);
            Skill.Skill_0009 sss = new Skill.Skill_0009(HeroType);
            AttachAndAddSkill(s);
            AttachAndAddSkill(ss);
            AttachAndAddSkill(sss);
        }

        /// <summary>
        /// Reads the Wizard list. The first entry always has MadeWeapon called on it, every
        /// ATTACHED entry is attached by index, and each entry's saved enchant level goes to
        /// AddEnchantCount; with nothing attached, index 0 is attached even for an empty list.
        /// </summary>
        void InitWeaponList()
        {
            bool init = false;
            for (int i = 0, cnt = Common.EquipmentData.Instance.Wizard.weapon.Count; i < cnt; i++)
            {
                Item.Weapon.WeaponBase w = AddWeaponData(Common.EquipmentData.Instance.Wizard.weapon[i]);

                if (i == 0)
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
            if (init == false)
            {
                AttachWeapon(0, false);
            }
        }

        /// <summary>
        /// 머리 착용
        /// </summary>
        void InitHeadList()
        {
            // A saved head code of NONE falls back to the wizard's starting head WH0001.
            Common.CommonData.ARMOR_CODE ac = Save.HeroData.Instance.GetAttachedHead(HeroType);
            if (ac == Common.CommonData.ARMOR_CODE.NONE)
            {
                AttachHeadAmor(Common.CommonData.ARMOR_CODE.ARMOR_WH0001, false);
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
            // A saved body code of NONE falls back to the wizard's starting body WB0001.
            Common.CommonData.ARMOR_CODE ac = Save.HeroData.Instance.GetAttachedBody(HeroType);
            if (ac == Common.CommonData.ARMOR_CODE.NONE)
            {
                AttachBodyAmor(Common.CommonData.ARMOR_CODE.ARMOR_WB0001, false);
            }
            else
            {
                AttachBodyAmor(ac, false);
            }
        }

        protected override void AttackMissile(Common.CommonData.NORMAL_ATTACK_TYPE at)
        {
            // Unlike the archer's end point, x is the hero's own x; y is 0.5 above the hero minus
            // PlayView's y.
            Vector3 endP = new Vector3(this.transform.position.x, this.transform.position.y + 0.5f - PlayView.transform.position.y, this.transform.position.z);
        }
    }
}
