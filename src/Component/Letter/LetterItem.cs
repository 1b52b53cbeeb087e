/*
 * Fills one scroll row with a letter: its title, a background sized to the title, an icon, a
 * reward summary and an end date. The owning list calls SetLetterData whenever it binds the row to
 * a letter. It reads the letter back through LetterData and hears about receive clicks through
 * OnReceiveEvent, which passes the row itself.
 */
using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.Save.Letter;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Api.Data.Pet;

namespace SelvaTec.Component.Letter
{
    public class LetterItem : ScrollViewer.XScrollItem
    {
        public delegate void LetterItemDelegate(LetterItem item);
        public event LetterItemDelegate OnReceiveEvent;

        public int          DataIndex;

        public Image        IconImage;
        public Text         LetterTitle;
        public RectTransform LetterTitleRect;
        public RectTransform LetterTitleBackRect;
        public Text         RewardCountText;
        public Text         TimeText;
        public ScrollButton ReceiveBtn;

        private LetterData  data;

        // Use this for initialization
        void Start()
        {
            ReceiveBtn.OnClickEvent += ReceiveBtn_OnClickEvent;
        }

        public void Remove()
        {
            Destroy(gameObject);
        }

        public LetterData LetterData { get { return data; } }

        public void SetLetterData(Sprite icon, LetterData d)
        {
            // Show is called first so that a row hidden earlier by the list becomes visible again
            // each time it is rebound.
            Show();

            data                        = d;

            LetterTitle.text     = data.title;
            // The title background's right offset becomes its left offset plus the title's
            // preferred width plus 25 of padding; for a left offset of 10 and a title 100 wide it
            // is 135.
            float width = LayoutUtility.GetPreferredWidth(LetterTitleRect);
            LetterTitleBackRect.offsetMin = new Vector2(LetterTitleBackRect.offsetMin.x, LetterTitleBackRect.offsetMin.y);
            LetterTitleBackRect.offsetMax = new Vector2(LetterTitleBackRect.offsetMin.x + width + 25f, LetterTitleBackRect.offsetMax.y);

            SetIcon(icon);

            // A letter with idx 0 shows no time text; any other letter shows end_date exactly as
            // given.
            if (d.idx == 0)
            {
                CommonUtil.SetActive(TimeText.gameObject, false);
            }
            else
            {
                CommonUtil.SetActive(TimeText.gameObject, true);
                TimeText.text            = d.end_date;
            }
        }

        private void SetIcon(Sprite sp)
        {
            string title = string.Empty;

            // PropertyTypeCount is read before the title is built, and it decides below whether
            // the summary adds a count of further rewards.
            int count = data.PropertyTypeCount;
            string displayLetter = data.reward_display;
            
            // Only Y, N and C are handled; any other reward_display value leaves the title empty.
            if ("Y".Equals(displayLetter))
            {
                switch (data.FirstProperty)
                {
                    case CommonData.PROPERTY_CODE.GOLD:
                        title = string.Format("골드 {0}", Util.GoldDisplay(data.FirstPropertyCount));
                        break;
                    case CommonData.PROPERTY_CODE.COSTUME:
                        // For costume and pet rewards, FirstPropertyCount is cast to a code rather
                        // than used as an amount; when the lookup returns null, the title stays
                        // empty.
                        ArmorData armor = ArmorDataManager.Instance.GetArmor((CommonData.ARMOR_CODE)data.FirstPropertyCount);
                        if (armor != null)
                        {
                            title = string.Format("{0} ({1})", EquipmentInfo.Instance.CostumeName(armor.code), CommonData.CostumeClass(armor.code));
                        }
                        break;

                    case CommonData.PROPERTY_CODE.PET_COUPON:
                        CommonData.PET_CODE pc = (CommonData.PET_CODE)data.FirstPropertyCount;
                        PetData pet = PetDataManager.Instance.GetPetData(pc);

                        if (pet != null)
                        {
                            title = EquipmentInfo.Instance.PetName(pet.petCode);
                        }
                        break;

                    default:
                        title = string.Format("{0} {1}개", CommonData.PropertyName(data.FirstProperty), data.FirstPropertyCount);
                        break;
                }
            }
            else if ("N".Equals(displayLetter))
            {
                title           = "???";
            }
            else if ("C".Equals(displayLetter))
            {
                title           = data.reward_content;
            }

            // A null sprite leaves the image's current sprite and size untouched.
            if (sp != null)
            {
                IconImage.sprite    = sp;
                IconImage.SetNativeSize();
            }

            // With two or more property types the summary adds the number of the others, so three
            // types give the title followed by 2.
            if (count >= 2)
            {
                RewardCountText.text     = string.Format("{0} 외 {1}개", title, count - 1);
            }
            else
            {
                RewardCountText.text     = title;
            }
        }

        /// <summary>
        /// Passes the row itself so the listener can read both its LetterData and its DataIndex.
        /// </summary>
        private void ReceiveBtn_OnClickEvent()
        {
            if (OnReceiveEvent != null)
            {
                OnReceiveEvent(this); 
            }
        }
    }
}
