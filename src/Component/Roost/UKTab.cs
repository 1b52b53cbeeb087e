/*
 * Marks a tab as active or inactive by tinting its image and title white when active and gray when
 * not.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Component.Roost
{
    public class UKTab : MonoBehaviour
    {
		//이미지
        public Image TabImage;

		//타이틀
        public Text Title;
          
        public UKTab()
        {
		}

		/// <summary>
		/// 탭의 활성화 여븅
		/// </summary>
		public void SetActive(bool isAct)
		{
			if (isAct)
			{
				this.TabImage.color = Color.white;
				this.Title.color = Color.white;
			}
			else
			{
				TabImage.color = Color.gray;
				this.Title.color = Color.gray;
			}
		}

    }
}
