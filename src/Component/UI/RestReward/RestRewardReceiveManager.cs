/*
 * Popup that shows the rest reward gold just received. Show fills the texts and amount; once the
 * show finishes, a plain reward just reveals the close button, while a doubled one waits for
 * DoubleAniManager's completion event, then plays the coin effect and redraws the amount at twice
 * rewardGold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.Save;
using SelvaTec.Component.Engine;
using SelvaTec.Component.UI;


namespace SelvaTec.Component.UI.RestReward {

  public class RestRewardReceiveManager : UIBaseView {

    public RestDoubleAniManager DoubleAniManager;
    public Text GoldText;
    public RectTransform GoldTextRect;
    public RectTransform GoldImagRect;
    public ParticleSystem GoldEffect;
    public UIButton CloseBtn;

    [Header("텍스트")]
    public Text TitleText;
    public Text MessageText;
    public Text DoubleText;
    public Text ReceiveText;
    public Text CloseBtnText;

    private long rewardGold;
    /// <summary>
    /// Set by Show and read by OnShowComplete to pick the plain or doubled ending.
    /// </summary>
    private bool isDouble;

    void Start() {
      DoubleAniManager.OnDoubleCompleteEvent += DoubleAniManager_OnDoubleCompleteEvent;
      CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
    }

    private void DoubleAniManager_OnDoubleCompleteEvent() {
      StartCoroutine("GoldDoubleEffect");
    }

    IEnumerator GoldDoubleEffect() {
      yield return new WaitForSeconds(0.1f);
      SoundManager.Instance.Play(SoundManager.SOUND.COIN1);
      CommonUtil.SetActive(GoldEffect.gameObject, true);
      // Stopping first makes Play restart the particle effect from the beginning.
      GoldEffect.Stop();
      GoldEffect.Play();

      SetGoldView(rewardGold + rewardGold);
      CloseBtn.Show();
    }

    private void CloseBtn_OnClickEvent() {
      Hide();
    }

    public void Show(long rg, bool isDouble) {
      TitleText.text = Language.Instance.UI_172;
      MessageText.text = Language.Instance.MESSAGE_63;
      DoubleText.text = Language.Instance.UI_174;
      ReceiveText.text = Language.Instance.UI_173;
      CloseBtnText.text = Language.Instance.UI_90;

      CommonUtil.SetActive(GoldEffect.gameObject, false);
      CloseBtn.Hide();
      Show();

      this.isDouble = isDouble;
      rewardGold = rg;
      SetGoldView(rg);
      CommonUtil.SetActive(ReceiveText, !isDouble);
      CommonUtil.SetActive(DoubleText, false);
    }

    /// <summary>
    /// Places the coin image, centred at half the text width plus 50 units left of the anchor; e.g.
    /// text width 200 and image width 60 give x offsets -180 and -120.
    /// </summary>
    private void SetGoldView(long g) {
      GoldText.text = Util.GoldDisplay(g);
      float tw = LayoutUtility.GetPreferredWidth(GoldTextRect);
      float tx = tw / 2 + 50;

      float iw = GoldImagRect.rect.width / 2;
      GoldImagRect.offsetMin = new Vector2(-tx - iw, GoldImagRect.offsetMin.y);
      GoldImagRect.offsetMax = new Vector2(-tx + iw, GoldImagRect.offsetMax.y);
    }

    #region [ 컴포넌트 이벤트 ] ==================

    public void OnShowComplete() {
      if (isDouble) {
        StartCoroutine("DoubleAct");
      }else {
        CloseBtn.Show();
      }
    }

    IEnumerator DoubleAct() {
      yield return new WaitForSeconds(0.5f);
      CommonUtil.SetActive(DoubleText, true);
    }

    #endregion
  }
}
