/*
 * Shows one digit image of a time attack score. SetSprite replaces the image, resizes it and makes
 * it visible, but a null sprite leaves both the image and its visibility unchanged.
 */
using UnityEngine;
using SelvaTec.Common;
using UnityEngine.UI;

namespace SelvaTec.Component.UI
{
    public class TimeAttackNumber : MonoBehaviour
    {
        public Image NumImage;
        public void SetSprite(Sprite sp)
        {
            if (sp != null)
            {
                NumImage.sprite = sp;
                NumImage.SetNativeSize();
                Show();
            }
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
            
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
