/*
 * Shows a panel of weapon balance presets and applies the chosen one to the shared EquipmentData
 * instance. Show activates the panel, clears old rows and requests the list from
 * GetWeaponBalanceList; each entry becomes a WeaponBalanceItem row. A row's apply event fetches
 * that preset by idx, and LoadBalanceData parses the reply into a new EquipmentData and passes it
 * to EquipmentData.Instance.SetData before showing a confirmation. Failures at either step only
 * log the server text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Equipment;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;


namespace SelvaTec.Lobby.Weapon
{
    public class WeaponBalanceManager : MonoBehaviour
    {
        public GameObject BalanceItem;
        public GameObject ContentView;
        public RectTransform ContentRect;

        public UIButton InitBtn;
        public UIButton CloseBtn;


        void Start() {
            InitBtn.OnClickEvent += InitBtn_OnClickEvent;
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
        }

        void InitBtn_OnClickEvent() {
            // Only the weapon overrides are dropped, so the bundled weapon data applies again.
            EquipmentData.Instance.Clear();
        }

        void CloseBtn_OnClickEvent() {
            this.Hide();
        }

        public void Show() {
            this.gameObject.SetActive(true);

            // Clearing before loading keeps a repeated Show from stacking duplicate rows.
            this.ClearItem();
            this.LoadList();
        }

        void ClearItem() {
            // Destroy is deferred to the end of the frame, so indices 0 to childCount - 1 stay
            // valid throughout the loop.
            for (int i = 0, max = this.ContentView.transform.childCount; i < max; i++) {
                Transform childTr = this.ContentView.transform.GetChild(i);
                if (childTr != null) {
                    Destroy(childTr.gameObject);
                }
            }
        }

        void LoadList() {
            APIManager.Instance.GetWeaponBalanceList(LoadListComplete);
        }

        void LoadListComplete(ResultData rd) {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                WeaponBalanceList list = JsonUtility.FromJson<WeaponBalanceList>(rd.data);

                for (int i = 0, max = list.List.Count; i < max; i++) {
                    WeaponBalanceListData data = list.List[i];

                    GameObject go = Instantiate(this.BalanceItem);
                    go.transform.SetParent(this.ContentView.transform, false);

                    WeaponBalanceItem item = go.GetComponent<WeaponBalanceItem>();
                    item.OnApplyDataEvent += Item_OnApplyDataEvent;
                    item.SetBalanceData(data);
                }
            } else {
                Debug.Log("Err : " + rd.data);
            }
        }

        /// <summary>
        /// Only idx is used; the title is dropped, so no active preset name is recorded for
        /// weapons.
        /// </summary>
        void Item_OnApplyDataEvent(int idx, string title) {
            APIManager.Instance.GetWeaponBalanceData(idx, LoadBalanceData);
        }

        void LoadBalanceData(ResultData rd) {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                // The parsed object is separate from EquipmentData.Instance; its values reach the
                // shared instance only through SetData.
                EquipmentData data = JsonUtility.FromJson<EquipmentData>(rd.data);

                EquipmentData.Instance.SetData(data);

                SystemMessageManager.Instance.Show("적용되었습니다.", (bool isConfirm) => { }, null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
            } else {
                Debug.Log("에러 : " + rd.data);
            }
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }
    }
}
