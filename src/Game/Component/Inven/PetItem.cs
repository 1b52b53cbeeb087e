/*
 * One reusable row in the pet scroll list. InitItem binds a PetState, and UpdateState paints the
 * icon, name, abilities and the call or status label. Clicking the icon or the info button raises
 * OnPetInfoEvent, and the call button raises OnCallEvent; the actual change of calling pet is left
 * to whoever handles the event. The call button is visible only in ROOST game mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data.Pet;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Lang;
using SelvaTec.Save;

namespace SelvaTec.Game.Component.Inven
{
    public class PetItem : XScrollItem
    {
        public delegate void PetItemDelegate(CommonData.PET_CODE code);

        public Image PetIconImage;
        public Text PetNameText;
        public Text PetAbilityText;
        public ScrollButton IconBtn;
        public ScrollButton InfoBtn;
        public Text InfoBtnText;
        public ScrollButton CallBtn;
        public Text CallText;
        public Text StateText;
        /// <summary>
        /// Set by InitItem; UpdateState skips the data fields while it is null.
        /// </summary>
        private PetState petState;
        private CommonData.PET_CODE petCode;

        public event PetItemDelegate OnCallEvent;
        public event PetItemDelegate OnPetInfoEvent;

        // Use this for initialization
        void Start()
        {
            CallBtn.OnClickEvent += CallBtn_OnClickEvent;
            IconBtn.OnClickEvent += IconBtn_OnClickEvent;
            InfoBtn.OnClickEvent += InfoBtn_OnClickEvent;
        }

        private void IconBtn_OnClickEvent()
        {
            ShowPetInfo();
        }

        private void InfoBtn_OnClickEvent()
        {
            ShowPetInfo();
        }

        private void ShowPetInfo()
        {
            if (OnPetInfoEvent != null)
            {
                OnPetInfoEvent(petCode);
            }
        }

        /// <summary>
        /// Works as a toggle: if this pet is already the calling pet, the event carries
        /// PET_CODE.NONE, otherwise it carries this pet's code.
        /// </summary>
        private void CallBtn_OnClickEvent()
        {
            CommonData.PET_CODE call = CommonData.PET_CODE.NONE;
            if (HeroData.Instance.CallingPet != petCode)
            {
                call = petCode;
            }

            if (OnCallEvent != null)
            {
                OnCallEvent(call);
            }
        }
        public CommonData.PET_CODE PetCode
        {
            get
            {
                return petCode;
            }
        }
        /// <summary>
        /// A null state is ignored, so the row keeps showing its previous pet.
        /// </summary>
        public void InitItem(PetState ps)
        {
            if (ps != null)
            {
                this.petState = ps;
                this.petCode = ps.petCode;
                UpdateState();
            }
        }

        public void UpdateState()
        {
            if (petState != null)
            {
                PetData pdata = PetDataManager.Instance.GetPetData(petState.petCode);
                if (pdata != null)
                {
                    Sprite sprite = HeroResourceManager.Instance.PetIconSprite(petState.petCode);
                    if (sprite != null)
                    {
                        PetIconImage.sprite = sprite;
                    }
                    PetNameText.text = EquipmentInfo.Instance.PetName(pdata.petCode);
                    List<PetAbility> ablist = pdata.ability;
                    // Abilities are joined one per line with CRLF between them and none after the
                    // last, so two abilities give two lines and one separator.
                    if (ablist != null)
                    {
                        PetAbilityText.text = string.Empty;
                        for (int i = 0, count = ablist.Count; i < count; i++)
                        {
                            PetAbility pa = ablist[i];
                            PetAbilityText.text += CommonData.ABILITY_NAME(pa.abilityCode, pa.abilityPoint);
                            if (i != count - 1)
                            {
                                PetAbilityText.text += "\r\n";
                            }
                        }
                    }
                }
            }
            // These labels are set even when no state is bound. StateText is hidden first and
            // shown again only for the calling pet outside ROOST mode.
            InfoBtnText.text = Language.Instance.UI_73;
            bool visible = CommonState.GameMode == CommonData.GAME_MODE.ROOST;
            CallBtn.SetVisible(visible);
            CommonUtil.SetActive(StateText, false);
            // For the calling pet, ROOST mode shows UI_79 in red on the call button, and other
            // modes show UI_224 in yellow in StateText. A pet that is not calling shows UI_80 in
            // ROOST mode.
            if (petCode == HeroData.Instance.CallingPet)
            {
                if (visible)
                {
                    CallText.text = string.Format("<color='red'>{0}</color>", Language.Instance.UI_79);
                }
                else
                {
                    CommonUtil.SetActive(StateText, true);
                    StateText.text = string.Format("<color='yellow'>{0}</color>",Language.Instance.UI_224);
                }
            }
            else if (visible)
            {
                CallText.text = Language.Instance.UI_80;
            }
        }
    }
}
