/*
 * Drives one selectable option row. SetOptionView shows an option text and allows selection, while
 * Ready shows a placeholder and blocks it. OnSelectOption raises OnSelectedEvent with ItemIndex
 * and OptionIndex only while the row is enabled, and SetSelected only swaps the select image's
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Lang;

namespace SelvaTec.Game.Component
{
    public class WeaponOptionItem : MonoBehaviour
    {
        public int              ItemIndex;
        public int              OptionIndex;

        public RectTransform    ItemRect;
        public Text             OptionText;
        public Image            SelectImage;
        public Text             SelectText;

        public delegate void WeaponOptionItemDelegate(int itemIndex, int optionIndex);

        public event WeaponOptionItemDelegate OnSelectedEvent;

        /// <summary>
        /// Gates OnSelectOption; SetOptionView sets it, Ready clears it, and SetEnable changes it
        /// directly.
        /// </summary>
        private bool            isEnable = false;

        /// <summary>
        /// Dark grey with all three channels at 0.23, used for the unselected state.
        /// </summary>
        private Color           defaultColor = new Color(0.23f,0.23f,0.23f);
        private Color           selectedColor = Color.red;

        void Start()
        {

        }

        public string AbilityText { get { return OptionText.text; } }

        public void SetOptionView(string optionTitle)
        {
            Show();

            this.isEnable           = true;
            this.OptionText.text    = optionTitle;

            CommonUtil.SetActive(SelectImage.gameObject, true);
        }

        public void Ready(CommonData.ITEM_TYPE item = CommonData.ITEM_TYPE.WEAPON, string msg = "")
        {
            Show();

            this.isEnable           = false;

            CommonUtil.SetActive(SelectImage.gameObject, false);

            // A non-empty msg overrides the default text. With the default empty msg, a weapon row
            // shows its OptionIndex followed by UI_156, so option 2 reads 2 and that text; any
            // other item type shows UI_157.
            if (!string.Empty.Equals(msg))
            {
                OptionText.text     = msg;
            }
            else if (item == CommonData.ITEM_TYPE.WEAPON)
            {
                OptionText.text         = string.Format("{0} {1}", OptionIndex, Language.Instance.UI_156);
            }
            else
            {
                OptionText.text         = Language.Instance.UI_157;
            }
            
        }

        public void SetSelected(bool select)
        {
            if (select)
            {
                SelectImage.color = selectedColor;
            }
            else
            {
                SelectImage.color = defaultColor;
            }
        }

        public void OnSelectOption()
        {
            // Clicks on a row set up by Ready are ignored until SetEnable(true) or SetOptionView
            // enables it.
            if (isEnable)
            {
                if (OnSelectedEvent != null)
                {
                    OnSelectedEvent(ItemIndex, OptionIndex);
                }
            }
        }

        public void SetEnable(bool enable)
        {
            this.isEnable           = enable;
        }

        public void Show()
        {
            // The select label is refreshed from Language on every Show, so both SetOptionView and
            // Ready reset it.
            SelectText.text         = Language.Instance.UI_154;

            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }
    }
}
