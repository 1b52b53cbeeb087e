/*
 * One selectable row in the weapon balance list: SetBalanceData keeps the entry's idx and title
 * and displays the title, and an ApplyBtn click raises OnApplyDataEvent with both.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data.Equipment;
using SelvaTec.Component;


namespace SelvaTec.Lobby.Weapon
{
    public class WeaponBalanceItem : MonoBehaviour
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
        /// Call before the row is clickable, or the event passes idx 0 and a null title.
        /// </summary>
        public void SetBalanceData(WeaponBalanceListData d) {
            this.title = d.title;
            this.idx = d.idx;
            this.TitleText.text = this.title;
        }
    }
}
