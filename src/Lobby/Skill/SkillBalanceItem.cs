/*
 * One selectable row in the skill balance list: SetSkillBalanceData stores an entry's idx and
 * title and shows the title, and clicking ApplyBtn raises OnApplyDataEvent with both values.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Component;


namespace SelvaTec.Lobby.Skill
{
    public class SkillBalanceItem : MonoBehaviour
    {
        public delegate void SkillBalanceItemDelegate(int idx, string title);
        public event SkillBalanceItemDelegate OnApplyDataEvent;

        public Text TitleText;
        public ScrollButton ApplyBtn;

        string title;
        int idx;


        void Start() {
            ApplyBtn.OnClickEvent += ApplyBtn_OnClickEvent;
        }

        void ApplyBtn_OnClickEvent() {
            if (this.OnApplyDataEvent != null) {
                this.OnApplyDataEvent(this.idx, this.title);
            }
        }

        /// <summary>
        /// Must run before the row is clicked; otherwise the event sends idx 0 and a null title.
        /// </summary>
        public void SetSkillBalanceData(SkillBalanceListData d) {
            this.title = d.title;
            this.idx = d.idx;
            this.TitleText.text = this.title;
        }
    }
}
