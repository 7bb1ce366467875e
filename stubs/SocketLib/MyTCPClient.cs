// Stand-in for the outside SocketLib library: one TCP connection with its receive buffer.
using System.Net.Sockets;

namespace SocketLib.Model
{
    public class MyTCPClient
    {
        public TcpClient NetWork;
        public byte[] buffer = new byte[4096];
        public string Name = "";

        /// <summary>
        /// Names the client after its remote end, such as "127.0.0.1:9100".
        /// </summary>
        public void SetName()
        {
            Name = NetWork.Client.RemoteEndPoint.ToString();
        }

        public void DisConnect()
        {
            if (NetWork != null)
                NetWork.Close();
        }
    }
}
