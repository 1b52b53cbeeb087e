using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

using TutorialTalkManagerDelegate = SelvaTec.Game.Tutorial.TutorialTalkManager.TutorialTalkManagerDelegate;

namespace SelvaTec.Game.Tutorial
{
    /// <summary>
    /// 튜토리얼 대화 표시 매니저
    /// </summary>
    public class TutorialTalkManager : MonoBehaviour
    {
        public event TutorialTalkManagerDelegate OnShowCompleteEvent;//대화 나타나기가 완료됐을때 핸들러
        public delegate void TutorialTalkManagerDelegate();//대화 나타나기가 완료됐을때 발생하는 콜백 델리게이트 선언

        public Animator TalkAnim;//대화 나타나기 애니메이션
        public RectTransform TalkBoxRect;//대화 배경 사이즈
        public RectTransform TalkTextRect;//대화 텍스트 상자 사이즈
        public Text TalkText;//대화 내용

        /// <summary>
        /// 대화 표시
        /// </summary>
        /// <param name="msg"></param>
        public void Show(string msg)
        {
            // The object is activated before the text is set so the layout can measure the new
            // text.
            CommonUtil.SetActive(gameObject, true);

            TalkText.text = msg;

            // Both sides add 20 units of padding to the text's preferred size, so for example text
            // measuring 300 by 100 gives a box edge of 320 by 120.
            float width = LayoutUtility.GetPreferredWidth(TalkTextRect) + 20f;
            float height = LayoutUtility.GetPreferredHeight(TalkTextRect) + 20f;

            // Fixed lower-left offsets anchor the bubble's tail corner while the top-right grows
            // with the text.
            TalkBoxRect.offsetMin = new Vector2(-51.9f, -44.5f);
            TalkBoxRect.offsetMax = new Vector2(width, height);

            TalkAnim.Play("TalkPopAnim");
        }

        /// <summary>
        /// 대화 가리기
        /// </summary>
        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        /// <summary>
        /// 대화 나타나기 애니메이션이 완료됐을때
        /// </summary>
        public void OnTalkShowComplete()
        {
            // Expected to be called by an animation event at the end of TalkPopAnim.
            if (OnShowCompleteEvent != null)
            {
                OnShowCompleteEvent();
            }
        }
    }
}
