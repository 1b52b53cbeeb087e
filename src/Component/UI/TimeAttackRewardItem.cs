/*
 * Holds one reward row: a banner image and its text, plus a property icon and its count. The image
 * setters resize to the sprite's native size and ignore null, which keeps the previous image. The
 * count is shown in the form "x  5" for 5.
 */
using UnityEngine;
using SelvaTec.Common;
using UnityEngine.UI;

namespace SelvaTec.Component.UI
{
    public class TimeAttackRewardItem : MonoBehaviour
    {
        public Image BannerImage;
        public Text BannerText;
        public Image PropertyImage;
        public Text PropertyCount;

        public void SetBanner(Sprite sp)
        {
            if(sp != null)
            {
                BannerImage.sprite = sp;
                BannerImage.SetNativeSize();
            }
        }

        public void SetBannerText(string t)
        {
            BannerText.text = t;
        }

        public void SetPropertyImage(Sprite sp)
        {
            if(sp != null)
            {
                PropertyImage.sprite = sp;
                PropertyImage.SetNativeSize();
            }
        }

        public void SetPropertyCount(int c)
        {
            PropertyCount.text = string.Format("x  {0}", c);
        }
    }
}
