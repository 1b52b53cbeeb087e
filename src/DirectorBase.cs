/*
 * Shared base for scene directors. Awake builds the system UI under the UIView object, initialises
 * the singleton managers and loads saved and game data. It then wires timer, loader, API and
 * network events to virtual hooks that each scene's subclass overrides. Unity's Update drives
 * GameUpdate, which checks the Escape key and calls DirectorUpdate. Pausing saves data and may
 * register a push notification, and resuming clears it and calls the resume hooks. Server error
 * states show one system message at a time and, while sendFront is set, return to the Front scene
 * on confirm or after 15 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using SelvaTec;
using SelvaTec.Lang;
using SelvaTec.IAP;
using SelvaTec.Common;
using SelvaTec.Api;
using SelvaTec.Save;
using SelvaTec.Data;
using SelvaTec.Service;
using SelvaTec.Component.Loader;
using SelvaTec.Net;
using SelvaTec.Component;
using SelvaTec.Component.Engine;

public class DirectorBase : SelvaTecBehaviour
{
    /// <summary>
    /// Set by the first server event and cleared only when its message is confirmed, so only one
    /// server message is open at a time.
    /// </summary>
    private bool isServerEventAct = false;

    /// <summary>
    /// When false, Awake hides the loader instead of initialising it.
    /// </summary>
    public bool UseLoader = true;
    [Header("게임에서 홈으로 나가거나 종료될때 서버로 데이터 전송여부")]
    public bool SendGameUpdate = true;
    /// <summary>
    /// 시스템 프리팹 리스트
    /// </summary>
    private string[] SystemPrefabs = new string[] {
        "CloudManager", "ADRewardView", "SystemMessageView", "ReviewMessageView", "MessageAlarm", "Loader", "ExternalObject"
    };
    /// <summary>
    /// Runs before Start, so every manager and data set below is ready by the time InitDirector
    /// runs.
    /// </summary>
    private void Awake()
    {
        Util.Log("Load Start?");

        GameObject uiview = GameObject.Find("UIView");
        if(uiview != null)
        {
            // Each prefab is loaded from Resources under Prefabs/System by its id and parented to
            // UIView with worldPositionStays false, keeping its local layout. Without a UIView
            // object, none are created.
            for (int i = 0, count = SystemPrefabs.Length; i < count; ++i)
            {
                string id = SystemPrefabs[i];
                string path = string.Format("Prefabs/System/{0}", id);
                GameObject source = Resources.Load<GameObject>(path);
                GameObject obj = Instantiate<GameObject>(source);
                obj.transform.SetParent(uiview.transform, false);
            }
        }
        

        // Timer sync and retry events are forwarded to the TimeSyncEvent and TimeSyncRetryEvent
        // hooks.
        SystemTimer.Instance.InitEvent();
        SystemTimer.Instance.OnTimeSyncEvent += Instance_OnTimeSyncEvent;
        SystemTimer.Instance.OnTimeSyncRetryEvent += Instance_OnTimeSyncRetryEvent;
        MessageAlarmManager.Instance.Hide();
        ReviewMessageManager.Instance.Init();
        SystemMessageManager.Instance.Init();
        ADRewardResultManager.Instance.Init();

        PlayData.Load();
        Language.Instance.Init();
        GameTipManager.Init();

        EquipmentInfo.Load();

        TalkManager.Instance.Init();

        CommonState.Init();

        

        CommonLang.Instance.InitEvent();
        
        // The loader close event reaches OnLoadCloseEvent whether or not UseLoader is set.
        LoaderManager.Instance.OnLoaderCloseEvent += Instance_OnLoaderCloseEvent;

        if (UseLoader)
        {
            LoaderManager.Instance.Init();
        }
        else
        {
            LoaderManager.Instance.Hide();
        }


        CommonIAP.Init();
        GoldDataManager.Load();
        GameServiceManager.Load();
        APIManager.Instance.ReleaseEvent();

        
        APIManager.Instance.SetLetterEvent(OnLetterReceiveEvent);
        APIManager.Instance.SetServerEvent(OnServerEvent);

        // 게임 정보 공유(로그르 보내기 위한 용도)

        SelvaTec.Common.GameData g = GameData.Instance;
        EquipmentData.Load();
        ArmorDataManager.Load();
        SelvaTec.Api.Data.Pet.PetDataManager.Load();

        HeroData.Load();
        
        

        StageData.Load();
        StageData.Instance.ReleaseEvent();
        AttendManager.Load();
        AchievementsData.Load();
        AchievementsData.Instance.EventRelease();
        QuestData.Load();
        QuestData.Instance.EventRelease();
        SelvaTec.Save.Letter.LetterDataManager.Instance.EventRelease();

        SetupData.Load();

        CommonEventManager.Instance.ClearEvent();

        // facebook 초기화

        this.InitFacebook();


        // Incoming network messages pass through OnReceiveMessage to the OnServerMessageReceive
        // hook.
        SelvaTecNetManager.Instance.ReleaseEvent();
        SelvaTecNetManager.Instance.AddReceiveEvent(OnReceiveMessage);
        FirebaseManager.Instance.Init();
    }

    void OnReceiveMessage(string msg)
    {
        this.OnServerMessageReceive(msg);
    }

    #region TimeSync
    private void TimeSyncComplete(SelvaTec.Api.Data.ResultData r)
    {
    }

    #endregion

    #region Facebook
    protected void InitFacebook()
    {
    }

    private void FBInitCallBack()
    {
    }
    #endregion

    private void Instance_OnTimeSyncRetryEvent()
    {
        TimeSyncRetryEvent();
    }

    private void Instance_OnTimeSyncEvent()
    {
        TimeSyncEvent();
    }

    private void Instance_OnLoaderCloseEvent()
    {
        OnLoadCloseEvent();
    }


    /// <summary>
    /// InitDirector runs in Start, after all of Awake's setup.
    /// </summary>
    private void Start()
    {
        InitDirector();
    }

    // the director is the root of the scene's GameUpdate chain: Unity's frame drives it
    private void Update()
    {
        GameUpdate();
    }

    /// <summary>
    /// Escape is read on key release; Unity also reports the Android back button as Escape.
    /// </summary>
    protected override void GameUpdateProc()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.OnBackKeyEvent();
        }

        DirectorUpdate();
        
    }

    /// <summary>
    /// Unity calls this with true on pause and false on resume. On pause, the save happens before
    /// OnPauseEvent, and a push is registered only when no ad is playing and push reception is
    /// enabled in setup.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            SaveKeys.SaveData();

            OnPauseEvent();
            if (CommonState.AD_PLAY == false && SetupData.Instance.ReceivePush)
            {
                // 앱 푸쉬 보내기
                CommonNotification.Instance.RegistNoti();
            }
        }
        else
        {
            // Resuming clears AD_PLAY and any pending notification before ResumeProc,
            // OnUnPauseEvent and GameRestart run, in that order.
            CommonState.AD_PLAY = false;
            CommonNotification.Instance.ClearNoti();
            ResumeProc();
            OnUnPauseEvent();
            GameRestart();
        }
    }

    private IEnumerator ResumeDelay()
    {
        yield return new WaitForSeconds(0.5f);
    }

    private void ADResume()
    {
        CommonState.AD_PLAY = false;
        Time.timeScale = 1.0f;

        if (SoundManager.Instance != null)
            SoundManager.Instance.SetBGMPause(true);
    }

    private void TimeSyncComplete()
    {
        ResumeProc();
    }

    void ResumeProc()
    {
    }

    /// <summary>
    /// Fires OnRestRewardEvent only when the rest reward gold is above zero.
    /// </summary>
    protected void RestRewardCheck()
    {
        if (PlayData.Instance.GetRestRewardGold() > 0)
        {
            OnRestRewardEvent();
        }
    }

    /// <summary>
    /// When true, server errors lead back to the Front scene. SetStopToFront turns this off so the
    /// subclass handles errors through OnServerEventExtend.
    /// </summary>
    protected bool sendFront = true;
    public void SetStopToFront()
    {
        sendFront = false;
    }


    #region Server Message
    /// <summary>
    /// Maps a server result state to a message. AUTH shows nothing, and VERSION goes straight to
    /// OnServerEventExtend without a message. The other listed states set isConnect and show a
    /// system message with an empty title. SERVER_DOWN includes the server's text only when
    /// sendFront is false, and RE_CONNECT also force-sends the game log.
    /// </summary>
    private void OnServerEvent(SelvaTec.Api.Data.ResultData.RESULT_STATE state, string msg)
    {
        if (isServerEventAct == false)
        {
            isServerEventAct = true;
            bool isConnect = false;
            string title = string.Empty;
            string Message = string.Empty;

            switch (state)
            {
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.AUTH:
                    break;
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.BANNED:
                    Message = msg;
                    isConnect = true;
                    break;
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.SERVER_DOWN:
                    {
                        if (sendFront == false)
                        {
                            Message = msg;
                        }
                    }
                    
                    isConnect = true; break;
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.VERSION:
                    this.OnServerEventExtend(state, msg);
                    break;
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.WRONG_ACCESS:
                    isConnect = true;
                    break;
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.DB_ERROR:
                    isConnect = true;
                    break;
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.NONE_MEMBER:
                    isConnect = true;
                    break;
                case SelvaTec.Api.Data.ResultData.RESULT_STATE.RE_CONNECT:
                    isConnect = true;
                    SelvaTec.Api.Data.GameLog.Instance.ForceSend(null);
                    break;
            }

            if (isConnect)
            {
                // The confirm callback, OnServerEventConfirm, clears the guard and moves to Front.
                SystemMessageManager.Instance.Show(title, Message, OnServerEventConfirm, (string)null, false, SystemMessageManager.CONFIRM_STYPE.NORMAL);
                if (sendFront == true)
                {
                    // Started by name so OnServerEventConfirm can stop it by the same name. If the
                    // user never confirms, the scene still changes after 15 seconds.
                    StartCoroutine("LogoutCheck");
                }
                else
                {
                    // With the return to Front turned off, the subclass decides how to handle the
                    // state.
                    OnServerEventExtend(state, msg);
                }
            }
        }
    }
    
    /// <summary>
    /// Opens an external page with Application.OpenURL, then returns to Front when sendFront is
    /// set.
    /// </summary>
    private void GameUpdateConfirm(bool isConfirm)
    {
        Application.OpenURL("http://onesto.re/APP_ID");
        if (sendFront == true)
        {
            MoveToFront();
        }
    }

    /// <summary>
    /// Clearing isServerEventAct lets the next server event show a message again; MoveToFront still
    /// checks sendFront.
    /// </summary>
    private void OnServerEventConfirm(bool isConfirm)
    {
        isServerEventAct = false;
        StopCoroutine("LogoutCheck");
        MoveToFront();
    }

    private IEnumerator LogoutCheck()
    {
        yield return new WaitForSeconds(15);
        MoveToFront();
    }

    /// <summary>
    /// Loads Front only while sendFront is true, so each path that leaves the scene respects
    /// SetStopToFront.
    /// </summary>
    private void MoveToFront()
    {
        if (sendFront == true)
        {
            SceneManager.LoadScene("Front");
        }
    }

    #endregion

    private void OnLetterReceiveEvent(int count)
    {
        OnLetterReceive(count);
    }

    /// <summary>
    /// These hooks are empty here; each scene's director overrides only the ones it needs.
    /// </summary>
    protected virtual void InitDirector() { }
    /// <summary>
    /// 디렉터 전용 업데이트
    /// </summary>
    protected virtual void DirectorUpdate() { }

    protected virtual void OnBackKeyEvent() { }
    protected virtual void OnPauseEvent() { }
    protected virtual void OnUnPauseEvent() { }
    protected virtual void OnLoadCloseEvent() { }

    protected virtual void OnRestRewardEvent() { }

    protected virtual void TimeSyncEvent() { }
    protected virtual void TimeSyncRetryEvent() { }
    protected virtual void GameRestart() { }
    protected virtual void OnLetterReceive(int count) { }
    /// <summary>
    /// 서버로부터 강제 접속 종료 & 중복 접속 & 계정 차단 되엇을 경우
    /// 상속받은 class 에 따라 처리가 다르다
    /// 1. 강제 앱 종료
    /// 2. 배틀 종료 처리
    /// 3. 특정 화면으로 이동
    /// 상속받은 Class 에서 처리
    /// </summary>
    /// <param name="state">방법</param>
    /// <param name="message"> 서버로부터 받은 메세지</param>
    protected virtual void OnServerEventExtend(SelvaTec.Api.Data.ResultData.RESULT_STATE state, string message) { }
 
    protected virtual void OnServerMessageReceive(string msg) { }

    /// <summary>
    /// Releases the attack state when the director is destroyed, as happens when the scene is
    /// unloaded.
    /// </summary>
    private void OnDestroy()
    {
        CommonState.ReleaseAttackState();
    }

}
