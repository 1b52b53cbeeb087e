/*
 * Drives the cloud save panel: showing it fetches the cloud copy and prints its save time, the
 * save button uploads after a confirm, and the load button applies the fetched copy locally.
 * Results come back through callbacks passed to GameServiceManager, and progress and outcomes go
 * through SystemMessageManager dialogs. LoadedData is the one piece of state shared between the
 * fetch on show and a later load, so a load can only apply what the last fetch parsed. After a
 * load, each save-data singleton is reloaded before the front scene starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Security.Cryptography;

using SelvaTec.Save;
using SelvaTec.Lang;
using SelvaTec.Service;
using SelvaTec.Component.UI;
using SelvaTec.Component.Engine;


namespace SelvaTec.Component.UI.Cloud {
  public class CloudViewManager : UIBaseView {

    public Text TitleText;
    public Text MessageText;
    public Text StateText;
    public UIButton LoadBtn;
    public Text LoadBtnText;
    public UIButton SaveBtn;
    public Text SaveBtnText;
    public UIButton CloseBtn;
    public Text CloseBtnText;

    /// <summary>
    /// Cloud copy parsed when the panel is shown; it stays null when the fetch returned nothing or
    /// unparsable JSON, and a null value makes the load confirm do nothing.
    /// </summary>
    CloudData LoadedData;

    void Start() {
      CloseBtn.OnClickEvent += CloseBtn_OnClickEvent;
      LoadBtn.OnClickEvent += LoadBtn_OnClickEvent;
      SaveBtn.OnClickEvent += SaveBtn_OnClickEvent;
    }

    private void SaveBtn_OnClickEvent() {
      String message = Language.Instance.MESSAGE_86;
      SystemMessageManager.Instance.Confirm(message, CloudSaveConfirm, Language.Instance.UI_167, Language.Instance.UI_168);
    }

    private void CloudSaveConfirm(bool isConfirm) {
      if (isConfirm) {
        SystemMessageManager.Instance.Progress(Language.Instance.UI_194);
        GameServiceManager.Instance.CloudSave(CloudSaveComplete);
      }
    }

    System.Collections.IEnumerator ShowCloudProgress() {
      yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// A result of "FAIL" means the upload failed; any other string is printed under the saved-time
    /// label as the new state.
    /// </summary>
    private void CloudSaveComplete(String result) {
      SystemMessageManager.Instance.Close();

      if ("FAIL".Equals(result)) {
        SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_87);
      }
      else {
        SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_88);
        this.StateText.text = String.Format("{0}\r\n{1}", Language.Instance.UI_193, result);
      }
    }

    private void LoadBtn_OnClickEvent() {
      String message = Language.Instance.MESSAGE_89;
      SystemMessageManager.Instance.Confirm(message, CloudLoadConfirm, Language.Instance.UI_167, Language.Instance.UI_168);

    }

    /// <summary>
    /// The local data is replaced before the coroutine starts, so the notice it shows appears only
    /// after the apply step.
    /// </summary>
    private void CloudLoadConfirm(bool isConfirm) {
      if(isConfirm) {
        if(LoadedData == null) {
          return;
        }
        LoadedData.ApplyLocalData();
        StartCoroutine("CloudApplyProc");
      }
    }

    System.Collections.IEnumerator CloudApplyProc() {
      yield return new WaitForSeconds(0.1f);
      SystemMessageManager.Instance.Show(Language.Instance.MESSAGE_90, MoveMainConfirm);
    }

    /// <summary>
    /// isConfirm is not checked, so closing the notice in any way reloads each data singleton from
    /// the applied local data and then loads the front scene.
    /// </summary>
    private void MoveMainConfirm(bool isConfirm) {

      PlayData.Reload();
      StageData.Reload();
      HeroData.Reload();
      SetupData.Reload();
      QuestData.Reload();
      AchievementsData.Reload();
      GameServiceManager.Reload();

      SceneManager.LoadScene("Front_New");
    }

    private void CloseBtn_OnClickEvent() {
      Hide();
    }

    private void SetLanguage() {
      TitleText.text = Language.Instance.UI_126;
      MessageText.text = Language.Instance.MESSAGE_104;
      LoadBtnText.text = Language.Instance.UI_211;
      SaveBtnText.text = Language.Instance.UI_212;
      CloseBtnText.text= Language.Instance.UI_90;
    }

    /// <summary>
    /// Both action buttons stay disabled until CloudLoadComplete runs, and the close button stays
    /// hidden until OnShowComplete.
    /// </summary>
    protected override void ShowAction() {

      SetLanguage();
      CloseBtn.Hide();
      LoadBtn.SetEnable(false);
      SaveBtn.SetEnable(false);

      StateText.text = Language.Instance.MESSAGE_91;
      GameServiceManager.Instance.CloudLoad(CloudLoadComplete);
    }

    /// <summary>
    /// Null, empty, unparsable JSON and a null parse result all end in the same no-data message;
    /// the buttons are enabled in every case.
    /// </summary>
    private void CloudLoadComplete(string result) {

      if(result != null && !String.Empty.Equals(result)) {
        try {
          LoadedData = JsonUtility.FromJson<CloudData>(result);
          if(LoadedData != null) {
            // SaveTime is taken as DateTime ticks; "HH" gives a 24-hour clock.
            DateTime t = new DateTime(LoadedData.SaveTime);
            StateText.text = string.Format("{0}\r\n{1}", Language.Instance.UI_193, t.ToString("yyyy-MM-dd HH:mm:ss"));
          }
          else {
            StateText.text = Language.Instance.MESSAGE_92;
          }
        }
        catch {
          StateText.text = Language.Instance.MESSAGE_92;
        }
      }
      else {
        StateText.text = Language.Instance.MESSAGE_92;
      }

      SaveBtn.SetEnable(true);
      LoadBtn.SetEnable(true);
    }

    #region [ 컴포넌트 이벤트 ] ==================

    public void OnShowComplete() {
      CloseBtn.Show();
    }

    #endregion
  }
}
