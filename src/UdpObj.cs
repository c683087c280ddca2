using System;
using System.Net;
using System.Net.Sockets;

namespace CalsaRix
{
    /// <summary>
    /// UDP socket with broadcast enabled. Callers bind ObjSocket to LocalEndPoint themselves and
    /// may change RemoteEndPoint before sending.
    /// </summary>
    public class UdpObj
    {
        private const int UdpBufferSize = 65536;

        public Socket ObjSocket { get; private set; }
        public IPEndPoint LocalEndPoint { get; set; }
        public IPEndPoint RemoteEndPoint { get; set; }

        /// <summary>
        /// The datagram taken by the last successful ReceiveFrom.
        /// </summary>
        public byte[] UdpBuffer { get; private set; }

        public UdpObj(Ip remote, int port)
        {
            ObjSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            ObjSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            RemoteEndPoint = new IPEndPoint(remote.IPAddress, port);
        }

        /// <summary>
        /// Sends buffer to RemoteEndPoint; a null buffer sends nothing.
        /// </summary>
        public void SendTo(byte[] buffer)
        {
            if (buffer != null)
            {
                ObjSocket.SendTo(buffer, RemoteEndPoint);
            }
        }

        /// <summary>
        /// Waits up to timeoutMs for one datagram; false when none came.
        /// </summary>
        public bool ReceiveFrom(int timeoutMs)
        {
            if (!ObjSocket.Poll(timeoutMs * 1000, SelectMode.SelectRead))
            {
                return false;
            }
            byte[] buffer = new byte[UdpBufferSize];
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            int len = ObjSocket.ReceiveFrom(buffer, ref from);
            UdpBuffer = Bytes.Create(buffer, len);
            return true;
        }

        public void Close()
        {
            ObjSocket.Close();
        }
    }
}
