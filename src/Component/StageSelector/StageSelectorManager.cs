/*
 * Controls the stage selection panel built from three StageSelectorItem rows and several buttons.
 * Pressing the phase row's move button, the stage move button or the max-level button raises
 * OnGameChangeEvent and then hides the panel; the battle button raises OnBattleEvent. Show hides
 * the close button, refreshes the summary text and re-seeds each row from saved state before
 * activating the panel, and OnShowComplete brings the close button back.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Component.StageSelector {
    public class StageSelectorManager : MonoBehaviour {
        public delegate void StageSelectorDelegate();
        public event StageSelectorDelegate OnGoLobbyEvent;
        public event StageSelectorDelegate OnGameChangeEvent;
        public event StageSelectorDelegate OnBattleEvent;

        public GameObject HomeBtnView;

        public StageSelectorItem LevelSeletItem;
        public StageSelectorItem StageSelectItem;
        public StageSelectorItem PhaseSelectItem;

        public ScrollButton ExitGameBtn;

        public ScrollButton StageMoveBtn;
        public ScrollButton BattleBtn;

        public SelvaTec.Component.UI.UIButton CloseBtn;

        public UnityEngine.UI.Text TravelPointText;

        public ScrollButton RankBtn;

        public UnityEngine.UI.Text MaxLevelText;
        public ScrollButton MaxLevelMoveBtn;

        public bool UseHome = true;

        // Use this for initialization
        void Start() {
            // StageMoveBtn is optional; the other buttons and rows must be assigned. When UseHome
            // is false the home button view is hidden.
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
            LevelSeletItem.OnLevelChangeEvent += LevelSeletItem_OnLevelChangeEvent;
            StageSelectItem.OnLevelChangeEvent += StageSelectItem_OnLevelChangeEvent;
            PhaseSelectItem.OnLevelChangeEvent += PhaseSelectItem_OnLevelChangeEvent;
            if(StageMoveBtn != null) {
                StageMoveBtn.OnClickEvent += StageMoveBtn_OnClickEvent;
            }
            ExitGameBtn.OnClickEvent += ExitGameBtn_OnClickEvent;
            MaxLevelMoveBtn.OnClickEvent += MaxLevelMoveBtn_OnClickEvent;
            BattleBtn.OnClickEvent += BattleBtn_OnClickEvent;
            if (!UseHome) {
                HomeBtnView.SetActive(false);
            }
            
            InitView();
        }

        private void BattleBtn_OnClickEvent() {
            if (OnBattleEvent != null) {
                OnBattleEvent();
            }
        }

        private void MaxLevelMoveBtn_OnClickEvent() {
            if (OnGameChangeEvent != null) {
                OnGameChangeEvent();
            }
            this.Hide();
        }

        private void ExitGameBtn_OnClickEvent() {
        }

        private void LevelSeletItem_OnLevelChangeEvent(int level) {
            
        }

        private void StageSelectItem_OnLevelChangeEvent(int level) {
            
        }

        /// <summary>
        /// OnGameChangeEvent carries no argument, so the level passed here is not forwarded.
        /// </summary>
        private void PhaseSelectItem_OnLevelChangeEvent(int level) {
            MoveStage();
        }

        private void MoveStage() {
            // Listeners run before Hide, while the panel is still active.
            if (OnGameChangeEvent != null) {
                OnGameChangeEvent();
            }
            this.Hide();
        }

        private void StageMoveBtn_OnClickEvent() {
            MoveStage();
        }

        private void CloseBtn_OnClickEvent() {
            this.Hide();
        }

        public void Show() {
            // The close button stays hidden until OnShowComplete is called.
            CloseBtn.gameObject.SetActive(false);
            
            InitView();

            LevelSeletItem.Init();
            StageSelectItem.Init();
            PhaseSelectItem.Init();

            this.gameObject.SetActive(true);
        }
        
        private void InitView() {
            TravelPointText.text = string.Format("{0}", StageData.Instance.travelPoint);

            int tmpLevel = StageData.Instance.StageLevel;
            int tmpStage = CommonState.StageIndex;
            int tmpPhase = StageData.Instance.StagePhase;
            int maxPhase = GameData.Instance.Phase.max_phase;
            // Combines stage and phase into one running phase number: stage 2, max_phase 5 and
            // phase 3 give (2 - 1) * 5 + 3 = 8, shown after the level.
            tmpPhase = (tmpStage - 1) * maxPhase + tmpPhase;
            MaxLevelText.text = string.Format("레벨 {0} - {1}", tmpLevel, tmpPhase);
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }

        public void OnShowComplete() {
            CloseBtn.gameObject.SetActive(true);
        }
    }
}
