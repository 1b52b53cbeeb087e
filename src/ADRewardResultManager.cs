/*
 * Shows a reward popup for either a pet or an amount of a property, by filling the title, info,
 * icon and count texts. It plays an item sound after a short delay. The confirm button stays
 * hidden until OnShowComplete reveals it. Instance finds the single scene object on first use and
 * caches it. Both show paths call the base Show and SetLanguage first, and pressing confirm only
 * hides the view.
 */
using SelvaTec.Component;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using System.Collections;
using UnityEngine;

public class ADRewardResultManager : UIBaseView
{
    private static ADRewardResultManager _instance;

    public UnityEngine.UI.Text TitleText;
    public UnityEngine.UI.Image RewardIcon;
    public UnityEngine.UI.Text RewardCountText;
    public UIButton ConfirmBtn;
    public UnityEngine.UI.Text RewardInfoText;
    public UnityEngine.UI.Text CloseBtnText;

    /// <summary>
    /// Looks the view up with FindObjectOfType only while the cached reference is missing or
    /// destroyed; if none exists it logs an error and returns null, so the object must be in the
    /// scene before callers use it.
    /// </summary>
    public static ADRewardResultManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<ADRewardResultManager>();
                if (!_instance)
                {
                    Debug.LogError("ADRewardResultManager Error");
                }
            }
            return _instance;
        }
    }

    private void Start()
    {
        ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
    }

    public void Init()
    {
        Hide();
    }

    private void SetLanguage()
    {
        CloseBtnText.text = Language.Instance.UI_90;
    }

    public void ShowPet(CommonData.PET_CODE p)
    {
        Show();
        SetLanguage();

        TitleText.text = Language.Instance.UI_217;
        RewardInfoText.text = Language.Instance.MESSAGE_112;

        // Hidden here so the popup cannot be closed before OnShowComplete shows the button again.
        ConfirmBtn.Hide();
        Sprite sp = HeroResourceManager.Instance.PetIconSprite(p);
        if (sp != null)
        {
            RewardIcon.sprite = sp;
            RewardIcon.SetNativeSize();
        }

        RewardCountText.text = EquipmentInfo.Instance.PetName(p);
        // Started by name, so the string must match the PlaySound method exactly; the 0.1-second
        // wait inside delays the sound after the popup appears.
        StartCoroutine("PlaySound");
    }

    public void Show(CommonData.PROPERTY_CODE pc, long count)
    {
        Show();
        SetLanguage();

        TitleText.text = Language.Instance.UI_214;
        RewardInfoText.text = Language.Instance.MESSAGE_107;

        // Hidden for the same reason as in ShowPet, until OnShowComplete reveals it.
        ConfirmBtn.Hide();
        Sprite sp = HeroResourceManager.Instance.PropertyIcon(pc);
        if (sp != null)
        {
            RewardIcon.sprite = sp;
            RewardIcon.SetNativeSize();
        }

        // The gold-hit reward shows the store item's name with its line breaks removed instead of
        // an amount; every other property shows the formatted count followed by the property name.
        if(pc == CommonData.PROPERTY_CODE.GOLD_HIT_ITEM)
        {
            string itemName = Language.Instance.StoreItemName(CommonData.STORE_ITEM.GOLD_HIT);
            itemName = itemName.Replace("\r\n", string.Empty);
            RewardCountText.text = itemName;
        }
        else
        {
            RewardCountText.text = string.Format("{0} {1}", Util.GoldDisplay(count), CommonData.PropertyName(pc));
        }
        StartCoroutine("PlaySound");
    }

    private IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(0.1f);
        SoundManager.Instance.Play(SoundManager.SOUND.ITEM);
    }

    private void ConfirmBtn_OnClickEvent()
    {
        Hide();
    }

    public void OnShowComplete()
    {
        ConfirmBtn.Show();
    }
}
