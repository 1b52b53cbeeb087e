/*
 * Offers the gold earned while resting, claimable as-is or doubled after a rewarded ad. ShowView
 * sets CommonState.REST_RECEIVE and the texts, ShowAction hides the buttons and reads the amount,
 * and OnShowComplete brings the two claim buttons back. Either claim hands the amount to
 * ReceiveManager's popup and to OnRestRewardEvent listeners, then clears the amount and the flag
 * and hides the view.
 */
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Common;
using SelvaTec.Lang;
using SelvaTec.Save;
using SelvaTec.Component.Engine;

using SelvaTec.Component.UI;
using SelvaTec.Component.UI.RestReward;


namespace SelvaTec.Component.UI.RestReward {
  public class RestRewardViewManager : UIBaseView {

    public delegate void RestRewardDelegate(long reward);
    public event RestRewardDelegate OnRestRewardEvent;

    public RestRewardReceiveManager ReceiveManager;
    public GameObject BaseView;
    public Text GoldText;
    public RectTransform GoldTextRect;
    public RectTransform GoldImagRect;
    public ScrollButton ReceiveBtn;
    public UIButton ADReceiveBtn;
    public UIButton CloseBtn;
    

    [Header("텍스트")]
    public Text TitleText;
    public Text MessageText;
    public Text ReceiveText;
    public Text ReceiveBtnText;
    public Text ADReceiveBtnText;

    long rewardGold;


    void Start() {
      ReceiveBtn.OnClickEvent += ReceiveBtn_OnClickEvent;
      ADReceiveBtn.OnClickEvent += ADReceiveBtn_OnClickEvent;
      CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
    }

    private void CloseBtn_OnClickEvent() {
      Hide();
    }

    private void ADReceiveBtn_OnClickEvent() {

      AdmobManager.Instance.RewardAD("RestRewardDouble", ADReceiveComplete);
    }

    /// <summary>
    /// On REWARD the popup gets the single amount with the double flag, since it doubles its own
    /// display, while listeners get twice the amount: 500 gold shows 500 then 1000, and 1000 is
    /// passed on. The doubling sits inside the listener check. Either failure only shows a message
    /// and leaves the view open.
    /// </summary>
    private void ADReceiveComplete(AdmobManager.AD_RESULT result) {

      switch (result) {
        case AdmobManager.AD_RESULT.REWARD:
          ReceiveManager.Show(rewardGold, true);

          if (OnRestRewardEvent != null) {
            rewardGold = rewardGold + rewardGold;
            OnRestRewardEvent(rewardGold);
          }
          rewardGold = 0;
          CommonState.REST_RECEIVE = false;
          Hide();
          break;
        case AdmobManager.AD_RESULT.REWARD_FAIL:
          SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_26);
          break;
        case AdmobManager.AD_RESULT.LOAD_FAIL:
          SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_25);
          break;
      }
    }

    private void ReceiveBtn_OnClickEvent() {
      ReceiveManager.Show(rewardGold, false);
      if (OnRestRewardEvent != null) {
        OnRestRewardEvent(rewardGold);
      }

      rewardGold = 0;
      CommonState.REST_RECEIVE = false;
      Hide();
    }

    /// <summary>
    /// Reads the reward from PlayData and places the coin image left of the text the same way
    /// RestRewardReceiveManager.SetGoldView does.
    /// </summary>
    void init() {
      rewardGold = PlayData.Instance.GetRestRewardGold();
      GoldText.text = Util.GoldDisplay(rewardGold);
      float tw = LayoutUtility.GetPreferredWidth(GoldTextRect);
      float tx = tw / 2 + 50;

      float iw = GoldImagRect.rect.width / 2;
      GoldImagRect.offsetMin = new Vector2(-tx - iw, GoldImagRect.offsetMin.y);
      GoldImagRect.offsetMax = new Vector2(-tx + iw, GoldImagRect.offsetMax.y);
    }


    #region [ 컴포넌트 이벤트 ] ==================

    public void ShowView() {
      CommonState.REST_RECEIVE = true;
      TitleText.text = Language.Instance.UI_169;
      ReceiveBtnText.text = Language.Instance.UI_170;
      ADReceiveBtnText.text = Language.Instance.UI_171;
      MessageText.text = Language.Instance.MESSAGE_61;
      ReceiveText.text = Language.Instance.MESSAGE_62;
      Show();
    }

    protected override void ShowAction() {
      ReceiveManager.Hide();
      ReceiveBtn.Hide();
      ADReceiveBtn.Hide();
      CloseBtn.Hide();
      init();
    }

    public bool IsActive {
      get {
        return this.gameObject.activeSelf;
      }
    }

    /// <summary>
    /// CloseBtn, hidden in ShowAction, is not shown again here.
    /// </summary>
    public void OnShowComplete() {
      ReceiveBtn.Show();
      ADReceiveBtn.Show();
    }

    #endregion
  }
}
