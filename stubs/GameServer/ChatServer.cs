// Stand-in for the game's real-time chat server (CommonState.GAME_SERVER, ws://localhost:8901/game).
// Protocol of SelvaTecNetManager: messages are JSON { cmd, token, loginKey, nick, data } with cmd
// AUTH 100, CHAT 200, PROPERTY 300. A chat line (plain text, or a CHAT message) is relayed to
// every client as { cmd: 200, nick, data }. The first line of a session is held while the server
// asks the client to authenticate (cmd 100); the client's AUTH answer names the session's
// nickname and releases the held lines. (Nothing is sent while a client is still opening: the
// WebSocketSharp client on .NET fails when a message arrives during its Connect.)
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
    public sealed class ChatServer
    {
        const int AUTH = 100, CHAT = 200;

        readonly WebSocketServer server;

        public ChatServer(int port)
        {
            server = new WebSocketServer(IPAddress.Loopback, port, false);
            server.AddWebSocketService<Session>("/game");
        }

        public void Start()
        {
            server.Start();
        }

        public void Stop()
        {
            server.Stop();
        }

        sealed class Session : WebSocketBehavior
        {
            bool authed;
            string nick = "";
            readonly List<string> held = new List<string>();

            protected override void OnMessage(MessageEventArgs e)
            {
                string text = e.Data;
                JObject msg = null;
                if (text.TrimStart().StartsWith("{"))
                {
                    try { msg = JObject.Parse(text); } catch (JsonException) { }
                }

                if (msg != null && (int?)msg["cmd"] == AUTH)
                {
                    authed = true;
                    nick = (string)msg["nick"] ?? "";
                    foreach (string line in held) Relay(line);
                    held.Clear();
                    return;
                }
                if (msg != null && (int?)msg["cmd"] == CHAT)
                {
                    text = (string)msg["data"] ?? "";
                }

                if (authed)
                {
                    Relay(text);
                }
                else
                {
                    if (held.Count == 0) Send(JsonConvert.SerializeObject(new { cmd = AUTH }));
                    held.Add(text);
                }
            }

            void Relay(string text)
            {
                Sessions.Broadcast(JsonConvert.SerializeObject(new { cmd = CHAT, nick, data = text }));
            }
        }
    }
}
