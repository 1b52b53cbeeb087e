/*
 * One tab of the inventory tab bar: a press raises OnTabSelected with this tab's index, and
 * SetSelected swaps the sprite and vertical offsets to give the chosen look.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using SelvaTec.Common;

namespace SelvaTec.Component.UI {

  public class InventoryTab : MonoBehaviour, IPointerDownHandler {
    public delegate void InventoryTabDelegate(int idx);
    public event InventoryTabDelegate OnTabSelected;

    public Sprite[] TabSprite;
    public RectTransform TabRect;
    public Image TabImage;
    public int TabIndex;
    public GameObject NewIcon;

    /// <summary>
    /// Selecting moves both edges up by 34 units, from -44/76 to -10/110, so the tab rises while
    /// its 120-unit height stays the same.
    /// </summary>
    float TabDefaultYMin = -44;
    float TabDefaultYMax = 76;
    float TabSelectedYMin = -10;
    float TabSelectedYMax = 110;

    public void OnPointerDown(PointerEventData eventData) {
      TabSelected();
    }

    public void TabSelected() {
      if (OnTabSelected != null) {
        OnTabSelected(TabIndex);
      }
    }

    /// <summary>
    /// TabSprite needs at least two entries: index 1 for selected, 0 otherwise. Selecting also
    /// hides the new icon.
    /// </summary>
    public void SetSelected(bool isSelected) {
      if (isSelected) {
        CommonUtil.SetActive(NewIcon, false);
        TabImage.sprite = TabSprite[1];
        TabRect.offsetMin = new Vector2(TabRect.offsetMin.x, TabSelectedYMin);
        TabRect.offsetMax = new Vector2(TabRect.offsetMax.x, TabSelectedYMax);
      }
      else {
        TabImage.sprite = TabSprite[0];
        TabRect.offsetMin = new Vector2(TabRect.offsetMin.x, TabDefaultYMin);
        TabRect.offsetMax = new Vector2(TabRect.offsetMax.x, TabDefaultYMax);
      }
    }

    public void ShowNewIcon(bool isShow=true) {
      CommonUtil.SetActive(NewIcon, isShow);
    }
  }
}
