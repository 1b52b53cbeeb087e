// Stand-in for the game's UDP test server (NetTestDirector, 127.0.0.1:10000): every datagram is
// sent back to its sender.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public sealed class UdpEchoServer
    {
        readonly UdpClient udp;
        Thread thread;

        public UdpEchoServer(int port)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        }

        public void Start()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer.Udp" };
            thread.Start();
        }

        public void Stop()
        {
            udp.Close();
            thread.Join();
        }

        void Loop()
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    byte[] data = udp.Receive(ref from);
                    udp.Send(data, data.Length, from);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset)
                {
                    // the last reply was refused by its sender; keep serving
                }
                catch (Exception)
                {
                    return; // closed
                }
            }
        }
    }
}
