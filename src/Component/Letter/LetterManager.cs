/*
 * Lists the player's letters in a pooled scroll view and grants their rewards. Showing the view
 * clears the data, hides every row and requests the list from the server. The reply is appended to
 * Datas and handed to LetterDataManager; when any letters exist, their count goes to the scroll
 * manager, which then asks for rows through OnItemSetEvent. A receive click either grants a letter
 * with idx 0 at once or asks the server first. After granting, it removes the letter from Datas,
 * raises OnPropertyUpdateEvent and reloads the row. Granted rewards are applied to hero and play
 * data and shown in the receiver popup.
 */
using System;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Component.UI;
using SelvaTec.Save.Letter;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Api;
using SelvaTec.Service;
using SelvaTec.Save;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Letter;
using SelvaTec.Common;
using UnityEngine.UI;

namespace SelvaTec.Component.Letter
{
    public class LetterManager : UIBaseView
    {
        public LetterReceiverManager        LRManager;
        public delegate void                LetterPropertyDelegate();
        public event LetterPropertyDelegate OnPropertyUpdateEvent;

        // 스크롤 매니저
        public XScrollManager               SManager;
        // 아이템 리스트
        public List<LetterItem>             Items;

        public Text                         Message;
        public UIButton                     ReloadBtn;
        public UIButton                     AllReceiveBtn;
        public UIButton                     CloseBtn;

        // 데이터 리스트
        private List<LetterData>            Datas;

        void Awake()
        {

            Datas                           = new List<LetterData>();

            AllReceiveBtn.OnClickEvent      += AllReceiveBtn_OnClickEvent;
            ReloadBtn.OnClickEvent          += ReloadBtn_OnClickEvent;

            CloseBtn.OnClickEvent           += CloseBtn_OnClickEvent;

            // Every pooled row reports receive clicks to the same handler; rows are reused, so the
            // letter is read from the row when the click arrives.
            int sCount = Items.Count;

            for (int ii = 0; ii < sCount; ii++)
            {
                LetterItem item             = Items[ii];
                item.OnReceiveEvent         += Item_OnReceiveEvent;
            }

            SManager.OnItemSetEvent         += SManager_OnItemSetEvent;
            SManager.OnItemHideEvent        += SManager_OnItemHideEvent;
            SManager.OnItemViewEvent        += SManager_OnItemViewEvent;
            SManager.InitScroll<LetterItem>(0, Items);
        }

        private void ReloadBtn_OnClickEvent()
        {
            // Datas is cleared first because LoadLetter appends to it rather than replacing it.
            Datas.Clear();
            Reload();
        }

        private void SManager_OnItemViewEvent(ScrollViewer.XScrollItem item)
        {
            item.Hide();
        }

        private void SManager_OnItemHideEvent(int itemIdx)
        {
            // An index outside the pool is ignored.
            if (itemIdx >= 0 && itemIdx < Items.Count)
            {
                LetterItem item = Items[itemIdx];
                item.Hide();
            }
        }

        private void SManager_OnItemSetEvent(ScrollViewer.XScrollItem item)
        {
            int idx = item.DataIndex;

            // A row whose DataIndex has no letter keeps its previous content.
            if (idx >= 0 && idx < Datas.Count)
            {
                LetterData data = Datas[idx];

                LetterItem si   = item as LetterItem;

                si.SetLetterData(HeroResourceManager.Instance.LetterIcon(data.letter_type), data);
            }
        }

        private void AllReceiveBtn_OnClickEvent()
        {
            // Each listed letter is received as its row's receive button receives it, through the
            // first pool row set to that letter.
            LetterItem row = Items[0];

            // Iterates over a copy because receiving a letter with idx 0 removes it from Datas at
            // once, which would make enumerating the live list throw.
            foreach (LetterData data in Datas.ToArray())
            {
                row.SetLetterData(HeroResourceManager.Instance.LetterIcon(data.letter_type), data);
                Item_OnReceiveEvent(row);
            }
        }

        private void CloseBtn_OnClickEvent()
        {
            Hide();
        }

        private void LoadLetter()
        {
            // The callback runs on both success and failure; on failure Datas keeps only what it
            // held before, and LetterListView still runs so the loading message is replaced.
            APIManager.Instance.GetLetterList(GameServiceManager.Instance.GameID, (rd) =>
            {
                if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS)
                {
                    LetterList data     = rd.GetData<LetterList>();

                    if (data != null)
                    {
                        for (int ii = 0, count = data.List.Count; ii < count; ii++)
                        {
                            LetterData info = data.List[ii];
                            Datas.Add(info);
                        }
                    }
                }
                else
                {
                    Debug.Log("Fail.. : " + rd.message);
                }

                LetterListView();
            });
        }

        private void LetterListView()
        {
            // LetterDataManager is given Datas before the count is taken, so the count and the
            // empty message reflect whatever that call leaves in the list.
            LetterDataManager.Instance.GetLetterList(Datas);

            if (Datas.Count > 0)
            {
                SManager.InitDataCount(Datas.Count);
                CommonUtil.SetActive(Message, false);
            }
            else
            {
                CommonUtil.SetActive(Message, true);
                Message.text            = "받은 편지가 없습니다";
            }
        }

        // 아이템 하나 리로드
        private void ItemReload(int idx)
        {
            // The smaller count is passed to the scroll manager before the row at idx is reloaded.
            SManager.UpdateDataCount(Datas.Count);
            SManager.ReloadItem(idx);

            if (Datas.Count <= 0)
            {
                CommonUtil.SetActive(Message, true);
                Message.text            = "받은 편지가 없습니다";
            }
        }

        private void Item_OnReceiveEvent(LetterItem item)
        {
            LetterData data         = item.LetterData;

            if (data != null)
            {
                // The index is read before any removal, so the row that was clicked is the one
                // reloaded.
                int idx                 = item.DataIndex;

                // A letter with idx 0 is granted from its own property list without a server call,
                // and it is also removed from LetterDataManager.
                if (data.idx == 0)
                {
                    ReceiveReward(data.letter_type, data.property);

                    // Contains guards the removals against a letter that is no longer in Datas.
                    if (Datas.Contains(data))
                    {
                        Datas.Remove(data);
                        LetterDataManager.Instance.RemoveLetter(data);
                    }

                    if (OnPropertyUpdateEvent != null)
                    {
                        OnPropertyUpdateEvent();
                    }

                    ItemReload(idx);
                }
                else
                {
                    // The letter is captured before the request, so the entry removed on success
                    // is the one that was clicked, even if the row is rebound while waiting.
                    APIManager.Instance.GetLetterReceive(GameServiceManager.Instance.GameID, item, (rd) =>
                    {
                        if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS)
                        {
                            PropertyList list         = rd.GetData<PropertyList>();

                            // Here the rewards come from the server's reply, not from the letter's
                            // own property list.
                            ReceiveReward(list.letter_type, list.list);

                            if (Datas.Contains(data))
                            {
                                Datas.Remove(data);
                            }

                            if (OnPropertyUpdateEvent != null)
                            {
                                OnPropertyUpdateEvent();
                            }

                            ItemReload(idx);
                        }
                        else
                        {
                            // On failure nothing is removed or granted, so the letter stays listed
                            // and can be tried again.
                            Debug.Log("실패.." + rd.message);
                            SystemMessageManager.Instance.Show("이미 받은 보상이거나\r\n서버와의 통신을 실패하였습니다\r\n다시 시도해주세요");
                        }
                    });
                }
            }
        }

        private void ReceiveReward(CommonData.LETTER_TYPE letterType, List<PropertyData> list)
        {

            // A null or empty list grants nothing and shows no popup, but the empty-message check
            // below still runs.
            if (list != null && list.Count > 0)
            {
                for(int ii = 0, count = list.Count; ii < count; ii++){
                    PropertyData data = list[ii];
                    
                    switch(data.property_type)
                    {
                        case CommonData.PROPERTY_CODE.COSTUME:
                            // For costumes, property_count holds an armor code, and the costume is
                            // unlocked only when that armor has an owner hero.
                            CommonData.ARMOR_CODE ac = (CommonData.ARMOR_CODE)data.property_count;
                            CommonData.HERO owner = ArmorDataManager.Instance.GetArmorOwner(ac);

                            if (owner != CommonData.HERO.NONE)
                            {
                                HeroData.Instance.PurchasedUnlockCostume(ac);
                            }

                            break;

                        case CommonData.PROPERTY_CODE.PET_COUPON:
                            // For pet coupons, property_count holds a pet code, and that pet is
                            // set to READY.
                            CommonData.PET_CODE pc = (CommonData.PET_CODE)data.property_count;
                            HeroData.Instance.UpdatePet(pc, CommonData.PET_STATE.READY);
                        
                            break;

                        default:
                            // Every other property type is added to play data by its count.
                            PlayData.Instance.AddProperty(data.property_type, data.property_count);
                            break;
                    }
                }

                LRManager.Show(HeroResourceManager.Instance.LetterIcon(letterType), list);
            }

            if (Datas.Count == 0)
            {
                CommonUtil.SetActive(Message, true);
                Message.text            = "받은 편지가 없습니다";
            }
        }

        /// <summary>
        /// Each time the view is shown, the receive popup is closed and the letter list is fetched
        /// again from scratch.
        /// </summary>
        protected override void ShowAction()
        {
            LRManager.Hide();

            if (Datas != null)
            {
                Datas.Clear();
            }

            Reload();
        }

        public void HideReceiveView()
        {
            LRManager.Hide();
        }

        public bool IsShow { get { return gameObject.activeSelf;  } }

        public void Reload()
        {
            // Rows are hidden and the loading message is shown before the request, so old letters
            // don't stay visible while it is pending.
            ItemAllHide();

            CommonUtil.SetActive(Message, true);
            ReloadBtn.Hide();
            Message.text            = "편지를 확인하고 있습니다";

            LoadLetter();
        }

        private void ItemAllHide()
        {
            for (int ii = 0, count = Items.Count; ii < count; ii++)
            {
                LetterItem item     = Items[ii];
                item.Hide();
            }
        }

        public bool IsActiveReceivePopup { get { return LRManager.IsActive; } }

        public bool IsActive { get { return gameObject.activeSelf; } }
    }
}
