/*
 * Base for windows that publish which UI state is open. Show records UIState in the shared
 * CommonState, activates the object and then calls ShowAction. Hide clears the shared state, calls
 * HideAction while still active, and then deactivates.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Component
{
    public class UIBaseView : MonoBehaviour
    {
        public CommonData.UI_STATE UIState;

        public void Show()
        {
            // Views whose UIState is NONE never touch the shared state.
            if (UIState != CommonData.UI_STATE.NONE)
            {
                CommonState.UIState = UIState;
            }

            ShowProc();

            ShowAction();
        }

        protected virtual void ShowProc()
        {
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            if (UIState != CommonData.UI_STATE.NONE)
            {
                // This resets the shared state to NONE even if another view has set its own state
                // since.
                CommonState.UIState = CommonData.UI_STATE.NONE;
            }

            HideAction();

            HideProc();
        }

        protected virtual void HideProc()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        protected virtual void ShowAction()
        { 
        }

        protected virtual void HideAction()
        { 
        }
    }
}
