/*
 * A scroll item that raises OnUseEvent with its DataIndex when UseBtn is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Component;
using SelvaTec.Component.ScrollViewer;

public class TestItem : XScrollItem
{
    public delegate void TestItemDelegate(int idx);
    public event TestItemDelegate OnUseEvent;

    public ScrollButton UseBtn;
    private int idx;

    // Start is called before the first frame update
    void Start()
    {
        UseBtn.OnClickEvent += UseBtn_OnClickEvent;
    }

    public void SetIdx(int i)
    {
        idx = i;
    }

    private void UseBtn_OnClickEvent()
    {
        // With no subscribers, the click is ignored.
        if(OnUseEvent != null)
        {
            // Sends DataIndex inherited from XScrollItem.
            OnUseEvent(DataIndex);
        }
    }
}
