/*
 * Supplies string data to the scroll manager. InitScroll creates 200 entries, AddData appends 10
 * more, and the item event fills each visible item's title by its DataIndex. InitScroll must run
 * before AddData or any item event, because datas is null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Component;
using SelvaTec.Component.ScrollViewer;

public class ScrollTestView : MonoBehaviour
{
    public XScrollManager SManager;
    public List<XScrollItem> Items;
    private List<string> datas;

    // Start is called before the first frame update
    void Start()
    {
        SManager.OnItemSetEvent += SManager_OnItemSetEvent;
    }

    private void SManager_OnItemSetEvent(XScrollItem xitem)
    {
        // DataIndex must stay below the count last given to SManager.
        var data = datas[xitem.DataIndex];
        xitem.SetTitle(data);
    }

    public void InitScroll()
    {
        Debug.Log("스클롤 초기화");
        datas = new List<string>();
        for (int i = 0; i < 200; i++)
        {
            datas.Add(string.Format("Item {0}", i));
        }

        SManager.InitScroll(datas.Count, Items);
    }

    public void AddData()
    {
        for(int i = 0; i < 10; i++)
        {
            // datas.Count grows each pass, so the first AddData call names the new entries EX Item
            // 200 through 209.
            datas.Add(string.Format("EX Item {0}", datas.Count));
        }
        SManager.UpdateDataCount(datas.Count);
    }
}
