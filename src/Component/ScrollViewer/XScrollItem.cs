/*
 * A scroll list entry that records which data row and which slot it shows, and positions itself
 * vertically by offsets measured from the top. Hide resets both indices to -1, which marks the
 * entry as unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Component.ScrollViewer
{
    public class XScrollItem : MonoBehaviour
    {
        public Text title;

        private RectTransform rect;

        protected int dataIndex = -1;
        protected int itemIndex = -1;

        /// <summary>
        /// The RectTransform is fetched once on first use and cached.
        /// </summary>
        public RectTransform ItemRect // 동적 리사이징 위치 관리
        {
            get
            {
                if (rect == null)
                {
                    rect = GetComponent<RectTransform>();
                }

                return rect;
            }
        }

        public void SetTitle(string t)
        {
            title.text = t;
        }

        /// <summary>
        /// y is the distance down from the top. With y = 200 and a height of 100, the offsets
        /// become -300 and -200, so the entry keeps its current height.
        /// </summary>
        public void SetItemPos(float y)
        {
            RectTransform r = ItemRect;

            float size = r.rect.height;

            float bottomEdgeY = -y - size;
            float topEdgeY = -y;

            r.offsetMin = new Vector2(0, bottomEdgeY);
            r.offsetMax = new Vector2(0, topEdgeY);

            Show();
        }

        public void SetIndex(int dIdx, int iIdx)
        {
            dataIndex = dIdx;
            itemIndex = iIdx;
        }

        public int DataIndex
        {
            get { return dataIndex; }
        }

        public void SetDataIndex(int idx)
        {
            dataIndex = idx;
        }

        public int ItemIndex
        {
            get { return itemIndex; }
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            dataIndex = -1;
            itemIndex = -1;

            CommonUtil.SetActive(gameObject, false);
        }
    }
}
