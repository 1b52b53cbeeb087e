/*
 * Runs the front scene: heroes run across a scrolling background, an intro animation plays, and
 * then the player is signed in and the Game scene is loaded. The sign-in routes (stored provider,
 * Google game service, Google web login by match key) all lead to SendMember. Its server reply
 * chooses between a ban message, a user data sync, the nickname panel or the lobby load.
 * NickManager feeds back into the same path, and the web route resumes through GameRestart using
 * the loginMatchKey kept between calls. PlayData holds the provider, token, nickname and user keys
 * that each step reads or writes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Google;
using SelvaTec.Background.Component;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.UI;

using SelvaTec.Net;
using SelvaTec.Player;
using SelvaTec.Save;
using SelvaTec.Service;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

using UnityEngine.SceneManagement;



public class FrontDirector : DirectorBase {
    /// <summary>
    /// Front State
    /// </summary>
    private enum FrontState {
        /// <summary>
        /// 정지상태
        /// </summary>
        IDLE,
        /// <summary>
        /// 달려오기
        /// </summary>
        RUN,
    }
    /// <summary>
    /// 현재의 상태
    /// </summary>
    private FrontState state;
    public UIButton LoginBtnView;
    public Text MessageText;

    public BackgroundScrollManager BackManager;
    public GameObject HeroView;
    public HeroManager[] Heros;

    private bool isLoad;
    private AsyncOperation async;

    public IntroActionManager IAManager;
    public GameObject LoginView;
    public NickManager NManager;

    /// <summary>
    /// Provider set by the last successful sign-in; it is copied into PlayData as the login
    /// provider when a new member confirms a nickname.
    /// </summary>
    private PlayData.LOGIN_PROVIDER provider;

    private bool introComplete;
    /// <summary>
    /// Match key from the Google web login; while it is non-empty, GameRestart verifies it with the
    /// server.
    /// </summary>
    private string loginMatchKey;

    /// <summary>
    /// When true, a successful member registration syncs user data from the server before anything
    /// else.
    /// </summary>
    private bool isSync;

    /// <summary>
    /// Rename request and its message from the registration reply, kept so they can still be
    /// applied after the data sync returns.
    /// </summary>
    private bool isNickChange;
    private string nickMessage;
    /// <summary>
    /// BGM Sound
    /// </summary>
    public AudioSource BGMSound;

    /// <summary>
    /// Out Position
    /// </summary>
    private Vector3 OutPosition = new Vector3(14.0f, 0.0f, 0.0f);
    protected override void InitDirector() {
        SetStopToFront();

        // With orthographic size 5 and aspect 16/9, the height is 10 and the width about 17.78, so
        // the heroes start at x -17.78 and run toward x 19.28.
        float scHeight = 2.0f * Camera.main.orthographicSize;
        float scWidth = scHeight * Camera.main.aspect;
        //Out Position Ini
        HeroView.transform.position = new Vector3((scWidth * -1.0f), 0.0f, 0.0f);
        OutPosition = new Vector3(scWidth + 1.5f, 0.0f, 0.0f);

        //파이어베이스 초기화
        FirebaseManager.Instance.Init();

        LoginBtnView.OnClickEvent += LoginBtnView_OnClickEvent;

        NManager.OnNickCompleteEvent += NManager_OnNickCompleteEvent;
        for (int i = 0, max = Heros.Length; i < max; i++) {
            HeroManager h = Heros[i];
            h.InitPlayerBase();
            h.SetFeverView(false);
            h.Init();
            h.SetRun();
        }

        IAManager.OnCompleteEvent += IAManager_OnCompleteEvent;

        BackManager.SetNormal(true);
        BackManager.ScrollStart();
        IAManager.Hide();
       
        // RUN makes DirectorUpdate move HeroView each frame until it nears OutPosition.
        state = FrontState.RUN;

        StartCoroutine("RunSound");

        if (SetupData.Instance.BGMPlay)
        {
            BGMSound.Play();
        }

        // The network client stays stopped on this screen and is started again in LoadLobby.
        SelvaTecNetManager.Instance.StopClient();
    }

    IEnumerator RunSound() {
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.Play(SoundManager.SOUND.RUN_TOGATHER);
    }
    /// <summary>
    /// 닉네임 선택 / 변경 완료 이벤트
    /// </summary>
    /// <param name="nick"></param>
    /// <param name="isUpdate"></param>
    private void NManager_OnNickCompleteEvent(string nick, bool isUpdate) {
        NManager.Hide();
        if (isUpdate) {
            PlayData.Instance.NickName = nick;
            //닉네임변경
            PlayData.Instance.Save();
            APIManager.Instance.NickUpdate(nick, NickUpdateComplete);
        } else {
            PlayData.Instance.LoginPrivider = provider;
            PlayData.Instance.NickName = nick;
            PlayData.Instance.Save();
            SendMember();
        }
    }

    private void NickUpdateComplete(ResultData d) {
        LoadLobby();
    }

    /// <summary>
    /// Raised by IntroActionManager; after a two-second pause in StartDelay, the lobby load starts.
    /// </summary>
    private void IAManager_OnCompleteEvent() {
        introComplete = true;
        StartCoroutine("StartDelay");
    }

    /// <summary>
    /// A stored GOOGLE provider opens the sign-in choice panel; any other stored provider goes
    /// straight to member registration.
    /// </summary>
    private void LoginBtnView_OnClickEvent() {
        LoginBtnView.Hide();
        if (PlayData.Instance.LoginPrivider == PlayData.LOGIN_PROVIDER.GOOGLE) {//구글웹로그인
            CommonUtil.SetActive(MessageText, false);
            CommonUtil.SetActive(LoginView, true);
        } else {
            //최초구글 / 페이스북 로그인
            CommonUtil.SetActive(MessageText, true);
            MessageText.text = "로그인 중입니다..";
            SendMember();
        }
    }

    IEnumerator StartDelay() {
        yield return new WaitForSeconds(2.0f);
        LoginCheck();
    }

    private void LoginCheck() {
        LoadLobby();
    }
    private void ShowLoginBtn() {

        CommonUtil.SetActive(MessageText, false);
        CommonUtil.SetActive(LoginView, true);
    }

    /// <summary>
    /// Service codes are 1 Facebook, 2 Google game service and 3 Google web login; any other value
    /// only clears the key and closes the panel.
    /// </summary>
    public void OnSignin(int service) {
        loginMatchKey = string.Empty;
        CommonUtil.SetActive(LoginView, false);
        switch (service) {
            case 1://페이스북
                FacebookSignin();
                break;
            case 2://굴글게임서비스
                GameServiceSignin();
                break;
            case 3://구글로그인
                GoogleWebSign();
                break;
        }
    }
    private void FacebookSignin() {

    }

    private void RoleKnightsAuth() {
        SendMember();
    }

    #region 구글게임서비스
    /// <summary>
    /// On success, the GOOGLE provider and the game service ID become the token; on failure,
    /// PlayData keeps its earlier values. Registration runs in both cases.
    /// </summary>
    private void GameServiceSignin() {
        LoginBtnView.Hide();
        GameServiceManager.Instance.SignIn((bool isSuccess) => {
            if (isSuccess) {
                MessageText.text = "잠시만 기다려 주세요";
                provider = PlayData.LOGIN_PROVIDER.GOOGLE;
                PlayData.Instance.SetToken(provider, GameServiceManager.Instance.GameID);
                SendMember();
            } else {
                MessageText.text = "구글게임서비스 로그인 실패..";
                SendMember();
            }
        });
    }
    #endregion

    #region 구글로그인_토큰식별
    //1. 구글웹에 로그인을 처리한다 >> 매치키가 발급된다
    //2. 매치키로 실제 유저 계정을 확인
    //1. 웹뷰로 구글웹에 로그인 처리
    public void GoogleWebSign() {
        CommonUtil.SetActive(MessageText, true);
        MessageText.text = "잠시만 기다려 주세요";
        APIManager.Instance.GoogleMatch(GoogleMatchComplete);
    }

    /// <summary>
    /// Any state other than SUCCESS or FAIL is reported as a connection problem, and the sign-in
    /// panel returns.
    /// </summary>
    private void GoogleMatchComplete(ResultData r) {
        if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            GoogleLogin gl = r.GetData<GoogleLogin>();
            loginMatchKey = gl.matchKey;
            
            SystemMessageManager.Instance.Confirm("웹페이지로 이동하여 로그인을 진행합니다.\r\n로그인이 완료된 후에는 안내메시지에 따라\r\n게임으로 다시 돌아오세요", 
                GoogleWebSignConfirm, 
                "이동",
                "취소",
                false,
                SystemMessageManager.CONFIRM_STYPE.NORMAL);
        } else if (r.ResultState == ResultData.RESULT_STATE.FAIL) {
            Debug.Log(">" + r.message);
            SystemMessageManager.Instance.Show("죄송합니다 에러가 발생하였습니다.\r\n잠시후 시도해주시거나\r\n운영자에게 문의 부탁드립니다.");
            ShowLoginBtn();
        } else {
            Debug.Log(">" + r.message);
            SystemMessageManager.Instance.Show("인터넷 연결을 확인해주세요");
            ShowLoginBtn();
        }
    }

    private void GoogleWebSignConfirm(bool isConfirm) {
        if (isConfirm) {
            // The match key in the query string ties the browser login to this client;
            // GoogleLoginMatch verifies it later.
            Application.OpenURL(string.Format("{0}/GOOGLE/LOGIN?matchKey={1}", APIManager.Instance.ROOT, loginMatchKey));
        } else {
            ShowLoginBtn();
        }
    }

    private void GoogleLoginMatch() {
        APIManager.Instance.GoogleAuthMath(loginMatchKey, GoogleLoginMatchComplete);
    }
    //구글로그인 전달받은 매치키로 인증했을 때
    private void GoogleLoginMatchComplete(ResultData r) {
        // The key is cleared on both success and failure, so GameRestart does not verify the same
        // key again.
        if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            loginMatchKey = string.Empty;
            GoogleLogin gl = r.GetData<GoogleLogin>();
            //provider 저장
            provider = PlayData.LOGIN_PROVIDER.GOOGLE_WEB;
            //token 저장
            PlayData.Instance.SetToken(provider, gl.googleId);
            JoinCheck();
        } else {
            loginMatchKey = string.Empty;
            SystemMessageManager.Instance.Show("로그인을 실패하였습니다.\r\n다시 시도해주세요");
            ShowLoginBtn();
        }
    }
    #endregion


    #region 가입체크
    //가입체크
    //활동, 닉네임
    private void JoinCheck() {
        APIManager.Instance.JoinAuth(JoinAuthComplete);
    }

    /// <summary>
    /// A known member gets its provider and nickname from the server and registers. NOT_MEMBER
    /// marks a new player, who picks a nickname first. Any other reply shows an error whose close
    /// returns to the sign-in panel.
    /// </summary>
    private void JoinAuthComplete(ResultData r) {
        if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            JoinAuth ja = r.GetData<JoinAuth>();
            PlayData.Instance.LoginPrivider = ja.provider;
            PlayData.Instance.NickName = ja.gameNick;
            SendMember();
        } else if ("NOT_MEMBER".Equals(r.message)) {
            PlayData.Instance.SetNewMember();
            NManager.Show();
        } else {
            SystemMessageManager.Instance.Show("서버와의 통신을 실패하였습니다.\r\n다시 시도해주세요", 
                JoinAuthConfirm);
        }
    }

    private void JoinAuthConfirm(bool isConfirm) {
        ShowLoginBtn();
    }
    #endregion




    //멤버로그인인증
    private void SendMember() {
        CommonUtil.SetActive(MessageText, true);
        MessageText.text = "로그인 중입니다..";
        APIManager.Instance.RegistMember(Instance_OnAPICompleteEvent);
    }

    private void Instance_OnAPICompleteEvent(ResultData rd) {
        if (rd.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            Member m = rd.GetData<Member>();

            // A bannState of "0" resets local save data, returns to the sign-in panel and shows
            // the server's ban reason.
            if ("0".Equals(m.bannState)) {//차단계정
                PlayData.Instance.InitSave();
                ShowLoginBtn();

                SystemMessageManager.Instance.Show(LanguageDataManager.GetString("TEXT_LOGIN_MESSAGE_14") + "\r\n\r\n" + m.bannMessage);
            } else {
                PlayData.Instance.SetUser(m.idx, m.loginKey, m.game_code);
                // The server nickname replaces the local one only when it is non-empty.
                if (m != null && m.game_nick != null && !string.Empty.Equals(m.game_nick)) {
                    PlayData.Instance.NickName = m.game_nick;
                }
                PlayData.Instance.Save();
                MessageText.text = LanguageDataManager.GetString("TEXT_LOGIN_MESSAGE_02");//"잠시만 기다려 주세요";
                isNickChange = m.nickChange;
                nickMessage = m.nickMessage;
                // Precedence is data sync first, then a requested rename, then the lobby.
                if (isSync) {
                    UserDataSync();
                } else if (m.nickChange) {
                    NManager.Show(isNickChange, nickMessage);
                } else {
                    LoadLobby();
                }
            }
        } else if (rd.ResultState == ResultData.RESULT_STATE.FAIL) {
            MessageText.text = LanguageDataManager.GetString("TEXT_LOGIN_MESSAGE_07");//"로그인 실패. 다시시도 해주세요";
            LoginBtnView.Show();
        } else {
            MessageText.text = LanguageDataManager.GetString("TEXT_LOGIN_MESSAGE_12");//"인터넷 연결을 확인해주세요";
            LoginBtnView.Show();
        }
    }

    private void UserDataSync() {
        APIManager.Instance.UserSync(UserDataSyncComplete);
    }

    /// <summary>
    /// On success, PlayerPrefs is wiped entirely, so provider, token and nickname are read first
    /// and written back afterwards. FIRST_RUN is set to 1, and then the server GameLog is applied
    /// to each data store. NONE_DATA keeps the local data and loads the lobby.
    /// </summary>
    private void UserDataSyncComplete(ResultData r) {
        if (r.ResultState == ResultData.RESULT_STATE.SUCCESS) {
            //초기화
            PlayData.LOGIN_PROVIDER p = PlayData.Instance.LoginPrivider;
            string t = PlayData.Instance.Token;
            string n = PlayData.Instance.NickName;

            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            //초기화
            PlayData.Instance.LoginPrivider = p;
            PlayData.Instance.Token = t;
            PlayData.Instance.NickName = n;

            PlayerPrefs.SetInt("FIRST_RUN", 1);
            PlayerPrefs.Save();



            GameLog GameLogData = r.GetData<GameLog>();
            PlayData.Instance.DataSync(GameLogData);
            StageData.Instance.DataSync(GameLogData);
            HeroData.Instance.DataSync(GameLogData);
            AchievementsData.Instance.DataSync(GameLogData);
            QuestData.Instance.DataSync(GameLogData);

            if (isNickChange) {
                NManager.Show(isNickChange, nickMessage);
            } else {
                LoadLobby();
            }
        } else if ("NONE_DATA".Equals(r.message)) {
            LoadLobby();
        } else {
            SystemMessageManager.Instance.Show("로그인에 문제가 생겼습니다.\r\n로그인하신 서비스와 이메일로\r\n문의 주시면 빠르게 처리 가능합니다.");
            ShowLoginBtn();
        }
    }

    //로비 로드
    private void LoadLobby() {
        // Restarts the network client stopped in InitDirector, then loads the Game scene in the
        // background.
        SelvaTecNetManager.Instance.RunClient();
        StartCoroutine("LoadAsync");
    }

    //Director Update
    protected override void DirectorUpdate() {
        switch (state) {
            case FrontState.IDLE://대기 상태
                break;

            case FrontState.RUN://달려오기
                RunUpdate();
                break;
        }
    }

    /// <summary>
    /// Run Update
    /// </summary>
    public void RunUpdate() {
        // Moves 6 units a second and stops 1.9 units short. In the 16:9 example that is about 35.2
        // units, roughly 5.9 seconds. State turns IDLE before RunComplete, so the intro is shown
        // once.
        Vector3 pos = Vector3.MoveTowards(HeroView.transform.position, OutPosition, 6.0f * Time.deltaTime);
        HeroView.transform.position = pos;

        if (Vector3.Distance(pos, OutPosition) < 1.9f) {
            state = FrontState.IDLE;
            RunComplete();
        }
    }

    /// <summary>
    /// Run Complete
    /// </summary>
    public void RunComplete() {
        IAManager.Show();
    }

    /// <summary>
    /// With allowSceneActivation false, Unity holds progress at 0.9 and isDone stays false, so the
    /// loop breaks at 0.9 and then allows activation.
    /// </summary>
    IEnumerator LoadAsync() {
        Debug.Log("로딩시작");
        async = SceneManager.LoadSceneAsync("Game");
        async.allowSceneActivation = false;
        while (!async.isDone) {
            if (async.progress >= 0.9f) {
                break;
            }
            yield return null;
        }
        Debug.Log("로딩완료");
        isLoad = true;
        if (async != null) {
            async.allowSceneActivation = true;
        }
    }

    protected override void GameRestart() {
        // A non-empty key means a browser Google login is pending and is verified now.
        if (loginMatchKey != null && !string.Empty.Equals(loginMatchKey)) {
            GoogleLoginMatch();
        }
    }

    /// <summary>
    /// The back key only closes an open system message.
    /// </summary>
    protected override void OnBackKeyEvent() {
        if (SystemMessageManager.Instance.IsActive) {
            SystemMessageManager.Instance.BackkeyClose();
        }
    }

    protected override void OnServerEventExtend(ResultData.RESULT_STATE state, string message) {
        // Any server event, whatever its state or message, returns to the sign-in panel.
        ShowLoginBtn();
    }
}
