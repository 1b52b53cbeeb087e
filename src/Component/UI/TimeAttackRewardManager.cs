/*
 * Opens and closes a time attack reward panel. Show activates the panel with the close button
 * hidden, and OnShowComplete reveals that button, which hides the panel again when clicked.
 */
using UnityEngine;
using SelvaTec.Common;
using UnityEngine.UI;
using SelvaTec.Lang;

namespace SelvaTec.Component.UI
{
    public class TimeAttackRewardManager : MonoBehaviour
    {
        public Sprite[] RankBannerSprite;
        public Sprite[] PropertySprite;

        public TimeAttackRewardItem[] items;
        public UIButton CloseBtn;

		void Start () {
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
		}

        void CloseBtn_OnClickEvent()
        {
            Hide();
        }

        public void Show(int idx, int week)
        {
            // Hidden until OnShowComplete, so the panel cannot be closed while it is opening.
            CloseBtn.Hide();

            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        public void OnShowComplete()
        {
            CloseBtn.Show();
        }
	}
}
