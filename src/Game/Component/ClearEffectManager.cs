/*
 * Shows and hides the clear firework effect object; OnEffectComplete notifies
 * OnEffectCompleteEvent subscribers and then deactivates the object.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Game.Component
{
    /// <summary>
    /// 클리어 폭죽 이펙트
    /// </summary>
    public class ClearEffectManager : MonoBehaviour
    {
        public delegate void ClearEffectDelegate();
        public event ClearEffectDelegate OnEffectCompleteEvent;


        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        public void OnEffectComplete()
        {
            // Subscribers run before Hide, while the object is still active.
            if (OnEffectCompleteEvent != null) {
                OnEffectCompleteEvent();
            }
            Hide();
        }
    }
}
