/*
 * Balance of one hero: base stats and their growth per level, attack power and speeds, the gold
 * step of a level-up, and the level curves of the multishot chance and of the shot and skill
 * sizes. Each curve grows linearly with the level and stops at its cap.
 */
using System;

namespace SelvaTec.Api.Data.Balance
{
    [Serializable]
    public class BalanceHero
    {
        public int str_base;
        public float str_up;
        public int dex_base;
        public float dex_up;
        public int int_base;
        public float int_up;

        public float power;             // 공격력 배율
        public float speed;             // 민첩당 공속
        public float min_speed;         // 기본 공격 간격
        public float max_speed;         // 최고 공속
        public float front_max_speed;   // 전방 최고 공속(피버 포함)

        public long level_gold;         // 레벨업 골드 단위

        public float multi_base;        // 멀티샷 확률
        public float multi_up;
        public float multi_max;

        public float shot_size_base;    // 기본 공격 크기
        public float shot_size_up;
        public float shot_size_max;

        public float skill_size_base;   // 스킬 크기
        public float skill_size_up;
        public float skill_size_max;

        /// <summary>
        /// Multishot chance (0..1) at hero level lv.
        /// </summary>
        public float MultiPer(int lv)
        {
            return Math.Min(multi_base + multi_up * lv, multi_max);
        }

        /// <summary>
        /// Scale of the hero's normal missile at hero level lv.
        /// </summary>
        public float ShotSize(int lv)
        {
            return Math.Min(shot_size_base + shot_size_up * lv, shot_size_max);
        }

        /// <summary>
        /// Scale of the hero's skill effect at hero level lv.
        /// </summary>
        public float SkillSize(int lv)
        {
            return Math.Min(skill_size_base + skill_size_up * lv, skill_size_max);
        }
    }
}
