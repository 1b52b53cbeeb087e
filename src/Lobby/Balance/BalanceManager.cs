/*
 * Shows a panel listing balance presets fetched from APIManager and applies the one the user picks
 * to GameData. Show activates the panel, destroys old rows and requests the list; LoadListComplete
 * parses the JSON reply and creates one BalanceItem row per entry, subscribing to each row's apply
 * event. A row's apply asks the server for that preset's data by idx, and LoadBalanceData hands it
 * to GameData.Instance.SetBalanceData and shows a confirmation. CommonData.BALANCE_TITLE records
 * which preset is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Balance;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;


namespace SelvaTec.Lobby.Balance
{
    public class BalanceManager : MonoBehaviour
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

        /// <summary>
        /// Resets the active title to the fixed default label and reinitialises GameData, without
        /// contacting the server.
        /// </summary>
        void InitBtn_OnClickEvent() {
            CommonData.BALANCE_TITLE = "기본값";
            GameData.Instance.Init();
        }

        void CloseBtn_OnClickEvent() {
            this.Hide();
        }

        public void Show() {
            this.gameObject.SetActive(true);

            // Old rows are cleared before the new request so a repeated Show does not stack
            // duplicate rows.
            this.ClearItem();
            this.LoadList();
        }

        void ClearItem() {
            // Destroy is deferred until the end of the frame, so childCount and the child indices
            // stay stable while this loop runs.
            for (int i = 0, max = this.ContentView.transform.childCount; i < max; i++) {
                Transform childTr = this.ContentView.transform.GetChild(i);
                if (childTr != null) {
                    Destroy(childTr.gameObject);
                }
            }
        }

        void LoadList() {
            APIManager.Instance.GetBalanceList(LoadListComplete);
        }

        /// <summary>
        /// On failure only the error text is logged and the list stays empty.
        /// </summary>
        void LoadListComplete(ResultData rd) {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                BalanceList list = JsonUtility.FromJson<BalanceList>(rd.data);

                for (int i = 0, max = list.List.Count; i < max; i++) {
                    BalanceListData data = list.List[i];

                    GameObject go = Instantiate(this.BalanceItem);
                    go.transform.SetParent(this.ContentView.transform, false);

                    BalanceItem item = go.GetComponent<BalanceItem>();
                    item.OnApplyDataEvent += Item_OnApplyDataEvent;
                    item.SetBalanceData(data);
                }
            } else {
                Debug.Log("Err : " + rd.data);
            }
        }

        void Item_OnApplyDataEvent(int idx, string title) {
            // The title is recorded only once the fetch succeeds, so a failed fetch keeps the
            // current title.
            APIManager.Instance.GetBalanceData(idx, (ResultData rd) => {
                if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                    CommonData.BALANCE_TITLE = title;
                }
                LoadBalanceData(rd);
            });
        }

        void LoadBalanceData(ResultData rd) {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                // JsonUtility builds a new BalanceData from the reply text before it is passed to
                // GameData.
                BalanceData data = JsonUtility.FromJson<BalanceData>(rd.data);

                GameData.Instance.SetBalanceData(data);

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
