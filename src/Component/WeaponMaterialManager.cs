/*
 * Plays one of five random pop animations by setting the Animator integer POP. Play is ignored
 * while a pop is running. OnPlayComplete resets POP to 0 and allows the next Play.
 */
using UnityEngine;

namespace SelvaTec.Component
{
    public class WeaponMaterialManager : MonoBehaviour
    {
        public Animator Anim;

        private bool isAct;

        public bool IsAct
        {
            get
            {
                return isAct;
            }
        }

        public void Play()
        {
            if (!isAct)
            {
                isAct = true;
                // The integer Range excludes its upper bound, so idx is 1 to 5. Zero is kept as
                // the idle value.
                int idx = Random.Range(1, 6);
                Anim.SetInteger("POP", idx);
            }
        }

        public void OnPlayComplete()
        {
            Anim.SetInteger("POP", 0);
            isAct = false;
        }
    }
}
