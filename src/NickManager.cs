/*
 * Runs the nickname panel: the typed name is checked on the server, and Confirm raises
 * OnNickCompleteEvent only after a successful check. The event passes the name and whether the
 * panel was opened for a rename. Show resets the panel and sets that rename flag; OnNickChanged
 * clears the check result, so any edit needs a new check.
 */
using UnityEngine;
using SelvaTec.Api;
using SelvaTec.Component.UI;
using UnityEngine.UI;
using SelvaTec.Api.Data;
using SelvaTec.Common;

public class NickManager : MonoBehaviour {
    public InputField NickInput;
    public Text MessageText;
    public Text ChangeMessageText;

    public UIButton NickCheckBtn;
    public UIButton ConfirmBtn;


    private string nickName;
    private bool isNickChecking;
    private bool isCheckComplete;

    private bool isUpdate;
    private string message;

    public delegate void NickManagerDelegate(string nick, bool isChange);
    public event NickManagerDelegate OnNickCompleteEvent;

    private void Start() {
        NickCheckBtn.OnClickEvent += NickCheckBtn_OnClickEvent;
        ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
    }

    /// <summary>
    /// Confirming before a successful check only shows a prompt to check for duplicates.
    /// </summary>
    private void ConfirmBtn_OnClickEvent() {

        if (isCheckComplete) {
            if (OnNickCompleteEvent != null) {
                OnNickCompleteEvent(nickName, isUpdate);
            }
        } else {
            MessageText.text = "닉네임 중복 확인이 필요합니다";
        }
    }

    /// <summary>
    /// Input that is empty or only whitespace is rejected locally. Otherwise, the input and both
    /// buttons are disabled until the server answers, so no second check or confirm can start
    /// during the request.
    /// </summary>
    private void NickCheckBtn_OnClickEvent() {
        nickName = NickInput.text;

        if (nickName == null || string.Empty.Equals(nickName.Trim())) {
            MessageText.text = LanguageDataManager.GetString("TEXT_NICKNAME_MESSAGE_04");//"<color='red'>기사단 이름을 입력해주세요</color>";
        } else {
            SetEnable(false);
            MessageText.text = LanguageDataManager.GetString("TEXT_NICKNAME_MESSAGE_05");//"기사단 이름을 체크 중 입니다..";
            isNickChecking = true;
            APIManager.Instance.NickCheck(nickName, NickCheckComplete);
        }
    }

    /// <summary>
    /// Failure codes are matched as substrings in order. MIN_ and MAX_ carry the limit, so MIN_2
    /// puts 2 into the message.
    /// </summary>
    private void NickCheckComplete(ResultData r) {
        if(r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            isCheckComplete = true;
            MessageText.text = "사용가능합니다";
        } else if(r.ResultState == ResultData.RESULT_STATE.FAIL) {
            isCheckComplete = false;
            if ("WRONG_FORMAT".Equals(r.message)) {
                MessageText.text = "기사단이름은 한글과 영문, - _ 만 등록 가능합니다";
            } else if(r.message.IndexOf("MIN_") != -1) {
                string m = r.message.Replace("MIN_",string.Empty);
                MessageText.text = string.Format("기사단이름은 최소 {0}글자 이상 입력하세요", m);
            } else if (r.message.IndexOf("MAX_") != -1) {
                string m = r.message.Replace("MAX_", string.Empty);
                MessageText.text = string.Format("기사단이름은 최대 {0}글자까지 입력가능합니다", m);
            } else if (r.message.IndexOf("NOT_WORD_") != -1) {
                string m = r.message.Replace("NOT_WORD_", string.Empty);
                MessageText.text = "기사단이름에 금지된 단어가 포함되어 있습니다";
            } else if (r.message.IndexOf("USED") != -1) {
                MessageText.text = "이미 등록된 기사단이름 입니다";
            }
        } else {
            isCheckComplete = false;
            MessageText.text = "<color='red'>인터넷 연결을 확인 해주세요</color>";
        }
        // Controls are re-enabled after every outcome.
        isNickChecking = false;
        SetEnable(true);
    }

    private void SetEnable(bool enable) {
        NickInput.enabled = enable;
        NickCheckBtn.SetEnable(enable);
        ConfirmBtn.SetEnable(enable);
    }

    public void OnNickChanged() {
        isCheckComplete = false;
    }

    /// <summary>
    /// In rename mode, ChangeMessageText shows the server's message; otherwise it is hidden. The
    /// check result and the input are cleared each time the panel opens.
    /// </summary>
    public void Show(bool nickChange = false, string message = "") {
        isUpdate = nickChange;
        this.message = message;
        if (isUpdate) {
            ChangeMessageText.text = message;
        }
        CommonUtil.SetActive(ChangeMessageText, isUpdate);
        isCheckComplete = false;
        SetEnable(true);
        NickInput.text = string.Empty;
        MessageText.text = "기사단 이름을 입력해주세요";
        CommonUtil.SetActive(gameObject, true);
    }

    public void Hide() {
        CommonUtil.SetActive(gameObject, false);
    }
}
