/*
 * One selectable row in the balance list: SetBalanceData stores an entry's idx and title and shows
 * the title, and a click on ApplyBtn raises OnApplyDataEvent with both values.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data.Balance;
using SelvaTec.Component;


namespace SelvaTec.Lobby.Balance
{
    public class BalanceItem : MonoBehaviour
    {
        public delegate void BalanceItemDelegate(int idx, string title);
        public event BalanceItemDelegate OnApplyDataEvent;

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
        /// Call this before the row can be clicked; otherwise the event carries idx 0 and a null
        /// title.
        /// </summary>
        public void SetBalanceData(BalanceListData d) {
            this.title = d.title;
            this.idx = d.idx;
            this.TitleText.text = this.title;
        }
    }
}
