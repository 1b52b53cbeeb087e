/*
 * Drives the forge weapon animation through the Animator's "State" integer: Init and the end of a
 * hit set 0, Hit sets 1 and Complete sets 2. OnHitComplete is the callback for the end of the hit
 * animation.
 */
using UnityEngine;

namespace SelvaTec.Game.Component
{
    public class ForgeWeaponManager : MonoBehaviour
    {
        public Animator Anim;

        public void Init()
        {
            Anim.SetInteger("State", 0);
        }

        public void Hit()
        {
            Anim.SetInteger("State", 1);
        }

        public void Complete()
        {
            Anim.SetInteger("State", 0);
            Anim.SetInteger("State", 2);
        }

        /// <summary>
        /// 애니메이션 완료 호출 함수
        /// <see cref="Animator"/> 통해 컨트롤
        /// </summary>
        public void OnHitComplete()
        {
            Anim.SetInteger("State", 0);
        }
    }
}
