using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Lobby
{
    /// <summary>
    /// Lobby buttons: continue the adventure, the boss battle hall and the rest reward. Each tap
    /// raises its event for the lobby director; the rest reward button shows only when a reward
    /// is waiting.
    /// </summary>
    public class LobbyUIManager : MonoBehaviour
    {
        public delegate void LobbyUIManagerDelegate();
        public event LobbyUIManagerDelegate OnContinueEvent;
        public event LobbyUIManagerDelegate OnRestRewardEvent;
        public event LobbyUIManagerDelegate OnBossBattleEvent;

        public GameObject RestRewardBtnView;

        void Start()
        {
            CommonUtil.SetActive(RestRewardBtnView, false);
        }

        public void ShowRestRewardBtn()
        {
            CommonUtil.SetActive(RestRewardBtnView, true);
        }

        public void OnContinueBtn()
        {
            if (OnContinueEvent != null)
            {
                OnContinueEvent();
            }
        }

        public void OnBossBattleBtn()
        {
            if (OnBossBattleEvent != null)
            {
                OnBossBattleEvent();
            }
        }

        /// <summary>
        /// The button hides once the reward is taken.
        /// </summary>
        public void OnRestRewardBtn()
        {
            CommonUtil.SetActive(RestRewardBtnView, false);
            if (OnRestRewardEvent != null)
            {
                OnRestRewardEvent();
            }
        }
    }
}
