/*
 * Enums that index the warrior's items by slot: weapon, armor and head decoration. Each starts at
 * zero, and DANGER takes 1 implicitly.
 */
namespace SelvaTec.Common
{
    // 영웅 전사의 아이템
    public class HeroItem
    {
        // 검 아이템 목록 Index of HERO_WEAPON
        public enum WARRIOR_WEAPON
        {
            DEFAULT = 0, // 기본상태의 칼
            DANGER, // 날이 바짝선
        }

        // 방어구 목록 Index of HERO_AMOR
        public enum WARRIOR_AMOR
        {
            DEFAULT = 0, // 기본 장착상태
            PLATE = 1, // 판금
        }

        // 머리 꾸미기 아이템 목록 Index of HERO_HEAD
        public enum WARRIOR_HEAD
        {
            HAIR = 0, // 머리카락
            HAT = 1, // 모자
            AMOR = 2, // 투구
        }
    }
}
