/*
 * Controls a collapsible community menu with notice, letter, attendance and achievement buttons,
 * each with a new badge. The animator integer Open is set to 1 to open, 2 to close, 3 to flag news
 * while closed, and 0 once CommunityAniManager reports the close has finished. When the open
 * finishes, a five-second timer closes the menu again, and each button press restarts that timer.
 * News that arrives while the menu is closed is kept in a flag and raises the total badge; the
 * per-button badges appear on the next open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Component.UI;
using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Game.Component
{
    public class CommunityManager : MonoBehaviour
    {
        public delegate void CommunityDelegate();
        public event CommunityDelegate OnNoticeOpenEvent;
        public event CommunityDelegate OnLetterOpenEvent;
        public event CommunityDelegate OnAcheivementOpenEvent;
        public event CommunityDelegate OnAttendOpenEvent;

        /// <summary>
        /// True from the moment Open starts opening until it starts closing, not only after the
        /// animation ends.
        /// </summary>
        private bool isOpen = false;
        public CommunityAniManager AniManager;
        public Animator CommunityAnim;
        public GameObject TotalNew;

        public UIButton NoticeBtn;
        public GameObject NoticeNew;
        private bool isNoticeNew = false;


        public UIButton LetterBtn;
        public GameObject LetterNew;
        private bool isLetterNew = false;


        public UIButton AttendBtn;
        public GameObject AttendNew;
        private bool isAttendNew = false;

        public UIButton AcheivementBtn;
        public GameObject AcheivementNew;
        private bool isAcheivementNew = false;



        public UIButton OpenBtn;

        [Header("편지함버튼 텍스트")]
        public Text LetterBtnTitle;
        [Header("출설보상버튼 텍스트")]
        public Text AttendBtnTitle;
        [Header("편지함버튼 텍스트")]
        public Text AchievementBtnTitle;

        /// <summary>
        /// Delay before CloseDelay closes the menu on its own.
        /// </summary>
        private WaitForSeconds closeTime = new WaitForSeconds(5f);

        private void Start()
        {
            AchievementBtnTitle.text = Language.Instance.UI_122;

            NoticeBtn.OnClickEvent += NoticeBtn_OnClickEvent;
            LetterBtn.OnClickEvent += LetterBtn_OnClickEvent;
            AcheivementBtn.OnClickEvent += AcheivementBtn_OnClickEvent;
            AttendBtn.OnClickEvent += AttendBtn_OnClickEvent;
            OpenBtn.OnClickEvent += OpenBtn_OnClickEvent;

            AniManager.OnOpenCompleteEvent += AniManager_OnOpenCompleteEvent;
            AniManager.OnCloseCompleteEvent += AniManager_OnCloseCompleteEvent;
        }

        private void AniManager_OnCloseCompleteEvent()
        {
            CommunityAnim.SetInteger("Open", 0);
        }

        private void AniManager_OnOpenCompleteEvent()
        {
            // The auto-close timer starts only once the open animation reports completion.
            StartCoroutine("CloseDelay");
        }

        private void OpenBtn_OnClickEvent()
        {
            // The menu button does nothing while the play state is TIME_OVER.
            if (CommonState.State != CommonData.PLAY_STATE.TIME_OVER) {
                Open();
            }
        }

        private void AttendBtn_OnClickEvent()
        {
            // Each button press restarts the five-second auto-close timer and clears its own flag
            // and badge before raising its event.
            ReSetCloseTimer();
            isAttendNew = false;
            CommonUtil.SetActive(AttendNew, false);
            if (OnAttendOpenEvent != null) {
                OnAttendOpenEvent();
            }
        }

        private void AcheivementBtn_OnClickEvent()
        {
            ReSetCloseTimer();
            isAcheivementNew = false;
            CommonUtil.SetActive(AcheivementNew, false);
            if (OnAcheivementOpenEvent != null) {
                OnAcheivementOpenEvent();
            }
        }

        public void SetAcheivementNew()
        {
            // While open, the badge shows at once without setting the flag; while closed, the flag
            // is set for Open to show later and the total badge is raised.
            if (isOpen) {
                CommonUtil.SetActive(AcheivementNew, true);
            } else {
                isAcheivementNew = true;
                SetTotalNew();
            }
        }

        private void LetterBtn_OnClickEvent()
        {
            ReSetCloseTimer();
            isLetterNew = false;
            CommonUtil.SetActive(LetterNew, false);
            if (OnLetterOpenEvent != null) {
                OnLetterOpenEvent();
            }
        }

        public void SetLetterNew()
        {
            if (isOpen) {
                CommonUtil.SetActive(LetterNew, true);
            } else {
                isLetterNew = true;
                SetTotalNew();
            }
        }

        private void NoticeBtn_OnClickEvent()
        {
            ReSetCloseTimer();
            isNoticeNew = false;
            CommonUtil.SetActive(NoticeNew, false);
            if (OnNoticeOpenEvent != null) {
                OnNoticeOpenEvent();
            }
        }

        public void SetNewNotice()
        {
            if (isOpen) {
                CommonUtil.SetActive(NoticeNew, true);
            } else {
                isNoticeNew = true;
                SetTotalNew();
            }
        }

        public void SetNewAttend()
        {
            if (isOpen) {
                CommonUtil.SetActive(AttendNew, true);
            } else {
                isAttendNew = true;
                SetTotalNew();
            }
        }

        private void SetTotalNew()
        {
            // State 3 with the combined badge marks news on the closed menu.
            CommunityAnim.SetInteger("Open", 3);
            CommonUtil.SetActive(TotalNew, true);
        }

        public void Open()
        {
            // Toggles the menu. Closing cancels a pending auto-close; opening hides the total
            // badge and shows the badge for every flag still set, since flags are cleared only by
            // pressing that button.
            if (isOpen) {
                StopCoroutine("CloseDelay");
                isOpen = false;
                CommunityAnim.SetInteger("Open", 2);
            } else {
                TotalNew.SetActive(false);
                isOpen = true;
                CommunityAnim.SetInteger("Open", 1);

                if (isNoticeNew) {
                    CommonUtil.SetActive(NoticeNew, true);
                }
                if (isLetterNew) {
                    CommonUtil.SetActive(LetterNew, true);
                }
                if (isAcheivementNew) {
                    CommonUtil.SetActive(AcheivementNew, true);
                }
                if (isAttendNew) {
                    CommonUtil.SetActive(AttendNew, true);
                }
            }
        }

        private void ReSetCloseTimer()
        {
            StopCoroutine("CloseDelay");
            StartCoroutine("CloseDelay");
        }

        private IEnumerator CloseDelay()
        {
            // Calls Open after five seconds; the menu is open at that point, so this closes it.
            yield return closeTime;
            Open();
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
