/*
 * Keeps one WebSocket connection to CommonState.GAME_SERVER inside a lazily created singleton
 * component and turns incoming JSON messages into game events on Unity's main thread. Socket
 * callbacks run off the main thread, so Client_OnMessage only queues raw text under a lock and
 * Update drains that queue, parsing each entry into a Message and dispatching on its command. An
 * AUTH request is answered with the player's credentials, CHAT is formatted and raised through
 * OnReceiveEvent, and PROPERTY raises OnPropertyEvent. When the socket closes while not paused,
 * Update counts CONNECT_DELAY seconds and connects again; StopClient sets the paused flag before
 * closing so that its own close schedules no retry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using WebSocketSharp;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Net
{
    public class SelvaTecNetManager : MonoBehaviour
    {
        /// <summary>
        /// Wire format for both directions: JsonUtility reads and writes these public fields, and
        /// cmd travels as the enum's integer value.
        /// </summary>
        [System.Serializable]
        public class Message
        {
            public NET_COMMAND cmd;
            public string token;
            public string loginKey;
            public string nick;
            public string data;
        }

        /// <summary>
        /// The numbers are what the server sends in cmd, so they must stay as they are; a cmd that
        /// matches no case below is ignored by SetReceive.
        /// </summary>
        public enum NET_COMMAND
        {
            NONE = 0,
            AUTH = 100,
            CHAT = 200,
            PROPERTY = 300,
        }

        private static SelvaTecNetManager _instance;
        private static GameObject Container;

        private bool isPaused;
        /// <summary>
        /// Set on the socket thread by Client_OnClose and cleared by Client_OnOpen; while true,
        /// Update counts toward a reconnect.
        /// </summary>
        private bool connectTry;
        /// <summary>
        /// Seconds between reconnect attempts. connTryCheck goes back to zero after each attempt,
        /// so a failed attempt leads to another one 60 seconds later until OnOpen clears
        /// connectTry.
        /// </summary>
        private const float CONNECT_DELAY = 60f;
        private float connTryCheck;

        public delegate void SelvaTecNetDelegate(string data);
        public delegate void SelvaTecNetPropertyDelegate(CommonData.PROPERTY_CODE pc, long c);

        public event SelvaTecNetDelegate OnReceiveEvent;
        public event SelvaTecNetPropertyDelegate OnPropertyEvent;
        WebSocket client = null;

        /// <summary>
        /// The first access creates a "GameClient" object kept across scene loads and adds this
        /// component to it; later accesses return that same component.
        /// </summary>
        public static SelvaTecNetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    if (Container == null)
                    {
                        Container = new GameObject();
                        DontDestroyOnLoad(Container);
                        Container.name = "GameClient";
                    }
                    _instance = Container.AddComponent(typeof(SelvaTecNetManager)) as SelvaTecNetManager;
                }
                return _instance;
            }
        }

        private void Start()
        {
            // The queue is created here rather than at the field, so Client_OnMessage relies on
            // Start having run before the first message arrives.
            messageList = new List<string>();
        }
        List<string> messageList = null;
        /// <summary>
        /// Runs on the main thread, so event handlers reached through SetReceive may touch Unity
        /// objects.
        /// </summary>
        private void Update()
        {
            if (messageList != null && messageList.Count > 0)
            {
                // The lock is held while every queued message is dispatched, so the socket
                // thread's Client_OnMessage waits until the whole batch is handled.
                lock (messageList)
                {
                    // Walks from the end so RemoveAt never shifts an entry that is still to be
                    // read; as a result a batch is handled newest first, e.g. A, B, C queued in
                    // one frame are dispatched as C, B, A.
                    for (int i = messageList.Count - 1; i >= 0; i--)
                    {
                        string data = messageList[i];
                        messageList.RemoveAt(i);
                        SetReceive(data);
                    }
                }
            }

            if (connectTry)
            {
                connTryCheck += Time.deltaTime;
                if (connTryCheck >= CONNECT_DELAY)
                {
                    connTryCheck = 0;
                    ConnectServer();
                }
            }
        }

        /// <summary>
        /// Only decides whether a later close schedules a reconnect; it neither closes nor opens
        /// the socket.
        /// </summary>
        public void SetPause(bool p)
        {
            isPaused = p;
        }

        public void RunClient()
        {
            isPaused = false;
            ConnectServer();
        }

        public void StopClient()
        {
            // Paused first, so the close that follows schedules no reconnect.
            isPaused = true;
            if (client != null)
            {
                client.Close();
            }
        }

        /// <summary>
        /// Builds the socket and attaches its four handlers only when none exists, so a socket
        /// nulled by Client_OnClose is replaced by a fresh one with handlers attached once.
        /// </summary>
        void ConnectServer()
        {
            if(client == null)
            {
                client = new WebSocket(CommonState.GAME_SERVER);
                client.OnMessage += Client_OnMessage;
                client.OnOpen += Client_OnOpen;
                client.OnClose += Client_OnClose;
                client.OnError += Client_OnError;
            }            

            if (client.ReadyState != WebSocketState.Open)
            {
                // WebSocket.Connect blocks until the handshake ends, so it runs on a new thread to
                // keep the frame loop going.
                Thread t = new Thread(() =>
                {
                    client.Connect();
                });
                t.Start();
            }
        }

        IEnumerator ConnectServers()
        {

            yield return null;
        }

        private void Client_OnError(object sender, ErrorEventArgs e)
        {
            Debug.Log("error > " + e.Message);
        }

        private void Client_OnOpen(object sender, System.EventArgs e)
        {
            connectTry = false;
            Debug.Log("Server Connected");
        }

        /// <summary>
        /// Drops the closed socket so the next ConnectServer builds a new one, and schedules a
        /// retry unless the client was paused or stopped.
        /// </summary>
        private void Client_OnClose(object sender, CloseEventArgs e)
        {
            if(client != null)
            {
                client.Close();
                client = null;
            }

            if(isPaused == false)
            {
                connTryCheck = 0;
                connectTry = true;
            }
        }

        private void Client_OnMessage(object sender, MessageEventArgs e)
        {
            lock (messageList)
            {
                messageList.Add(e.Data);
            }
        }

        /// <summary>
        /// PROPERTY ignores msg.data and always reports PROPERTY_CODE.KEY with a count of 1. For
        /// CHAT, nick "Ann" and data "hi" become "Ann : hi".
        /// </summary>
        void SetReceive(string data)
        {
            Message msg = JsonUtility.FromJson<Message>(data);
            switch (msg.cmd)
            {
                case NET_COMMAND.AUTH:              // 인증 요청
                    SendAuthData();
                    break;
                case NET_COMMAND.CHAT:              // 채팅
                    string chat = string.Format("{0} : {1}", msg.nick, msg.data);
                    OnReceiveData(chat);
                    break;
                case NET_COMMAND.PROPERTY:          // 값 업데이트
                    OnProperty(CommonData.PROPERTY_CODE.KEY, 1);
                    break;
            }
        }

        /// <summary>
        /// 메세지를 보냅니다
        /// </summary>
        public void SendData(string msg)
        {
            // When the socket is missing or not open the message is dropped without notice or
            // retry.
            if(client != null && client.ReadyState == WebSocketState.Open)
            {
                client.Send(msg);
            }
        }

        public void SendAuthData()
        {
            // data is left unset; the server gets the token, login key and nick read from PlayData
            // at the moment of sending.
            Message msg = new Message()
            {
                cmd = NET_COMMAND.AUTH,
                token = PlayData.Instance.Token,
                loginKey = PlayData.Instance.LoginKey,
                nick = PlayData.Instance.NickName
            };

            string json = JsonUtility.ToJson(msg);

            SendData(json);
        }

        private void OnReceiveData(string m)
        {
            if (OnReceiveEvent != null)
            {
                OnReceiveEvent(m);
            }
        }

        private void OnProperty(CommonData.PROPERTY_CODE p, long c)
        {
            if (OnPropertyEvent != null)
            {
                OnPropertyEvent(p, c);
            }
        }

        /// <summary>
        /// 데이터 수신이 있을 때 호출하는 이벤트를 추가합니다.
        /// </summary>
        /// <param name="e"></param>
        public void AddReceiveEvent(SelvaTecNetDelegate e)
        {
            // Null is ignored; the same delegate added twice is invoked twice per event.
            if (e != null)
            {
                OnReceiveEvent += e;
            }
        }

        /// <summary>
        /// 속성값 변경 있을 때 호출할 이벤트를 추가합니다.
        /// </summary>
        /// <param name="e"></param>
        public void AddPropertyEvent(SelvaTecNetPropertyDelegate e)
        {
            if (e != null)
            {
                OnPropertyEvent += e;
            }
        }

        /// <summary>
        /// Removes every subscriber to both events, including those added by other callers.
        /// </summary>
        public void ReleaseEvent()
        {
            OnReceiveEvent = null;
            OnPropertyEvent = null;
        }
    }
}
