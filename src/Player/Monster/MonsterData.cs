/*
 * Defines six concrete monsters, each a MonsterBase subclass that fills in two protected
 * overrides. InitMonster picks a random display name, tags the monster with its CommonData.MONSTER
 * id and stand type, then copies physical and magic defence plus a minimum and maximum energy from
 * that monster's own entry in GameData.Instance. SetMotionName supplies the idle and hit clip
 * names, and for RedDragon also registers five skills through SetSkill, each with a table of
 * ranges added by AddActLevel. The classes differ only in their ids, clip names, GameData entry
 * and, for RedDragon, stand type and skills.
 */
using SelvaTec.Common;

namespace SelvaTec.Player.Monster
{
    /// <summary>
    /// 회색 드래곤
    /// </summary>
    public class GrayDragon : MonsterBase
    {
        /// <summary>
        /// The constructor does no work; all setup for this type happens in the overrides below.
        /// </summary>
        public GrayDragon()
        {
        }

        /// <summary>
        /// 몬스터 초기화
        /// </summary>
        protected override void InitMonster()
        {
            // The name is drawn at random on each call, independent of GameData, so two instances
            // of the same type can end up with different names.
            SetName();
            SetMonster(CommonData.MONSTER.GRAY_DRAGON, CommonData.STAND_TYPE.GROUND);
            // Each stat is read from the GrayDragon entry of GameData.Instance, so that singleton
            // and its entry must be non-null when InitMonster runs, or these member accesses
            // throw.
            SetDefence(GameData.Instance.GrayDragon.p_defence);
            SetMagicDefence(GameData.Instance.GrayDragon.m_defence);
            // Both bounds are passed exactly as read, so keeping min_energy at or below max_energy
            // depends on the GameData values.
            SetEnergyRange(GameData.Instance.GrayDragon.min_energy, GameData.Instance.GrayDragon.max_energy);
        }

        /// <summary>
        /// 모션 이름 설정
        /// </summary>
        protected override void SetMotionName()
        {
            // GrayDragon, GreenDragon and RedDragon all share these same Dragon1 idle and hit clip
            // names.
            SetIdleName("Dragon1_Idle");
            SetDamagedName("Dragon1_Hit");
        }
        
        /// <summary>
        /// 이름 설정
        /// </summary>
        private void SetName()
        {
            // The same four-name list is repeated in all six classes, so changing the pool means
            // editing every copy.
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so with four
            // names the index is 0 to 3 and never runs past the array.
            monsterName = names[UnityEngine.Random.Range(0, names.Length)];
        }
    }

    /// <summary>
    /// 초록 드래곤
    /// </summary>
    public class GreenDragon : MonsterBase
    {
        public GreenDragon()
        {
        }

        /// <summary>
        /// 몬스터 초기화
        /// </summary>
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.GREEN_DRAGON, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.GreenDragon.p_defence);
            SetMagicDefence(GameData.Instance.GreenDragon.m_defence);
            SetEnergyRange(GameData.Instance.GreenDragon.min_energy, GameData.Instance.GreenDragon.max_energy);
        }

        /// <summary>
        /// 모션 이름 설정
        /// </summary>
        protected override void SetMotionName()
        {
            SetIdleName("Dragon1_Idle");
            SetDamagedName("Dragon1_Hit");
        }

        /// <summary>
        /// 이름 설정
        /// </summary>
        private void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[UnityEngine.Random.Range(0, names.Length)];
        }
    }

    /// <summary>
    /// 붉은 드래곤
    /// </summary>
    public class RedDragon : MonsterBase
    {
        public RedDragon()
        {
        }
        
        /// <summary>
        /// 몬스터 초기화
        /// </summary>
        protected override void InitMonster()
        {
            SetName();
            // RedDragon is the only monster here given FLY_GROUND; the other five use GROUND.
            SetMonster(CommonData.MONSTER.RED_DRAGON, CommonData.STAND_TYPE.FLY_GROUND);
            SetDefence(GameData.Instance.RedDragon.p_defence);
            SetMagicDefence(GameData.Instance.RedDragon.m_defence);
            SetEnergyRange(GameData.Instance.RedDragon.min_energy, GameData.Instance.RedDragon.max_energy);
        }

        /// <summary>
        /// 모션 이름 설정
        /// </summary>
        protected override void SetMotionName()
        {
            SetIdleName("Dragon1_Idle");
            SetDamagedName("Dragon1_Hit");

            // SetSkill returns a SkillActData that this variable holds in turn, so each
            // AddActLevel call applies to the skill registered just before it.
            SkillActData skillData;

            // All five skills use the same Dragon1_Skill clip, the ABSOLUTE_SKILL state and false,
            // differing only in the MONSTER_MAGIC value and their rows.
            skillData = SetSkill("Dragon1_Skill", CommonData.MONSTER_MAGIC.HEAL, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            // The first two arguments of the HEAL rows form back-to-back ranges 0–10, 11–20, up to
            // 41–50, with no gap or overlap; across them the third argument falls from 5 to 2.5
            // and the fourth rises from 0.6 to 0.8.
            skillData.AddActLevel(0, 10, 5f, 0.6f);
            skillData.AddActLevel(11, 20, 4.5f, 0.6f);
            skillData.AddActLevel(21, 30, 3.5f, 0.65f);
            skillData.AddActLevel(31, 40, 3f, 0.7f);
            skillData.AddActLevel(41, 50, 2.5f, 0.8f);

            // POWER_DOWN and SPEED_DOWN each have two rows covering only 0 to 30, so values from
            // 31 upward fall outside their tables.
            skillData = SetSkill("Dragon1_Skill", CommonData.MONSTER_MAGIC.POWER_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            skillData.AddActLevel(0, 20, 7f, 0.4f);
            skillData.AddActLevel(21, 30, 5f, 0.4f);

            skillData = SetSkill("Dragon1_Skill", CommonData.MONSTER_MAGIC.SPEED_DOWN, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            skillData.AddActLevel(0, 20, 7f, 0.6f);
            skillData.AddActLevel(21, 30, 5f, 0.5f);

            skillData = SetSkill("Dragon1_Skill", CommonData.MONSTER_MAGIC.DEFENCE_UP, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            // DEFENCE_UP and SILENCE each have a single row covering 0 to 20.
            skillData.AddActLevel(0, 20, 6f, 0.3f);

            skillData = SetSkill("Dragon1_Skill", CommonData.MONSTER_MAGIC.SILENCE, CommonData.MONSTER_STATE.ABSOLUTE_SKILL, false);
            skillData.AddActLevel(0, 20, 8f, 0.3f);
        }

        /// <summary>
        /// 이름 설정
        /// </summary>
        private void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[UnityEngine.Random.Range(0, names.Length)];
        }
    }

    /// <summary>
    /// 돌 악마
    /// </summary>
    public class StoneDemon : MonsterBase
    {
        public StoneDemon()
        {
        }
        
        /// <summary>
        /// 몬스터 초기화
        /// </summary>
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.STONE_DEMON, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.StoneDemon.p_defence);
            SetMagicDefence(GameData.Instance.StoneDemon.m_defence);
            SetEnergyRange(GameData.Instance.StoneDemon.min_energy, GameData.Instance.StoneDemon.max_energy);
        }

        /// <summary>
        /// 모션 이름 설정
        /// </summary>
        protected override void SetMotionName()
        {
            // StoneDemon uses the L_stonefairy clips, while TinyStoneDemon below uses the
            // S_stonefairy ones.
            SetIdleName("L_stonefairy_Idle");
            SetDamagedName("L_stonefairy_Hit");
        }

        /// <summary>
        /// 이름 설정
        /// </summary>
        private void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[UnityEngine.Random.Range(0, names.Length)];
        }
    }

    /// <summary>
    /// 작은 불 악마
    /// </summary>
    public class TinyFireDemon : MonsterBase
    {
        public TinyFireDemon()
        {
        }
        
        /// <summary>
        /// 몬스터 초기화
        /// </summary>
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.TINY_FIRE_DEMON, CommonData.STAND_TYPE.GROUND);
            SetDefence(GameData.Instance.TinyFireDemon.p_defence);
            SetMagicDefence(GameData.Instance.TinyFireDemon.m_defence);
            SetEnergyRange(GameData.Instance.TinyFireDemon.min_energy, GameData.Instance.TinyFireDemon.max_energy);
        }

        /// <summary>
        /// 모션 이름 설정
        /// </summary>
        protected override void SetMotionName()
        {
            // TinyFireDemon's clip names follow the same S_ pattern as TinyStoneDemon, with
            // firefairy in place of stonefairy.
            SetIdleName("S_firefairy_Idle");
            SetDamagedName("S_firefairy_Hit");
        }

        /// <summary>
        /// 이름 설정
        /// </summary>
        private void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[UnityEngine.Random.Range(0, names.Length)];
        }
    }


    /// <summary>
    /// 작은 돌 악마
    /// </summary>
    public class TinyStoneDemon : MonsterBase
    {
        public TinyStoneDemon()
        {
        }
        
        /// <summary>
        /// 몬스터 초기화
        /// </summary>
        protected override void InitMonster()
        {
            SetName();
            SetMonster(CommonData.MONSTER.TINY_STONE_DEMON, CommonData.STAND_TYPE.GROUND);

            // Stats come from the TinyStoneDemon entry, separate from StoneDemon's, so the two can
            // be tuned independently.
            SetDefence(GameData.Instance.TinyStoneDemon.p_defence);
            SetMagicDefence(GameData.Instance.TinyStoneDemon.m_defence);
            SetEnergyRange(GameData.Instance.TinyStoneDemon.min_energy, GameData.Instance.TinyStoneDemon.max_energy);
        }

        /// <summary>
        /// 모션 이름 설정
        /// </summary>
        protected override void SetMotionName()
        {
            SetIdleName("S_stonefairy_Idle");
            SetDamagedName("S_stonefairy_Hit");
        }

        /// <summary>
        /// 이름 설정
        /// </summary>
        private void SetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            monsterName = names[UnityEngine.Random.Range(0, names.Length)];
        }
    }
}
