/*
 * Recycles a fixed pool of XScrollItem rows across a longer data list inside a ScrollRect.
 * InitScroll binds the pool and measures the row and viewport heights. InitDataCount sizes the
 * content from the data count and lays out the first rows. OnScrolling turns the normalized
 * vertical scroll value into a direction, and UpdateScrollView compares the content offset with
 * the rows already placed, moving pooled items to newly needed rows. While it does so,
 * displayIndex steps around the pool as a ring and dataIndex steps through the data, and each
 * placed item goes to OnItemSetEvent so outside code can fill it.
 */
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Component.ScrollViewer {
    public class XScrollManager : MonoBehaviour {
        public UnityEngine.UI.ScrollRect ScrollView;
        /** Content rectTransform */
        public RectTransform ScrollContent;
        public float YTerm;
        /** 만들어지는 Item 배열 */
        XScrollItem[] Items;
        RectTransform ItemRect;

        /** Content 높이값 */
        float contentHeight;
        /** Item 하나의 높이값 */
        float itemHeight;
        /** 현재 보여지고 있는 인덱스 */
        int displayIndex;
        /** 데이터 인덱스 */
        int dataIndex;
        /** 데이터 카운트 */
        int dataCount;

        /** 아이템 셋팅 이벤트 */
        public delegate void XScrollDelegate(XScrollItem item);
        /// <summary>
        /// Raised for each item given an in-range data row; setItemPos does nothing unless this
        /// event has a subscriber, so without one rows are neither placed nor filled.
        /// </summary>
        public event XScrollDelegate OnItemSetEvent;
        public event XScrollDelegate OnItemViewEvent;

        public delegate void XScrollItemHideDelegate(int itemIdx);
        public event XScrollItemHideDelegate OnItemHideEvent;

        /// <summary>
        /// Direction of the previous fill pass; a change of direction makes UpdateScrollView
        /// re-base dataIndex from one edge of the pooled span to the other.
        /// </summary>
        private bool isLastUp = false;
        /// <summary>
        /// Last accepted normalized vertical scroll value (0 to 1), compared by OnScrolling to pick
        /// a direction; the reset paths set it back to 1.
        /// </summary>
        private float sp = 1f;

        /// <summary>
        /// 스크롤 뷰 초기화
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="itemList"></param>
        public void InitScroll<T>(int dc, List<T> itemList) {
            // Must run before the other methods: it fixes the pool, and since the first item's
            // height is read below, the list needs at least one element and every element must be
            // an XScrollItem.
            dataCount = dc;

            // 아이템을 Bind
            Items = new XScrollItem[itemList.Count];
            for (int i = 0, max = itemList.Count; i < max; i++) {
                Items[i] = itemList[i] as XScrollItem;
                Items[i].Hide();
            }
            ItemRect = Items[0].ItemRect;
            itemHeight = ItemRect.rect.height;

            // 스크롤 히이트값 계산
            contentHeight = this.gameObject.GetComponent<RectTransform>().rect.height;
            
            // contentHeight is the viewport height of this object's RectTransform. Every item
            // stays hidden after this call; rows appear only once InitDataCount lays them out.
            UpdateDataCount();
        }

        /// <summary>
        /// Replaces the data count, resizes the content and lays out the first rows from pool slot
        /// 0; with scrollToTop false the current scroll offset is kept as the content's top.
        /// </summary>
        public void InitDataCount(int c, bool scrollToTop = true) {
            ScrollView.StopMovement();
            this.dataCount = c;
            float tmp = 0;
            if(!scrollToTop) {
                tmp = ScrollContent.offsetMax.y;
            }
            // This height has one more YTerm than the other height formulas: itemHeight 100, YTerm
            // 10 and 5 rows give 500 + 40 + 10 = 550, where UpdateDataCount gives 540.
            float tmpContentHeight = (itemHeight * dataCount) + ((dataCount - 1) * YTerm) + YTerm;
            ScrollContent.offsetMin = new Vector2(0, -tmpContentHeight + tmp);
            ScrollContent.offsetMax = new Vector2(0, tmp);
            
            sp = 1f;
            isLastUp = false;

            FirstItemDisplay();
        }

        /// <summary>
        /// Same resize as UpdateDataCount but without stopping inertia or checking ScrollView;
        /// items are not repositioned here.
        /// </summary>
        public void AddDataCount(int c) {
            float tmp = 0;
            if (c != -1) {
                this.dataCount = c;
                tmp = ScrollContent.offsetMax.y;
            } else {
                sp = 1f;
            }
            float tmpContentHeight = (itemHeight * dataCount) + ((dataCount - 1) * YTerm);
            ScrollContent.offsetMin = new Vector2(0, -tmpContentHeight + tmp);
            ScrollContent.offsetMax = new Vector2(0, tmp);
        }

        /// <summary>
        /// 데이터 카운트만큼 스크롤뷰를 재셋팅함
        /// </summary>
        public void UpdateDataCount(int c = -1) {
            // Does nothing when ScrollView is unset. Stopping movement first keeps inertia from
            // shifting the content off the offsets written below.
            if(ScrollView != null) {
                ScrollView.StopMovement();
                float tmp = 0;
                // With c of -1 the count is kept, the top goes back to 0 and sp to 1; any other c
                // replaces the count and keeps the current offset.
                if (c != -1) {
                    this.dataCount = c;
                    tmp = ScrollContent.offsetMax.y;
                } else {
                    sp = 1f;
                }
                float tmpContentHeight = (itemHeight * dataCount) + ((dataCount - 1) * YTerm);
                ScrollContent.offsetMin = new Vector2(0, -tmpContentHeight + tmp);
                ScrollContent.offsetMax = new Vector2(0, tmp);
            }
        }

        /// <summary>
        /// 첫번째 아이템을 보여줌
        /// </summary>
        private void FirstItemDisplay() {
            // Shows min(dataCount, pool size) rows from data row 0 in slots 0 upward; for example
            // 3 rows with 8 slots fill slots 0 to 2 and hide slots 3 to 7 with data index -1.
            if (Items != null) {
                int showItemCount = dataCount;
                if (showItemCount >= Items.Length) {
                    showItemCount = Items.Length;
                }
                int showItemCountIndex = showItemCount - 1;

                for (int i = 0, max = showItemCount; i < max; i++) {
                    float itemY = (itemHeight + YTerm) * i;
                    setItemPos(i, i, itemY);
                }
                for (int i = showItemCount, max = Items.Length; i < max; i++) {
                    Items[i].SetIndex(-1, i);
                    Items[i].Hide();
                }

                // Both cursors point at the last placed row (2 in that example), which
                // UpdateScrollView continues from; with no data they become -1.
                displayIndex = showItemCountIndex;
                dataIndex = showItemCountIndex;
            } else {
                Debug.Log("아이템 없음");
            }
        }

        /// <summary>
        /// 원하는 idx 있는곳에 아이템을 보여줌
        /// </summary>
        /// <param name="idx"></param>
        public void ScrollToItem(int idx) {
            // dataCount 사이에 있으면서 null이 아니면
            if(idx >= 0 && idx < dataCount && this.ScrollView != null) {
                ScrollView.StopMovement();
                // The target top offset is idx strides, clamped to the content end: idx 10 with
                // stride 110, 20 rows (2190) and a 300 viewport gives 1100, below the 1890
                // maximum.
                float sp = idx * (itemHeight + YTerm);
                float tmpContentHeight = (itemHeight * dataCount) + ((dataCount - 1) * YTerm);
                if (sp < 0) {
                    sp = 0;
                } else if (sp > tmpContentHeight - contentHeight) {
                    sp = tmpContentHeight - contentHeight;
                }
                ScrollContent.offsetMin = new Vector2(0, -tmpContentHeight + sp);
                ScrollContent.offsetMax = new Vector2(0, sp);

                // This passes the field this.sp rather than the local offset, so the compared
                // values are equal, isUp is false and the downward fill runs against the new
                // offset.
                OnScrolling(new Vector2(0f, this.sp));
            }
        }

        /// <summary>
        /// 리로드함
        /// </summary>
        /// <param name="startIndex">시작위치</param>
        public void ReloadItem(int startIndex) {
            // Re-places and re-raises OnItemSetEvent for pooled items whose DataIndex is at or
            // after startIndex, keeping their slot and row; rows now beyond dataCount get hidden.
            for (int j = 0, max = Items.Length; j < max; j++) {
                XScrollItem item = Items[j];
                if (startIndex <= item.DataIndex) {
                    float itemY = (itemHeight + YTerm) * item.DataIndex;
                    item.SetItemPos(itemY);
                    this.setItemEvent(item);
                }
            }
        }

        /// <summary>
        /// 화면 UI 새로 고침
        /// </summary>
        public void Refresh() {
            // Passes the opposite of the last direction, so the direction-change branch in
            // UpdateScrollView re-bases dataIndex before filling rows for the current offset.
            UpdateScrollView(!isLastUp);
        }

        /// <summary>
        ///  itemIdx; // pool 에 있는 갯 수
        ///  itemY; // item 길이
        /// </summary>
        /// <param name="dataIdx"></param>
        /// <param name="itemIdx"></param>
        /// <param name="y"></param>
        private void setItemPos(int dataIdx, int itemIdx, float y) {
            if(itemIdx >= 0 && itemIdx < Items.Length) {
                if(this.OnItemSetEvent != null) {
                    XScrollItem item = null;
                    item = Items[itemIdx];
                    item.SetIndex(dataIdx, itemIdx);
                    item.SetItemPos(y);
                    this.setItemEvent(item);
                }
            }
        }

        /// <summary>
        /// 아이템에서 외부로 이벤트 전달 및 스크롤뷰 사이즈에서 벗어나는 아이템은 숨김
        /// </summary>
        /// <param name="item"></param>
        private void setItemEvent(XScrollItem item) {
            if (item.DataIndex >= 0 && item.DataIndex < dataCount) {
                if (this.OnItemSetEvent != null) {
                    this.OnItemSetEvent(item);
                }
            } else {
                item.Hide();
            }
        }

        /// <summary>
        /// 숨김 이벤트
        /// </summary>
        /// <param name="itemIdx"></param>
        private void setItemHide(int itemIdx) {
            if (itemIdx >= 0 && itemIdx < Items.Length) {
                XScrollItem item = Items[itemIdx];
                item.Hide();
            }

            if(this.OnItemHideEvent != null) {
                this.OnItemHideEvent(itemIdx);
            }
        }

        /// <summary>
        /// 스크롤뷰 이벤트 상하 값
        /// </summary>
        /// <param name="p"></param>
        public void OnScrolling(Vector2 p) {
            if (Items != null) {
                // Values outside 0..1, as produced by elastic overscroll, are ignored; a rise over
                // the previous value counts as moving up.
                if (p.y >= 0 && p.y <= 1) {
                    bool isUp = false;
                    if (sp < p.y) {
                        isUp = true;
                    }
                    sp = p.y;
                    UpdateScrollView(isUp);
                }
            }
        }

        /// <summary>
        /// 스크롤 상하 탐색 후 업데이트 함
        /// </summary>
        /// <param name="isUp"></param>
        private void UpdateScrollView(bool isUp) {
            float tmpContentY = ScrollContent.offsetMax.y;

            // 스크롤이 아래로 이동할 때
            if (!isUp) {
                // After an upward pass dataIndex marks the top of the pooled span, so adding pool
                // size minus 1 moves it to the bottom row, clamped to dataCount.
                if (isLastUp != isUp) {
                    int itemsMaxIndex = Items.Length - 1;
                    dataIndex = dataIndex + itemsMaxIndex;
                    if (dataIndex >= dataCount) {
                        dataIndex = dataCount;
                    }
                }
                // Example: offset 250, viewport 300, itemHeight 100, YTerm 10 give ceil(540 / 110)
                // = 5, so rows up to 5 must be present.
                int lastVisibleRow = Mathf.CeilToInt((tmpContentY + contentHeight - YTerm) / (itemHeight + YTerm));

                if (dataIndex < lastVisibleRow) {
                    // Each new row takes the next slot in ring order, and dataIndex advances to
                    // that row.
                    for (int i = dataIndex + 1, max = lastVisibleRow; i <= max; i++) {
                        if (i >= 0 && i < dataCount) {
                            
                            displayIndex++;
                            if (displayIndex >= Items.Length) {
                                displayIndex = 0;
                            }

                            float itemY = (itemHeight + YTerm) * i;
                            setItemPos(i, displayIndex, itemY);
                            dataIndex = i;
                        }
                    }
                }
            }
            // 스크롤이 위로 이동할 때
            else {
                // After a downward pass dataIndex marks the bottom, so subtracting pool size minus
                // 1 moves it to the span's top row, clamped to 0.
                if (isLastUp != isUp) {
                    int itemsMaxIndex = Items.Length - 1;
                    dataIndex = dataIndex - itemsMaxIndex;
                    if (dataIndex < 0) {
                        dataIndex = 0;
                    }
                } else {
                }
                // Example: offset 250, itemHeight 100, YTerm 10 give ceil((250 - 110 - 10) / 110)
                // = ceil(1.18) = 2, so rows down to 2 are filled.
                int firstNeededRow = Mathf.CeilToInt((tmpContentY - (itemHeight + YTerm) - YTerm) / (itemHeight + YTerm));

                if (dataIndex >= firstNeededRow) {
                    for (int i = dataIndex - 1, max = firstNeededRow; i >= max; i--) {
                        if (i >= 0 && i < dataCount) {

                            float itemY = (itemHeight + YTerm) * i;
                            // The current slot is reused for the new row before displayIndex steps
                            // back one slot around the ring.
                            setItemPos(i, displayIndex, itemY);
                            displayIndex--;
                            if (displayIndex < 0) {
                                displayIndex = Items.Length - 1;
                            }
                            dataIndex = i;
                            if (dataIndex < 0) {
                                dataIndex = 0;
                            }
                        }
                    }
                }
            }
             
            isLastUp = isUp;
        }

        /// <summary>
        /// 보여질 아이템 다름 인덱스 
        /// </summary>
        /// <param name="isAdd"></param>
        /// <returns></returns>
        private int GetDisplayIndex(bool isAdd) {
            int res = 0;
            if (Items != null) {
                if (isAdd) {
                    displayIndex++;
                    if (displayIndex >= Items.Length) {
                        displayIndex = 0;
                    }
                    res = displayIndex;
                } else {
                    displayIndex--;
                    if (displayIndex < 0) {
                        displayIndex = Items.Length - 1;
                    }
                }
                res = displayIndex;
            }
            return res;
        }

        private int GetDataIndex(bool isAdd) {
            int res = -1;
            if(isAdd) {
                dataIndex++;
                if(dataIndex >= dataCount) {
                    dataIndex = dataCount - 1;
                }
            } else {
                dataIndex--;
                if(dataIndex < 0) {
                    dataIndex = 0;
                }
            }
            res = dataIndex; 
            return res;
        }

        // 보여질 때 이벤트
        public void Show() {
            CommonUtil.SetActive(this.gameObject, true);
        }

        // 숨길 때 이벤트
        public void Hide() {
            CommonUtil.SetActive(this.gameObject, false);
        }
    }
}
