/*
 * Configures a HeroManager as the archer: placement of each body part, Spine animation names,
 * stats from balance data, three skills, and weapon, head and body equipment restored from save
 * data. InitHero sets the hero type before the stat, skill and equipment steps, since each of them
 * looks data up by HeroType. Auto-save is switched off while the three equipment lists are
 * attached, switched back on, and followed by a single Save. The missile methods place an end
 * point relative to the scene's "PlayView" object, which InitHero finds last.
 */
using UnityEngine;

namespace SelvaTec.Player.Hero
{
    /// <summary>
    /// 아처 
    /// </summary>
    public class ArcherManager : HeroManager
    {
        /// <summary>
        /// Looked up by name at the end of InitHero; the missile methods read its transform, so a
        /// scene with no active object named "PlayView" leaves it null and those methods fail.
        /// </summary>
        private GameObject PlayView;

        protected override void InitHero()
        {
            // Each part gets six values; in every call here the fourth and fifth are zero and only
            // the last varies among the trailing three.
            SetMaskPos(new float[] { 0.117f, -0.162f, -0.002f, 0f, 0f, -81.27f });
            SetHairPos(new float[] { 0.618f, -0.101f, -0.001f, 0f, 0f, -73.45f });
            SetWeaponPos(new float[] { -0.106f, 0.004f, 0.004f, 0f, 0f, -2.36f });
            SetBodyPos(new float[] { 0.245f, -0.032f, 0.002f, 0f, 0f, -73.54f });
            SetRightArm(new float[] { 0.386f, 0.142f, 0.001f, 0f, 0f, 147.98f });
            SetLeftArm(new float[] { 0.412f, 0.008f, 0.003f, 0f, 0f, 31.46f });
            SetRightLeg(new float[] { 0.206f, 0.089f, 0.003f, 0f, 0f, 109.62f });
            SetLeftLeg(new float[] { 0.31f, 0.037f, 0.003f, 0f, 0f, 42.14f });
            SetRightRunLeg(new float[] { 0.174f, 0.07f, 0.003f, 0f, 0f, 49.641f });

            // Must precede InitStat, InitSKillList and the equipment steps, which all pass
            // HeroType to look up data.
            HeroType = Common.CommonData.HERO.ARCHER;
            initTalk();
            InitStat();
            InitSKillList();

            // The attach steps below run with auto-save off, and one explicit Save after
            // re-enabling it writes their combined result.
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
            SetIdleName("Archer_Idle");
            SetRunName("Archer_Run");
            SetJumpName("Archer_Jump");
            SetStateOverName("Archer_Sick");
            // The multi-attack and the skill attack share the "Archer_Skill1" clip; each normal
            // attack clip is added with the value 0.1.
            SetMultiAttackName("Archer_Skill1", 0.1f);
            SetSkillAttackName("Archer_Skill1");
            SetSkillStateName("Archer_Skill2");
            SetSkillSpecial1("Archer_Skill3");
            AddAttackName("Archer_Attack1", 0.1f);
            AddAttackName("Archer_Attack2", 0.1f);
            AddAttackName("Archer_Attack3", 0.1f);
        }

        /// <summary>
        /// If the balance table has no entry for this hero, every stat keeps its earlier value.
        /// AttackTerm takes min_speed while max_speed goes through SetMaxAttackSpeed.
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

        private void InitSKillList()
        {
            // Skills are attached in the order 0005, 0004, 0006, not in numeric order.
            Skill.Skill_0005 s = new Skill.Skill_0005(HeroType);
            Skill.Skill_0004 ss = new Skill.Skill_0004(HeroType);
            Skill.Skill_0006 sss = new Skill.Skill_0006(HeroType);
            AttachAndAddSkill(s);
            AttachAndAddSkill(ss);
            AttachAndAddSkill(sss);
            
        }

        /// <summary>
        /// The first weapon entry always has MadeWeapon called on it. Every weapon whose state is
        /// ATTACHED is attached by its index, and each weapon's saved enchant level is passed to
        /// AddEnchantCount, so with levels 2, 0 and 3 the calls pass 2, 0, 3. If none is attached,
        /// index 0 is attached even when the list is empty.
        /// </summary>
        void InitWeaponList()
        {
            bool init = false;
            for (int i = 0, cnt = Common.EquipmentData.Instance.Archer.weapon.Count; i < cnt; i++)
            {
                Item.Weapon.WeaponBase w = AddWeaponData(Common.EquipmentData.Instance.Archer.weapon[i]);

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
            // A saved code of NONE means nothing was stored, and the archer's starting head AH0001
            // is used.
            Common.CommonData.ARMOR_CODE ac = Save.HeroData.Instance.GetAttachedHead(HeroType);
            if(ac == Common.CommonData.ARMOR_CODE.NONE)
            {
                AttachHeadAmor(Common.CommonData.ARMOR_CODE.ARMOR_AH0001, false);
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
            // A saved body code of NONE falls back to the archer's starting body AB0001.
            Common.CommonData.ARMOR_CODE ac = Save.HeroData.Instance.GetAttachedBody(HeroType);
            if (ac == Common.CommonData.ARMOR_CODE.NONE)
            {
                AttachBodyAmor(Common.CommonData.ARMOR_CODE.ARMOR_AB0001, false);
            }
            else
            {
                AttachBodyAmor(ac, false);
            }
        }

        protected override void AttackMissile(Common.CommonData.NORMAL_ATTACK_TYPE at)
        {
            // The end point is 2 units ahead of the hero and 0.5 above it, with PlayView's y
            // subtracted so the height is measured from that object.
            Vector3 endP = new Vector3(this.transform.position.x + 2, this.transform.position.y + 0.5f - PlayView.transform.position.y, this.transform.position.z);
        }

        public override void AttackMissileTarget(Player.PlayerBase p)
        {
            Vector3 endP = new Vector3(this.transform.position.x + 2, this.transform.position.y + 0.5f - PlayView.transform.position.y, this.transform.position.z);
            // The given player is stored in onceTarget; the end point is found the same way as in
            // AttackMissile.
            onceTarget = p;

        }
    }
}
