using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Sends and receives one UDP test message to a local endpoint at port 10000.
/// </summary>
public class NetTestDirector : MonoBehaviour
{
    UdpClient cu;
    Thread t;
    // Start is called before the first frame update
    void Start()
    {
        // 서버 연결해서 메시지 받기
        // 1. 연결 방식 TCP or UDP or 웹소켓
        cu = new UdpClient();

        t = new Thread(new ThreadStart(Running));
        // A background thread does not keep the process alive while blocked in Receive.
        t.IsBackground = true;
        t.Start();
    }

    void Running()
    {
        IPEndPoint ep = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 10000);
        // 2. TCP 인지 UDP 인지 IP 와 PORT 지정
        Debug.Log("연결중..");
        // Connect on UDP only fixes the default remote address; no handshake happens, so this
        // returns at once.
        cu.Connect(ep);
        Debug.Log("연결 됨..");

        // 3. 데이터를 읽어옵니다.
        IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
        Debug.Log("데이터 대기중..");
        // Blocks this thread until one datagram arrives, and then the thread ends.
        byte[] rb = cu.Receive(ref RemoteIpEndPoint);
        string res = Encoding.UTF8.GetString(rb);
        Debug.Log("Receive : " + res);
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnSend()
    {
        if(cu != null)
        {
            var sendBytes = Encoding.UTF8.GetBytes("안녕");
            int res = cu.Send(sendBytes, sendBytes.Length);
            Debug.Log("Result > " + res);
            // After one send the receive thread takes the echo and ends, then the client is closed,
            // so later presses use a closed socket.
            t.Join();
            cu.Close();
        }
    }
}
