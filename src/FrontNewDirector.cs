/*
 * Drives the title screen: it clears notifications, plays the title music and shows a cover whose
 * fade-out starts the Pop animation. OnPopComplete requests a game service sign-in and starts the
 * scene load without waiting for the sign-in result. The scene is StoryIntro while the Intro pref
 * is 0 and Game after that. The registration handlers go from the JoinAuth reply to RegistMember
 * and optionally to UserSync, with isSync choosing whether the cloud restore happens.
 */
using UnityEngine;
using System.Collections;
using SelvaTec.Api;
using SelvaTec.Component;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Api.Data;
using SelvaTec.Save;
using SelvaTec.Service;
using UnityEngine.SceneManagement;
using SelvaTec.Save.Letter;

public class FrontNewDirector : DirectorBase {
  
    
    public FrontNewCover cover;
    public Text MessageText;

    public Animator Anim;
    

    public Text LoadingText;

    private AsyncOperation async;
    private bool isLoad;

    private bool isSync;


    protected override void InitDirector() {
        //알림 클리어
        CommonNotification.Instance.ClearNoti();
        SoundManager.Instance.PlayBGM(SoundManager.BGM.TITLE);
        cover.OnFadeOutCompleteEvent += Cover_OnFadeOutCompleteEvent;

        cover.Show();
    }

    private void Cover_OnFadeOutCompleteEvent() {
        cover.Hide();
        Anim.Play("Pop");
    }

    
    public void OnPopComplete() {
        ServiceLogin();
    }

    
    public void OnArcherCome() {
        SoundManager.Instance.Play(SoundManager.SOUND.RUN_TOGATHER);
    }
  
    public void OnWizardCome() {
      
    }

    public void OnWarriorCome() {
       
    }

    private void ServiceLogin() {
        GameServiceManager.Instance.SignIn((bool success) => {
            
        });
        LoadLobby();
    }

    /// <summary>
    /// A known member sets isSync, so the registration reply leads to a cloud restore; NOT_MEMBER
    /// registers without one.
    /// </summary>
    private void JoinAuthComplete(ResultData r) {
        if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            JoinAuth ja = r.GetData<JoinAuth>();
            PlayData.Instance.LoginPrivider = ja.provider;
            PlayData.Instance.NickName = ja.gameNick;
            isSync = true;
            SendMember();
        } else if ("NOT_MEMBER".Equals(r.message)) {
            SendMember();
        } else {
            
        }
    }

    private void SendMember() {
        APIManager.Instance.RegistMember(Instance_OnAPICompleteEvent);
    }

    private void Instance_OnAPICompleteEvent(ResultData rd) {
        if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            Member m = rd.GetData<Member>();

            // A blocked account has its local save data reset and sees the ban reason; no scene
            // load follows.
            if ("0".Equals(m.bannState)) {//차단계정
                PlayData.Instance.InitSave();

                SystemMessageManager.Instance.Show(LanguageDataManager.GetString("TEXT_LOGIN_MESSAGE_14") + "\r\n\r\n" + m.bannMessage);
            } else {
                PlayData.Instance.SetUser(m.idx, m.loginKey, m.game_code);
                if (m != null && m.game_nick != null && !string.Empty.Equals(m.game_nick)) {
                    PlayData.Instance.NickName = m.game_nick;
                }
                PlayData.Instance.Save();
                if (isSync) {
                    DataSync();
                } else {
                    LoadLobby();
                }
            }
        } else if (rd.ResultState == ResultData.RESULT_STATE.FAIL) {
            MessageText.text = LanguageDataManager.GetString("TEXT_LOGIN_MESSAGE_07");//"로그인 실패. 다시시도 해주세요";
        } else {
            MessageText.text = LanguageDataManager.GetString("TEXT_LOGIN_MESSAGE_12");//"인터넷 연결을 확인해주세요";
        }
    }

    private void DataSync() {
        Debug.Log("데이터 동기화..");
        MessageText.text = "저장데이터 확인 중..";
        APIManager.Instance.UserSync(DataSyncComplete);
    }

    /// <summary>
    /// Only a SUCCESS result restores each save section and continues to the lobby.
    /// </summary>
    private void DataSyncComplete(ResultData rd) {
        if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            CloudSaveData save = rd.GetData<CloudSaveData>();
            Debug.Log("데이터 동기화");
            PlayData.CloudLoad(save.PlayData);
            StageData.CloudLoad(save.StageData);
            HeroData.CloudLoad(save.HeroData);
            QuestData.CloudLoad(save.QuestData);
            AchievementsData.CloudLoad(save.AchievementsData);
            LetterDataManager.CloudLoad(save.LetterData);
            GameServiceManager.CloudLoad(save.GameServiceData);
            LoadLobby();
        }
    }

    private void LoadLobby() {
        // The pref is saved before the load starts, so the story intro is chosen once and later
        // launches go to Game.
        int first = PlayerPrefs.GetInt("Intro", 0);

        if(first == 0) {//스토리 인트로
            PlayerPrefs.SetInt("Intro", 1);
            PlayerPrefs.Save();
            StartCoroutine(LoadAsync("StoryIntro"));
        } else {//완료됨
            CommonUtil.SetActive(LoadingText, true);
            StartCoroutine(LoadAsync("Game"));
        }
    }
    //ShowAd
    public void ShowAd() {
        // Requests a rewarded ad with the key TEST and only logs the result.
        AdmobManager.Instance.RewardAD("TEST", ADResult);
    }

    private void ADResult(AdmobManager.AD_RESULT ad) {
        Debug.Log(">>" + ad);
    }

    IEnumerator LoadAsync(string g) {
        async = SceneManager.LoadSceneAsync(g);
        async.allowSceneActivation = false;
        while (!async.isDone) {
            // A progress of 0.45 shows 45%. The loop stops at 0.9, where Unity holds a load with
            // activation off, then shows 100% and waits a second before activating.
            LoadingText.text = string.Format("Now Loading..{0}%", (int)(async.progress * 100));
            if (async.progress >= 0.9f) {
                break;
            }
            yield return null;
        }
        LoadingText.text = "Now Loading..100%";
        isLoad = true;
        yield return new WaitForSeconds(1.0f);
        if (async != null) {
            async.allowSceneActivation = true;
        }
    }
}
