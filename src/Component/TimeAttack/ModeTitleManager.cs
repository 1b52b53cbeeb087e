/*
 * Shows the title screen for a special game mode: Show fills or hides the game time text according
 * to CommonState.GameMode, and the start button raises OnStartEvent and then hides the screen.
 */
using UnityEngine;
using System.Collections;
using SelvaTec.Common;
using SelvaTec.Component.UI;

namespace SelvaTec.Component.TimeAttack
{
    /// <summary>
    /// 모드 타이틀 
    /// </summary>
    public class ModeTitleManager : MonoBehaviour
    {
        public delegate void ModeTitleDelegate();
        public event ModeTitleDelegate OnStartEvent;

        public UIButton StartBtn;
        public UnityEngine.UI.Text GameTimeText;

        private void Start()
        {
            StartBtn.OnClickEvent += StartBtn_OnClickEvent;
        }

        private void StartBtn_OnClickEvent()
        {
            // Listeners run before Hide, so they still see the title screen active.
            if (OnStartEvent != null)
            {
                OnStartEvent();
            }
            Hide();
        }

        public void Show()
        {
            // BOSS_RUSH hides the time text and TIME_ATTACK fills it; other modes leave it as it
            // was.
            switch (CommonState.GameMode)
            {
                case CommonData.GAME_MODE.BOSS_RUSH:
                    CommonUtil.SetActive(GameTimeText.gameObject, false);
                break;
                case CommonData.GAME_MODE.TIME_ATTACK:
                    SetGameTime();
                break;
            }
            CommonUtil.SetActive(gameObject, true);
        }

        /// <summary>
        /// Splits the configured time into minutes and seconds inside rich-text size tags with a
        /// fixed ".00" suffix: 95 seconds gives minute 1 and second 35, shown as "01:35.00".
        /// </summary>
        private void SetGameTime()
        {
            float gt = CommonState.TimeAttackTime;

            int minute = (int)(gt / 60);
            float second = gt - (minute * 60);

            GameTimeText.text = string.Format("게임시간\r\n<i><size='100'>{0:00}:{1:00}</size><size='50'>.00</size></i>", minute, second);
            CommonUtil.SetActive(GameTimeText.gameObject, true);
        }

        private IEnumerator StartViewDelay()
        {
            yield return new WaitForSeconds(1f);
            StartBtn.Show();
        }

        
        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        public bool IsActvie {
            get
            {
                return gameObject.activeSelf;
            }
        }
    }
}
