/*
 * Minimal monster that only picks a random name from a fixed list and sets a hard-coded energy
 * range of 10 to 30; it names no animations.
 */
using UnityEngine;

namespace SelvaTec.Player.Monster
{
    public class Monster1 : MonsterBase
    {
        protected override void InitMonster()
        {
            monsterName = GetName();
            SetEnergyRange(10, 30);
        }

        string GetName()
        {
            string[] names = { "망구리", "마롱이", "포롱이", "베베슈" };
            return names[Random.Range(0, names.Length)];
        }

        protected override void SetMotionName()
        {
           
        }
    }
}
