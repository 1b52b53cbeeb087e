/*
 * Switches between store package tabs. The selected tab's image uses TabSprite[1] and its list
 * view is active, while a deselected tab uses TabSprite[0].
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Game.Component
{
    public class StorePackageManager : MonoBehaviour
    {
        public Sprite[] TabSprite;
        public Image[] TabImage;
        public GameObject[] ListViews;
        private int selectedIdx = 0;
        /// <summary>
        /// The old tab is deselected before the new one is selected, so choosing the current tab
        /// again leaves it selected.
        /// </summary>
        public void OnTabSelected(int idx)
        {
            TabImage[selectedIdx].sprite = TabSprite[0];
            CommonUtil.SetActive(ListViews[selectedIdx], false);

            selectedIdx = idx;
            TabImage[selectedIdx].sprite = TabSprite[1];
            CommonUtil.SetActive(ListViews[selectedIdx], true);
        }

        public void SetCharacterView()
        {
            OnTabSelected(0);
        }
    }
}
