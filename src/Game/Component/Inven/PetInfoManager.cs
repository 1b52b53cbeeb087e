/*
 * Popup that shows one pet's icon, name, description and abilities. Show hides the close button,
 * records the pet code and opens the view. ShowAction then fills everything from
 * HeroResourceManager, PetDataManager and EquipmentInfo, and OnShowComplete brings the close
 * button back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using SelvaTec.Component.UI;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Component;
using SelvaTec.Api.Data.Pet;
using SelvaTec.Lang;
using SelvaTec.IAP;

namespace SelvaTec.Game.Component.Inven
{
    public class PetInfoManager : SelvaTec.Component.UIBaseView
    {
        public Image PetIcon;
        public Text PetNameText;
        public Text PetInfoText;
        public Text PetAbilityText;

        public UIButton CloseBtn;

        public Text TitleText;
        public Text CloseBtnText;

        private CommonData.PET_CODE petCode;
        // Use this for initialization
        void Start()
        {
            CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
        }

        /// <summary>
        /// The close button stays hidden until OnShowComplete is called, so the popup cannot be
        /// closed before then.
        /// </summary>
        public void Show(CommonData.PET_CODE pet)
        {
            CloseBtn.Hide();
            petCode = pet;
            Show();
        }

        protected override void ShowAction()
        {
            TitleText.text = Language.Instance.UI_203;
            CloseBtnText.text = Language.Instance.UI_90;

            Sprite sprite = HeroResourceManager.Instance.PetIconSprite(petCode);
            if (sprite != null)
            {
                PetIcon.sprite = sprite;
                PetIcon.SetNativeSize();
            }
            // If no pet data or pet detail is found, the affected fields keep whatever the
            // previous pet left in them.
            PetData pdata = PetDataManager.Instance.GetPetData(petCode);
            if (pdata != null)
            {
                PetDetail dtl = EquipmentInfo.Instance.GetPet(pdata.petCode);
                if (dtl != null)
                {
                    PetNameText.text = dtl.Name;
                    // The description is shown only when the language is Korean; any other
                    // language clears it.
                    if (PlayData.Instance.Lang == CommonData.LANGUAGE.KOREAN)
                        PetInfoText.text = dtl.Info;
                    else
                        PetInfoText.text = string.Empty;
                }

                StringBuilder sb = new StringBuilder();
                List<PetAbility> abilities = pdata.ability;
                for (int i = 0, count = abilities.Count; i < count; i++)
                {
                    PetAbility pa = abilities[i];
                    // The format arguments are swapped, so each line reads the UI_111 label, a
                    // colon, then the ability name in yellow. Lines are joined with CRLF, with no
                    // break after the last one.
                    sb.AppendFormat("{1} : <color='yellow'>{0}</color>", CommonData.ABILITY_NAME(pa.abilityCode, pa.abilityPoint), Language.Instance.UI_111);
                    if (i != count - 1)
                    {
                        sb.Append("\r\n");
                    }
                }
                PetAbilityText.text = sb.ToString();
            }
        }

        private void CloseBtn_OnClickEvent()
        {
            Hide();
        }

        public void OnShowComplete()
        {
            CloseBtn.Show();
        }
    }
}
