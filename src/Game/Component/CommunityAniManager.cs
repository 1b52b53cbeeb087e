/*
 * Relays two no-argument calls, OnOpenComplete and OnCloseComplete, to matching events;
 * CommunityManager subscribes to both to start its auto-close timer and to reset its animator
 * state.
 */
using UnityEngine;

namespace SelvaTec.Game.Component
{
    public class CommunityAniManager : MonoBehaviour
    {
        public delegate void CommunityAniDelegate();
        public event CommunityAniDelegate OnOpenCompleteEvent;
        public event CommunityAniDelegate OnCloseCompleteEvent;
        public void OnOpenComplete()
        {
            if (OnOpenCompleteEvent != null) {
                OnOpenCompleteEvent();
            }
        }

        public void OnCloseComplete()
        {
            if (OnCloseCompleteEvent != null) {
                OnCloseCompleteEvent();
            }
        }
    }

}
