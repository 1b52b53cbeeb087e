/*
 * Turns a dust effect object on with Show and off with Hide, and hides it again when
 * OnDustPlayComplete is called.
 */
using UnityEngine;

namespace SelvaTec.Component
{
    public class DragonDustManager : MonoBehaviour
    {
        public Animator Anim;

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void OnDustPlayComplete()
        {
            Hide();
        }
    }
}
