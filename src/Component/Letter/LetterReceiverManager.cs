/*
 * Shows a popup that lists received properties, one line per item, then resizes its background
 * panel to fit the text. Show activates the object, plays the item sound and builds the message.
 * It then reads the text's preferred size from the layout system to set the panel offsets. The
 * confirm button only hides the popup again.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Save;
using SelvaTec.Save.Letter;

namespace SelvaTec.Component.Letter
{
	public class LetterReceiverManager : MonoBehaviour
	{
		public RectTransform BaseViewRect;
		public Image PropertyIcon;
		public Text Message;
		public RectTransform MessageRect;
		public UIButton ConfrimBtn;

		/// <summary>
		/// Minimum panel width; Show makes the panel wider only when the text needs more room.
		/// </summary>
		private float width = 608f;
		/// <summary>
		/// Base panel height; Show adds the text's preferred height and a further 100 to it.
		/// </summary>
		private float height = 314f;
		/// <summary>
		/// Vertical shift added to both panel offsets, which moves the panel up by this amount.
		/// </summary>
		private float ypos = 120f;

		private void Start()
		{
			ConfrimBtn.OnClickEvent += ConfrimBtn_OnClickEvent;
		}

		private void ConfrimBtn_OnClickEvent()
		{
			Hide();
		}

		public void Show(Sprite icon, List<PropertyData> list)
		{
			CommonUtil.SetActive(gameObject, true);
			if (icon != null)
			{
				PropertyIcon.sprite = icon;
				PropertyIcon.SetNativeSize();
			}

			SoundManager.Instance.Play(SoundManager.SOUND.ITEM);

			StringBuilder sb = new StringBuilder();
			bool isCostume = false;
			for (int i = 0, cnt = list.Count; i < cnt; i++)
			{
				PropertyData property = list[i];
				switch (property.property_type)
				{
					case CommonData.PROPERTY_CODE.GOLD:
						sb.AppendFormat("{0} {1}\r\n", CommonData.PropertyName(property.property_type), Util.GoldDisplay(property.property_count));
						break;
					case CommonData.PROPERTY_CODE.COSTUME:
						{
							// For costume entries property_count holds an armor code, not a
							// quantity; an unknown code writes no line but still sets isCostume.
							CommonData.ARMOR_CODE code = (CommonData.ARMOR_CODE)property.property_count;
							ArmorData armorData = ArmorDataManager.Instance.GetArmor(code);
							if (armorData != null)
							{
								sb.AppendFormat("코스튬 <color='yellow'>{0}</color>\r\n", Lang.EquipmentInfo.Instance.CostumeName(armorData.code));
							}
							isCostume = true;
						}
						break;
					case CommonData.PROPERTY_CODE.PET_COUPON:
						{
							// As with costumes, property_count is the pet code here, and an
							// unknown pet writes no line.
							CommonData.PET_CODE code = (CommonData.PET_CODE)property.property_count;
							Api.Data.Pet.PetData petData = Api.Data.Pet.PetDataManager.Instance.GetPetData(code);
							if (petData != null)
							{
								sb.AppendFormat("소환수 <color='yellow'>{0}</color>\r\n", Lang.EquipmentInfo.Instance.PetName(petData.petCode));
							}
						}
						break;
					default:
						sb.AppendFormat("{0} {1}개\r\n", CommonData.PropertyName(property.property_type), property.property_count);
						break;
				}
			}
			sb.Append("\r\n를 받았습니다");

			if (isCostume)
			{
				sb.Append("\r\n\r\n코스튬은 가방에서 확인하실 수 있습니다");
			}

			Message.text = sb.ToString();
			// Example: a preferred size of 300×200 gives width 420, which is raised to 608, and
			// height 200+314+100 = 614. The halves 304 and 307 give offsetMin (-304, -187) and
			// offsetMax (304, 427).
			float width = LayoutUtility.GetPreferredWidth(MessageRect) + 120f;

			float height = LayoutUtility.GetPreferredHeight(MessageRect) + this.height + 100f;

			if (width < this.width)
			{
				width = this.width;
			}

			float cposx = width / 2;
			float cposy = height / 2;

			BaseViewRect.offsetMin = new Vector2(-cposx, (-cposy) + ypos);
			BaseViewRect.offsetMax = new Vector2(cposx, cposy + ypos);
		}

		public void Hide()
		{
			CommonUtil.SetActive(gameObject, false);
		}

		public bool IsActive
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		public void OnShowComplete()
		{

		}
	}
}
