using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Game;

using TutorialManagerDelegate = SelvaTec.Game.Tutorial.TutorialManager.TutorialManagerDelegate;

namespace SelvaTec.Game.Tutorial
{
    /// <summary>
    /// 튜토리얼 이벤트를 진행을 제어하는 컴퍼넌트
    /// </summary>
    public class TutorialManager : MonoBehaviour
    {
        public event TutorialManagerDelegate OnTutorialCompleteEvent;//튜토리얼 완료이벤트 핸들러
        public delegate void TutorialManagerDelegate();//튜토리얼 완료시 발생하는 콜백 델리게이트 선언

        public Animator Anim;//튜토리얼 게임오브젝트의 애니메이션 컨트롤러
        public AudioSource Sound;//영웅 입장 사운드
        public TutorialTalkManager TalkManager;//대화 UI 처리 매니저
        public Animator TutorialAnim;//튜토리얼 트윈 슬롯 애니메이션 컨트롤러
        public GameObject TutorialTitle;//튜토리얼 타이틀 텍스트
        public GameObject NextBtn;//대화 넘기기 버튼

        int contentsIndex;//대화 문장열 인덱스
        string[] contents = new string[] {
            "왜이렇게 늦었어?!\r\n아무튼 어서와! 새로운 영웅은\r\n언제나 환영이야!",
            "지금 이 세상은 알 수 없는\r\n기운으로 뒤죽박죽 되가고 있어\r\n암흑의 기운이 넘친다랄까..?",
            "더 늦기전에 우리와함께 이 세상을\r\n바꿔보지 않을래?\r\n너와 함께라면\r\n우리는 더 강해질 수 있어!",
            "모험을 떠나기전에 간단한 게임설명을\r\n할게.",
            "그게 뭐냐면... 음... ",
            "아니야! 급해!\r\n게임설명은 너무 귀찮아! 길어!",
            "자세한 게임 설명은 좌측상단의 환경설정\r\n버튼을 눌러서 찾아보면 돼!\r\n뭐 이런 모험 다 한번쯤 해봤잖아??",
            "우린 단순해! 공격버튼을 누르고 있으면\r\n최고 빠른 속도로 공격하고 변경버튼을\r\n누르면 우리가 자리를 바꿔!",
            "상황에 맞춰 자리를 바꿔가면서 스킬을\r\n쓰면서 몬스터들을 상대하면 돼!\r\n간단하지!?",
            "자 그럼 어서 떠나자!\r\n너의 컨트롤을 기대할게!\r\n최고의 모험을 위하여!"
        };

        /// <summary>
        /// 말풍선 이벤트 초기화
        /// </summary>
        void Start()
        {
            TalkManager.OnShowCompleteEvent += TalkManager_OnShowCompleteEvent;
        }

        /// <summary>
        /// 대화 표시가 완료됐을때 처리
        /// </summary>
        private void TalkManager_OnShowCompleteEvent()
        {
            // contentsIndex has already advanced past the line just shown, so 4 means the fourth
            // line and 7 the seventh.
            if(contentsIndex == 4)
            {
                CommonUtil.SetActive(TutorialTitle, true);
            }
            else if(contentsIndex == 7)
            {
                TutorialAnim.Play("OutAnim");
            } 

            // The next button stays hidden until the bubble finishes appearing, so a line cannot
            // be skipped mid-animation.
            CommonUtil.SetActive(NextBtn, true);
        }

        /// <summary>
        /// 튜토리얼 보여주기
        /// </summary>
        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);

            // Reset so each showing starts again from the first line; the first line itself
            // appears once the hero finishes entering.
            contentsIndex = 0;
        }

        /// <summary>
        /// 튜토리얼 가리기
        /// </summary>
        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        /// <summary>
        /// 영웅 입장했을때 발생
        /// </summary>
        public void OnEnterHeroEvent()
        {
            Sound.Play();
        }
        
        /// <summary>
        /// 튜토리얼 주인공이 화면에 완전히 보일때
        /// </summary>
        public void OnEnterHeroCompleteHero()
        {
            // Called at the end of the hero's entrance, which starts the first line of dialogue.
            ShowTalk();
        }

        /// <summary>
        /// 튜토리얼 종료됐을때 처리
        /// </summary>
        public void OnEndComplete()
        {
            // Fired at the end of the closing animation, after the last line has been passed.
            if(OnTutorialCompleteEvent != null)
            {
                OnTutorialCompleteEvent();
            }
        }

        /// <summary>
        /// 다음 대화 보여주기 처리
        /// 튜토리얼 메인 말풍선은 자연스럽게 교체
        /// </summary>
        public void OnNextTalk()
        {
            SoundManager.Instance.Play(SoundManager.SOUND.BUTTON);

            // Hidden at once so a double tap cannot advance two lines.
            CommonUtil.SetActive(NextBtn, false);

            TalkManager.Hide();

            ShowTalk();
        }

        /// <summary>
        /// 대화내용 보여주기
        /// 인덱스 갱신
        /// 마지막 대화 이후에는 종료 애니메이션 재생
        /// </summary>
        private void ShowTalk()
        {
            if(contentsIndex < contents.Length)
            {
                string msg = contents[contentsIndex];
                TalkManager.Show(msg);
                contentsIndex++;
            }
            else
            {
                // Once every line has been shown, the next press plays the closing animation
                // instead of a bubble.
                Anim.Play("EndAnim");
            }
        }
    }
}
