/*
 * Static rebirth info panel whose single button hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Component.UI;

namespace SelvaTec.Component.Roost
{
    public class RebirthInfoManager : UIBaseView
    {
        public Text TitleText;

        public Text InfoText;

        public UIButton CloseBtn;

        public Text CloseBtnText;

        private void Start()
        {
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
        }

        private void CloseBtn_OnClickEvent()
        {
            Hide();
        }

        /// <summary>
        /// Rewrites the title, body and button label from the current Language instance each time
        /// it runs, instead of keeping texts set in the scene.
        /// </summary>
        protected override void ShowAction()
        {
            TitleText.text = Lang.Language.Instance.UI_101; //환생
            InfoText.text = Lang.Language.Instance.UI_102;
            CloseBtnText.text = Lang.Language.Instance.UI_100; //확인
        }
    }
}
