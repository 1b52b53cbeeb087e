/*
 * A message panel with a title, a body and a confirm button: Show activates it with the button
 * hidden, OnShowComplete reveals the button, and pressing the button deactivates the panel again.
 */
namespace SelvaTec.Component.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using SelvaTec.Common;

    public class BassBattleMessageManager : MonoBehaviour
    {
        public Text TitleText;      // 타이틀 텍스트
        public Text ContentText;    // 내용 텍스트
        public UIButton ConfirmBtn; // 확인버튼

        private void Start()
        {
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
        }

        private void ConfirmBtn_OnClickEvent()
        {
            Hide();
        }

        /// <summary>
        /// MessageManager의 PopUp이 완료되면, 버튼을 보여줌
        /// </summary>
        public void OnShowComplete()
        {
            ConfirmBtn.Show();
        }

        /// <summary>
        /// 보여줌
        /// </summary>
        public void Show()
        {
            // The button is hidden before activation, so it cannot be pressed until OnShowComplete
            // runs; calling Show again hides it once more.
            ConfirmBtn.Hide();
            CommonUtil.SetActive(gameObject, true);
        }

        /// <summary>
        /// 숨김
        /// </summary>
        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
