/*
 * Shows a countdown digit sprite, fetched for the given count plus one.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;

namespace SelvaTec.Game.Component
{
    public class SilentCountManager : MonoBehaviour
    {
        public SpriteRenderer CountImage;

        public void Show(int c)
        {
          
          gameObject.SetActive(true);  
          // So a count of 0 displays number sprite 1.
          CountImage.sprite = HeroResourceManager.Instance.TimeNumber(c+1);
        }

        public void UpdateCount(int c)
        {
            CountImage.sprite =  HeroResourceManager.Instance.TimeNumber(c+1);
        }

        public void Hide()
        {
             gameObject.SetActive(false);
        }
    }
}
