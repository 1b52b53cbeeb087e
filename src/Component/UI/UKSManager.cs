/*
 * Shows the talk box in a loop: it stays hidden for a random 3 to 5 seconds, then shows for 3
 * seconds. Update counts whichever phase isShow selects, and SetTalkBoxView resets the timer for
 * the next phase.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Component.UI
{
    public class UKSManager : MonoBehaviour
    {
        public GameObject TalkBoxView;
        private bool isShow;
        /// <summary>
        /// DisplayCheck counts down the seconds left on screen. TimeCheck counts up the time spent
        /// hidden, and Term is the length of the current hidden phase.
        /// </summary>
        private float DisplayCheck;
        private float TimeCheck;
        private float Term;
        // Update is called once per frame
        private void Update()
        {
            if (isShow)
            {
                DisplayCheck -= Time.deltaTime;

                if (DisplayCheck <= 0)
                {
                    SetTalkBoxView(false);
                }
            }
            else
            {
                TimeCheck += Time.deltaTime;

                if (TimeCheck >= Term)
                {
                    SetTalkBoxView(true);
                }
            }
        }

        private void SetTalkBoxView(bool show)
        { 
            if (show)
            {
                DisplayCheck = 3f;
            }
            else
            {
                TimeCheck = 0f;       
                // The float Range includes both ends, so each hidden phase lasts from 3 to 5
                // seconds.
                Term = UnityEngine.Random.Range(3f, 5f);
            }

            CommonUtil.SetActive(TalkBoxView, show);
            isShow = show;
        }

        public void Show()
        {
            // Restarts the cycle in the hidden phase with a fresh random term before the object
            // activates.
            SetTalkBoxView(false);
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        { 
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
