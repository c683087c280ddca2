using System;
using System.Net;
using System.Net.Sockets;

namespace CalsaRix
{
    /// <summary>
    /// TCP client connection. Received bytes are kept in a TcpQueue, so a reply that arrives in
    /// pieces, or after a timeout, stays in order for the next read.
    /// </summary>
    public class TcpObj
    {
        private const int ConnectTimeout = 3000;    // ms
        private const int RecvBufferSize = 4096;

        private readonly TcpQueue queue = new TcpQueue();
        private SOCKET_OBJ_STATE state = SOCKET_OBJ_STATE.IDLE;

        public Socket ObjSocket { get; private set; }
        public IPEndPoint RemoteEndPoint { get; private set; }

        /// <summary>
        /// Connects to remote:port; throws SocketException when that fails or takes too long.
        /// </summary>
        public TcpObj(Ip remote, int port)
        {
            RemoteEndPoint = new IPEndPoint(remote.IPAddress, port);
            ObjSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IAsyncResult result = ObjSocket.BeginConnect(RemoteEndPoint, null, null);
            if (!result.AsyncWaitHandle.WaitOne(ConnectTimeout))
            {
                ObjSocket.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            ObjSocket.EndConnect(result);
            state = SOCKET_OBJ_STATE.CONNECT;
        }

        /// <summary>
        /// CONNECT only while the socket is open and the peer has not closed it.
        /// </summary>
        public SOCKET_OBJ_STATE State
        {
            get
            {
                if (state == SOCKET_OBJ_STATE.CONNECT)
                {
                    try
                    {
                        if (!ObjSocket.Connected || ObjSocket.Poll(0, SelectMode.SelectRead) && ObjSocket.Available == 0)
                        {
                            state = SOCKET_OBJ_STATE.DISCONNECT;
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        state = SOCKET_OBJ_STATE.DISCONNECT;
                    }
                }
                return state;
            }
        }

        /// <summary>
        /// Sends data, followed by CR LF when crlf is YES.
        /// </summary>
        public void LineSend(byte[] data, OPERATE_CRLF crlf)
        {
            byte[] buffer = crlf == OPERATE_CRLF.YES ? Bytes.Create(data, "\r\n") : data;
            try
            {
                ObjSocket.Send(buffer);
            }
            catch (Exception)
            {
                state = SOCKET_OBJ_STATE.ERROR;
            }
        }

        /// <summary>
        /// Exactly len bytes, or null when they do not come within sec seconds.
        /// </summary>
        public byte[] Recv(int len, int sec)
        {
            DateTime last = DateTime.Now.AddSeconds(sec);
            while (queue.Length < len)
            {
                if (!Fill(last))
                {
                    return null;
                }
            }
            return queue.Dequeue(len);
        }

        /// <summary>
        /// One whole encapsulation message (24 bytes + the length word at bytes 2-3) of min to
        /// max bytes, or null.
        /// </summary>
        public byte[] RecvT(int max, int min, int sec)
        {
            byte[] header = Recv(24, sec);
            if (header == null)
            {
                return null;
            }
            int size = 24 + BitConverter.ToUInt16(header, 2);
            byte[] rest = size == 24 ? new byte[0] : Recv(size - 24, sec);
            if (rest == null || size < min || size > max)
            {
                return null;
            }
            return Bytes.Create(header, rest);
        }

        /// <summary>
        /// Moves what the socket holds into the queue; false on timeout or disconnect.
        /// </summary>
        private bool Fill(DateTime last)
        {
            try
            {
                int wait = (int)(last - DateTime.Now).TotalMilliseconds;
                if (wait <= 0 || !ObjSocket.Poll(wait * 1000, SelectMode.SelectRead))
                {
                    return false;
                }
                byte[] buffer = new byte[RecvBufferSize];
                int len = ObjSocket.Receive(buffer);
                if (len == 0)
                {
                    state = SOCKET_OBJ_STATE.DISCONNECT;
                    return false;
                }
                queue.Enqueue(buffer, len);
                return true;
            }
            catch (Exception)
            {
                state = SOCKET_OBJ_STATE.ERROR;
                return false;
            }
        }
    }
}
