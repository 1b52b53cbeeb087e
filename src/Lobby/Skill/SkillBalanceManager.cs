/*
 * Shows a panel of skill balance presets from APIManager.GetSkillList and applies the chosen one
 * to GameData. Show activates the panel, clears old rows and requests the list; each entry becomes
 * a SkillBalanceItem row whose apply event fetches that preset by idx. LoadBalanceData parses the
 * reply as SkillData and passes it to GameData.Instance.SetSkillData, then shows a confirmation;
 * failures are only logged. Unlike the general balance panel, no active title is recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;


namespace SelvaTec.Lobby.Skill
{
    public class SkillBalanceManager : MonoBehaviour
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
            // Resets only the skill data in GameData; no request is sent.
            GameData.Instance.InitSkill();
        }

        void CloseBtn_OnClickEvent() {
            Hide();
        }

        public void Show() {
            this.gameObject.SetActive(true);

            this.ClearItem();
            this.LoadList();
        }

        void ClearItem() {
            // Destroy takes effect at the end of the frame, so the cached childCount and indices
            // remain valid during the loop.
            for (int i = 0, max = this.ContentView.transform.childCount; i < max; i++) {
                Transform childTr = this.ContentView.transform.GetChild(i);
                if (childTr != null) {
                    Destroy(childTr.gameObject);
                }
            }
        }

        void LoadList() {
            APIManager.Instance.GetSkillList(LoadListComplete);
        }

        void LoadListComplete(ResultData rd) {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                SkillBalanceList list = JsonUtility.FromJson<SkillBalanceList>(rd.data);

                for (int i = 0, max = list.List.Count; i < max; i++) {
                    SkillBalanceListData data = list.List[i];

                    GameObject go = Instantiate(BalanceItem);
                    go.transform.SetParent(ContentView.transform, false);

                    SkillBalanceItem item = go.GetComponent<SkillBalanceItem>();
                    item.OnApplyDataEvent += Item_OnApplyDataEvent;
                    item.SetSkillBalanceData(data);
                }
            } else {
                Debug.Log("Err : " + rd.data);
            }
        }

        /// <summary>
        /// The title from the row is ignored; only idx is sent to the server.
        /// </summary>
        void Item_OnApplyDataEvent(int idx, string title) {
            APIManager.Instance.GetSkillData(idx, LoadBalanceData);
        }

        void LoadBalanceData(ResultData rd) {
            if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
                SkillData data = JsonUtility.FromJson<SkillData>(rd.data);

                GameData.Instance.SetSkillData(data);

                // The empty callback means closing the notice triggers nothing further.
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
