// Stand-in for the game's server: one entry that starts and stops its three parts on this
// machine — the HTTP API (127.0.0.1, port 8900 or GAME_SERVER_PORT), the chat socket
// (ws://localhost:8901/game) and the UDP echo (127.0.0.1:10000).
// Settings when not passed: GAME_SERVER_LETTERS = seed file (letters, bans, partner games, extra
// balance rows; see Seed.cs), GAME_SERVER_GAMEDATA = folder of the game's shipped tables
// (default: Resources/GameData beside the running program).
// Each Start after a Stop begins with fresh in-memory state.
using System;
using System.IO;

namespace GameServer
{
    public static class Servers
    {
        public const int DefaultHttpPort = 8900;
        public const int ChatPort = 8901;
        public const int UdpPort = 10000;

        static readonly object gate = new object();
        static ChatServer chat;
        static UdpEchoServer udp;

        public static ApiServer Api { get; private set; }

        public static bool IsRunning
        {
            get { lock (gate) return Api != null; }
        }

        public static void Start(int httpPort = 0, string seedPath = null, string gameDataPath = null)
        {
            lock (gate)
            {
                if (Api != null) return;

                if (httpPort <= 0)
                {
                    string p = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
                    httpPort = string.IsNullOrEmpty(p) ? DefaultHttpPort : int.Parse(p);
                }
                if (seedPath == null) seedPath = Environment.GetEnvironmentVariable("GAME_SERVER_LETTERS");
                if (gameDataPath == null) gameDataPath = Environment.GetEnvironmentVariable("GAME_SERVER_GAMEDATA");
                if (string.IsNullOrEmpty(gameDataPath)) gameDataPath = Path.Combine(AppContext.BaseDirectory, "Resources", "GameData");

                Seed seed = Seed.Load(seedPath, gameDataPath);

                ApiServer api = new ApiServer(httpPort, seed);
                ChatServer c = null;
                try
                {
                    api.Start();
                    c = new ChatServer(ChatPort);
                    c.Start();
                    udp = new UdpEchoServer(UdpPort);
                    udp.Start();
                }
                catch (Exception)
                {
                    // a port in use: leave nothing half started
                    if (c != null) c.Stop();
                    api.Stop();
                    udp = null;
                    throw;
                }
                chat = c;
                Api = api;
            }
        }

        public static void Stop()
        {
            lock (gate)
            {
                if (Api == null) return;
                Api.Stop();
                chat.Stop();
                udp.Stop();
                Api = null;
                chat = null;
                udp = null;
            }
        }
    }
}
