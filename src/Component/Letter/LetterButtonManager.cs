/*
 * Shows a new-letter marker object through SetNew, and hides it both at Start and when the letter
 * view button handler runs, which then raises OnLetterViewEvent for any subscribers.
 */
using UnityEngine;

namespace SelvaTec.Component.Letter
{
    public class LetterButtonManager : MonoBehaviour
    {
        public GameObject NewView;

        public delegate void LetterButtonManagerDelegate();
        public event LetterButtonManagerDelegate OnLetterViewEvent;

        void Start()
        {
            NewView.SetActive(false);
        }

        public void SetNew()
        {
            NewView.SetActive(true);
        }

        public void OnLetterViewBtnEvent()
        {
            NewView.SetActive(false);

            if (OnLetterViewEvent != null)
            {
                OnLetterViewEvent();
            }
        }
    }
}
