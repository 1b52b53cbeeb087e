/*
 * Keeps the on-screen currency and material counters in step with PlayData. UpdateProperty writes
 * every counter at once, while gold can also be counted up over several game updates: currentGold
 * and targetGold hold the span and dMode says whether GameUpdateProc steps it. Init and Start show
 * the plain gold total, and Init also picks the token or boss coin display for the current game
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Component.Engine;
using SelvaTec.Save;

namespace SelvaTec.Component.UI {
  public class PropertyInfoManager : SelvaTecBehaviour {

    /// <summary>
    /// Chooses what GameUpdateProc animates; NONE leaves the texts alone.
    /// </summary>
    private enum DISPLAY_MODE {
      NONE,
      GOLD_ADD,
      GOLD_REMOVE,
      DIAMOND,
    };

    public Image TokenIcon;
    public GameObject TokenView;
    public Text ControlGoldText;
    public Text ControlDiamondText;
    public Text ControlWeaponText;
    public Text ControlAmorText;
    public Text ControlPetText;
    public Text ControlEnchantText;
    public Text ControlTokenText;


    public Text InvenGoldText;
    public Text InvenDiamondText;
    public Text InvenTopWeaponText;
    public Text InvenTopEnchantText;
    public Text InvenWeaponText;
    public Text InvenAmorText;
    public Text InvenPetText;
    public Text InvenEnchantText;
    public Text InvenKeyText;
    public Text BossCoinText;
    public GameObject BossCoinView;

    private DISPLAY_MODE dMode = DISPLAY_MODE.NONE;

    private Vector2 normal_wcmin = new Vector2(-98, 315);
    private Vector2 normal_wcmax = new Vector2(-14, 399);
    private Vector2 mode_wcmin = new Vector2(111, 315);
    private Vector2 mode_wcmax = new Vector2(195, 399);

    private Vector2 normal_esmin = new Vector2(120, 320.5f);
    private Vector2 normal_esmax = new Vector2(204, 393.5f);
    private Vector2 mode_esmin = new Vector2(329, 320.5f);
    private Vector2 mode_esmax = new Vector2(413, 393.5f);
    
    /// <summary>
    /// Value the gold text currently shows during a count; the count ends when it equals
    /// targetGold.
    /// </summary>
    private long currentGold;
    private long targetGold;


    public void Init() {
      setPropertyPos();
      DisplayGold();
    }

    void Start() {
      DisplayGold();
    }

    /// <summary>
    /// Normal mode hides the token view; any other mode shows it, hides the boss coin view, and
    /// swaps in the stage type's token icon at its native size when one exists.
    /// </summary>
    void setPropertyPos() {
      switch (CommonState.GameMode) {
        case CommonData.GAME_MODE.NORMAL:
          CommonUtil.SetActive(TokenView, false);
          break;
        default:
          CommonUtil.SetActive(TokenView, true);
          CommonUtil.SetActive(BossCoinView, false);
          Sprite tIcon = HeroResourceManager.Instance.TokenIconSprite(CommonState.StageType);
          if (tIcon != null) {
            TokenIcon.sprite = tIcon;
            TokenIcon.SetNativeSize();
          }
          break;
      }
    }

    /// <summary>
    /// currentGold is read before the change so it keeps the old total as the start of a count, and
    /// targetGold after it; the gold text is set straight to the new total.
    /// </summary>
    public void UpdateGold(int g, bool isAdd, string log) {
      currentGold = PlayData.Instance.GOLD;
      if (isAdd) {
        PlayData.Instance.AddProperty(CommonData.PROPERTY_CODE.GOLD, g, log);
      }
      else {
        PlayData.Instance.RemoveProperty(CommonData.PROPERTY_CODE.GOLD, g, log);
      }

      targetGold = PlayData.Instance.GOLD;
      ControlGoldText.text = Util.GoldDisplay(targetGold);
    }

    /// <summary>
    /// With isAct the text is left for GameUpdateProc to count up; otherwise it jumps to the
    /// current total.
    /// </summary>
    private void DisplayGold(bool isAct=false) {
      if (isAct) {
        dMode = DISPLAY_MODE.GOLD_ADD;
      }
      else {
        ControlGoldText.text = Util.GoldDisplay((PlayData.Instance.GOLD));
      }
    }


    protected override void GameUpdateProc() {

      switch (dMode) {
        case DISPLAY_MODE.GOLD_ADD:
          UpdateDisplayGold(true);
          break;
        case DISPLAY_MODE.GOLD_REMOVE:
          UpdateDisplayGold(false);
          break;
        case DISPLAY_MODE.DIAMOND:
          UpdateDiamond();
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Adding steps by 100 while more than 100 remain and by 10 after, e.g. 1000 to 1250 shows
    /// 1100, 1200, 1210 and on to 1250; removing steps down by 10. Counting stops only on an exact
    /// match with targetGold.
    /// </summary>
    private void UpdateDisplayGold(bool isAdd) {
      if(isAdd) {
        long remain = targetGold - currentGold;
        if (remain > 100)
          currentGold = currentGold + 100;
        else {
          currentGold = currentGold + 10;
        }
      }
      else {
        currentGold = currentGold - 10;
      }
      
      if(currentGold == targetGold) {
        dMode = DISPLAY_MODE.NONE;
      }
      ControlGoldText.text = Util.GoldDisplay(currentGold);
    }

    private void UpdateDiamond() {

    }

    /// <summary>
    /// Null text fields are skipped, so a panel may wire only some of them; diamonds use plain
    /// grouped numbers rather than the gold format.
    /// </summary>
    public void UpdateProperty() {
      long gold = PlayData.Instance.GOLD;
      SetProperty(ControlGoldText, gold);
      SetProperty(InvenGoldText, gold);

      long diamond = PlayData.Instance.DIAMOND;
      SetProperty(ControlDiamondText, diamond, false);
      SetProperty(InvenDiamondText, diamond, false);

      long wc = PlayData.Instance.WEAPON;
      SetMaterial(ControlWeaponText, wc);
      SetMaterial(InvenWeaponText, wc);
      SetMaterial(InvenTopWeaponText, wc);

      long ae = PlayData.Instance.AMOR;
      SetMaterial(ControlAmorText, ae);
      SetMaterial(InvenAmorText, ae);

      long pw = PlayData.Instance.PET;
      SetMaterial(ControlPetText, pw);
      SetMaterial(InvenPetText, pw);

      long es = PlayData.Instance.ENCHANT_STONE;
      SetMaterial(ControlEnchantText, es);
      SetMaterial(InvenEnchantText, es);
      SetMaterial(InvenTopEnchantText, es);
      // Tokens are shown only outside normal mode, matching setPropertyPos.
      if (CommonState.GameMode != CommonData.GAME_MODE.NORMAL) {
        long token = PlayData.Instance.GetToken(CommonState.StageType);
        SetMaterial(ControlTokenText, token);
        SetMaterial(InvenKeyText, token);
      }
    }

    /// <summary>
    /// isShot picks the gold display format; false prints the full number with thousands
    /// separators, e.g. 1234567 as 1,234,567.
    /// </summary>
    private void SetProperty(Text t, long c, bool isShot=true) {
      if(t!=null) {
        if(isShot) {
          t.text = Util.GoldDisplay(c);
        }else {
          t.text = string.Format("{0:n0}", c);
        }
      }
    }

    private void SetMaterial(Text t, long c) {
      if (t != null) {
        t.text = string.Format("{0:n0}", c);
      }
    }

    public void SetBossCoinView(bool isShow) {
      CommonUtil.SetActive(BossCoinView, isShow);
    }

  }
}
