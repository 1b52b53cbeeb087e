/*
 * Drives one selector row that steps an integer with left and right arrow buttons and shows it in
 * StageIndexText. MoveType sets what the value means: Init seeds it from the saved stage level,
 * CommonState.StageIndex or the saved phase. The row shows a level title for LEVEL and the plain
 * number otherwise. The optional move button raises OnLevelChangeEvent with the value, which is
 * also readable through Value.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Component.StageSelector {
    public class StageSelectorItem : MonoBehaviour {
        public enum MOVE_TYPE {
            LEVEL,
            STAGE,
            PHASE
        }

        public MOVE_TYPE MoveType; 

        public delegate void StageSelectorItemDelegate(int level);
        public event StageSelectorItemDelegate OnLevelChangeEvent;

        private int selectedValue = 0;

        public UnityEngine.UI.Text StageTitleText;
        public UnityEngine.UI.Image StageImage;
        public ScrollButton LeftArrowBtn;
        public ScrollButton RightArrowBtn;
        public UnityEngine.UI.Text StageIndexText;
        public ScrollButton MoveBtn;

        public UnityEngine.UI.Text LockText;
        public UnityEngine.UI.Image LockCoverImage;

        // Use this for initialization
        void Start() {
            // The arrow buttons must be assigned; the move button is optional.
            LeftArrowBtn.OnClickEvent += LeftArrowBtn_OnClickEvent;
            RightArrowBtn.OnClickEvent += RightArrowBtn_OnClickEvent;
            if(MoveBtn != null) {
                MoveBtn.OnClickEvent += MoveBtn_OnClickEvent;
            }
        }

        public void Init() {
            selectedValue = 0;
            // Values read here are not clamped; the arrow limits apply only after a click.
            switch(MoveType) {
                case MOVE_TYPE.LEVEL:
                   selectedValue = StageData.Instance.StageLevel;
                    break;
                case MOVE_TYPE.STAGE:
                    selectedValue = CommonState.StageIndex;
                    break;
                case MOVE_TYPE.PHASE:
                    selectedValue = StageData.Instance.StagePhase;
                    break;
            }
            UpdatePhase();
        }

        private void MoveBtn_OnClickEvent() {
            if (OnLevelChangeEvent != null) {
                OnLevelChangeEvent(selectedValue);
            }
        }

        private void RightArrowBtn_OnClickEvent() {
            // STAGE is capped at 5 and PHASE at max_phase, while LEVEL has no upper cap. Example:
            // PHASE at 3 with max_phase 3 goes to 4 and is clamped back to 3.
            selectedValue++;
            switch (MoveType) {
                case MOVE_TYPE.LEVEL:
                    break;
                case MOVE_TYPE.STAGE:
                    if (selectedValue >= 5) {
                        selectedValue = 5;
                    }
                    break;
                case MOVE_TYPE.PHASE:
                    if (selectedValue >= GameData.Instance.Phase.max_phase) {
                        selectedValue = GameData.Instance.Phase.max_phase;
                    }
                    break;
            }

            UpdatePhase();
        }

        private void LeftArrowBtn_OnClickEvent() {
            // Every type has a floor of 1.
            selectedValue--;
            if (selectedValue < 1) {
                selectedValue = 1;
            }

            UpdatePhase();
        }

        /// <summary>
        /// Only the text changes here; no event is raised until the move button is pressed.
        /// </summary>
        private void UpdatePhase() {
            string res = string.Empty;
            switch(MoveType) {
                case MOVE_TYPE.LEVEL:
                    res = StageData.Instance.GetLevelTitle(selectedValue);
                    break;
                case MOVE_TYPE.STAGE:
                case MOVE_TYPE.PHASE:
                    res = selectedValue.ToString();
                    break;
            }
            StageIndexText.text = res;
        }

        public int Value { get { return this.selectedValue; } }
    }
}
