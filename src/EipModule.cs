/*
 * Finds EtherNet/IP devices over UDP with ListIdentity, either broadcast to collect many replies
 * or unicast to one address, and reads or writes device attributes over TCP port 44818. Every
 * public TCP method uses the one connection in objTcpObj together with flagLS, flagRS,
 * sessionHandle and senderContext. Each reopens that connection and clears both flags when it is
 * absent, not connected, or bound to a different remote address. After that a call sends
 * ListServices only while flagLS is false, RegisterSession only while flagRS is false, and then
 * one SendRRData request, so repeated calls to the same device skip the handshake. Results come
 * back as 1 for success, -1 for bad input, socket failure or a rejected reply, and -2 for a
 * timeout, with data returned through ref parameters.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using CalsaRix;

namespace CalsaRix
{
    /// <summary>
    /// Holds one UDP discovery socket and one TCP session at a time in fields that every method
    /// rewrites. Nothing here locks those fields, so overlapping calls on one instance would share
    /// the same socket, flags and counters.
    /// </summary>
    public class EipModule
    {
        #region  CONSTANTS

        /// <summary>
        /// Both the UDP ListIdentity datagrams and every TCP connection are sent to this port on
        /// the device.
        /// </summary>
        private const int EipPort = 44818;//EIP Port：44818
        /// <summary>
        /// Encapsulation command code given as the first argument of PackListIdentity when the
        /// discovery request is built.
        /// </summary>
        private const int EipListIdentiCommand = 99;
        /// <summary>
        /// SetConfCtrlCmd also uses this value as the length of its second item: 8 bytes of service
        /// and path plus the 4-byte attribute value make 12.
        /// </summary>
        private const int EipListIdentityRes = 12;
        private const ushort EipVendorIdSELLEZO = 7;//VendorID
        /// <summary>
        /// Lower bound for every timeout argument. Each method raises a value at or below 2500 ms
        /// to exactly 2500, so 1000 becomes 2500 while 4000 stays 4000.
        /// </summary>
        private const ushort EipTimeoutDef = 2500;//Default Timeout (ms)
        /// <summary>
        /// Limited broadcast address, used as the UDP destination when discovering every device on
        /// the local segment.
        /// </summary>
        private const string EipBroadcastStr = "255.255.255.255";  //Broadcast Address
        /// <summary>
        /// Port 0 lets the operating system choose a free local port when the UDP socket is bound.
        /// </summary>
        private const int EipPortAny = 0;                          //Available Local Port Number

        /// <summary>
        /// Length of an Ethernet hardware address. It sizes the buffer handed to SendARP and
        /// matches the six fields of the MAC string format.
        /// </summary>
        private const int MacLength = 6;

        /// <summary>
        /// Starting value of each method's result variable before any exchange has completed.
        /// </summary>
        private const int EipIdle = 0;
        /// <summary>
        /// Result codes shared by the public methods: 1 success, -1 invalid input, socket failure
        /// or a reply that was absent or rejected, -2 no reply before the deadline.
        /// </summary>
        private const int EipOk = 1;
        private const int EipDataErr = -1;
        private const int EipTimeoutErr = -2;
        /// <summary>
        /// Attempt count for broadcast discovery and every TCP request loop. At 1, the first
        /// failure drops retry to 0 and the while condition ends the loop, so each of those loops
        /// makes one attempt.
        /// </summary>
        private const int EipRetry = 1;
        #endregion

        #region COMMON PARAMETERS & Method
        /// <summary>
        /// Local interface address. The UDP discovery sockets bind to it, so the requests leave
        /// from this address and the replies come back to it.
        /// </summary>
        private Ip localIPAddress;
        /// <summary>
        /// Set only by the three-argument constructor and read only by TcpConnect. The public TCP
        /// methods take their target address as a parameter instead.
        /// </summary>
        private Ip deviceIPAddress;
        /// <summary>
        /// Replaced by each ListIdentity call and closed before that call returns. It is kept in a
        /// field so the error paths can reach it for closing.
        /// </summary>
        private UdpObj objListIdent = null;
        /// <summary>
        /// TCP connection reused by later calls while it reports CONNECT and its remote address
        /// equals the requested one. Otherwise it is closed and replaced.
        /// </summary>
        private TcpObj objTcpObj = null;

        /// <summary>
        /// Incremented before each RegisterSession and SendRRData step and passed into every
        /// PacketEIP request, so successive requests carry different context values. Nothing in
        /// this class resets it.
        /// </summary>
        private ulong senderContext = 0;
        /// <summary>
        /// Handle read from the RegisterSession reply and placed in every later request. A
        /// reconnect leaves it as it is until the next RegisterSession overwrites it.
        /// </summary>
        private uint sessionHandle = 0;
        /// <summary>
        /// Outcome of the handshake run by the three-argument constructor. The private status
        /// getter sends nothing unless this equals EipOk.
        /// </summary>
        private int tcpConnectState;
        /// <summary>
        /// True once a ListServices reply arrived on the current connection. It is cleared each
        /// time a new TcpObj is created.
        /// </summary>
        private bool flagLS = false;
        /// <summary>
        /// True once RegisterSession returned a reply and sessionHandle was taken from it. It is
        /// cleared together with flagLS on reconnect.
        /// </summary>
        private bool flagRS = false;

        /// <summary>
        /// Discovery-only setup. No TCP connection is opened here and deviceIPAddress stays unset,
        /// so TcpConnect is not usable on this instance.
        /// </summary>
        public EipModule(Ip ip_pc)
        {
            localIPAddress = ip_pc;
        }

        /// <summary>
        /// Opens the TCP connection and runs ListServices and RegisterSession at once. A failure is
        /// not thrown; it is stored in tcpConnectState for the private status getter to check.
        /// </summary>
        public EipModule(Ip ip_pc, Ip ip_si, int timeout)
        {
            localIPAddress = ip_pc;
            deviceIPAddress = ip_si;
            tcpConnectState = TcpConnect(timeout);
        }
        #endregion

        #region UDP Method

        /// <summary>
        /// Broadcast ListIdentity to Scan EIP Products
        /// If EIP Products respond, the MAC Address, IP Address and Port of the Scanned Products and then be saved.
        /// </summary>
        /// <param name="max">Max number of EIP Products [Input:need Max Number] [Output: acutal number of EIP Products]</param>
        /// <param name="listident">Listident Structure Array</param>
        /// <param name="timeout">Timeout (ms)</param>
        /// <returns></returns>
        public int ListIdentity(ref int max, ref EIP_LIST_IDENT_[] listident, int timeout)
        {
            // Broadcasts one request and keeps reading replies until the deadline passes or max
            // entries are filled. Each reply that parses, and whose sender's MAC resolves through
            // ARP, fills the next listident slot. On a normal return max holds the number filled.
            // The result is EipOk if any entry was stored, EipTimeoutErr if none was, and
            // EipDataErr for bad arguments or a socket error.
            int retry = EipRetry; //Max Send Times
            int ret = 0;
            int idx = 0;
            int exec = EipIdle;

            //Check Length of the Listident Structure Array
            if (listident.Length < max || max <= 0)
            {
                // The array must hold at least max entries and max must be positive. For example,
                // max 5 with a 3-slot array, or max 0, is rejected before any socket is created.
                return EipDataErr;
            }


            // Serves only as the initial remote address of the UDP socket. The port is changed to
            // the device port below.
            Ip ip_broadcast = new Ip(EipBroadcastStr);
            byte[] buffer;
            ushort usport;

            //Create UDP Socket for EIP Broadcast ListIdentity
            try
            {
                // UdpObj is created with port 0 for the remote side; the real device port is
                // written into RemoteEndPoint after binding.
                objListIdent = new UdpObj(ip_broadcast, EipPortAny);//Any available port can be used to send. 

                // Binding to the local address with port 0 fixes the source interface and lets the
                // OS choose the source port, which is where the device replies arrive.
                objListIdent.LocalEndPoint = new IPEndPoint(localIPAddress.IPAddress, EipPortAny);
                objListIdent.ObjSocket.Bind(objListIdent.LocalEndPoint);

                // The remote endpoint was created with port 0, so the device port has to be set
                // before SendTo is called.
                objListIdent.RemoteEndPoint.Port = EipPort;

                PackListIdentity request;
                // ListIdentity request with every other header field zero. The same buffer is
                // reused if the outer loop sends again.
                request = new PackListIdentity(EipListIdentiCommand, 0, 0, 0, 0, 0);
                buffer = request.GetBuffer();
            }
            catch (SocketException exception)
            {
                // Only SocketException is caught here. The socket is closed if it was created, and
                // the call returns EipDataErr with listident untouched.
                string message = "An exception was thrown: Failed to create UDP Socket for EIP Broadcast ListIdentity." + exception.ToString();
                Tool_Logger.WriteLog(message, LogLevel.Error);
                if (objListIdent != null)
                {
                    objListIdent.ObjSocket.Close();
                }
                return EipDataErr;
            }


            try
            {
                while (retry > 0)
                {   /*
                    ***************************************************************************** 
                       Sub Name     : void SendTo()
                       Description  : Send ListIdentity Command in Broadcast mode.
                       Argument     : byte[] buffer_
                       Return Value : void
                       Caution      : 
                    *****************************************************************************  
                     */
                    objListIdent.SendTo(buffer);

                    // Checked inside the loop but changes the value only on the first pass. For
                    // example, 1000 becomes 2500, so the window lasts 2.5 s.
                    if (timeout <= EipTimeoutDef)
                    {
                        timeout = EipTimeoutDef;
                    }

                    DateTime current = DateTime.Now;
                    // Deadline for this send's receive window. Replies are collected until then,
                    // even after the first one has been stored.
                    DateTime last = current.AddMilliseconds(timeout);/* Set End time out */


                    // Each attempt fills listident from slot 0 again, so entries stored by an
                    // earlier pass would be overwritten.
                    idx = 0;
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        // The deadline is tested before polling, so a datagram that arrives after
                        // it is left unread.
                        if (DateTime.Now > last)
                        {/* Time out */
                            // A timeout after at least one stored entry keeps EipOk. Only a window
                            // with no accepted reply ends as EipTimeoutErr.
                            if (exec != EipOk)
                            {/* Response absence */
                                exec = EipTimeoutErr;
                            }
                            break;
                        }
                        /* Communication Confirm */
                        if (objListIdent.ReceiveFrom(1))
                        {
                            /* Acquire Response data */
                            PackListIdentity response = new PackListIdentity();
                            // Replies that fail to parse are skipped without changing exec, so
                            // other devices can still answer within the same window.
                            if (response.Read(objListIdent.UdpBuffer) == true)
                            {
                                /* Resolve MAC Address by ARP */
                                byte[] macAddress = new byte[MacLength];
                                int len = macAddress.Length;
                                // SendARP returns 0 on success. The four address bytes are read as
                                // an int, which keeps them in network byte order in memory as
                                // SendARP expects. A device whose MAC cannot be resolved is left
                                // out and uses no slot.
                                if (SendARP(BitConverter.ToInt32(response.SinAddr.IPAddress.GetAddressBytes(), 0), 0, macAddress, ref len) == 0)
                                {
                                    /* Acquire MAC Address */
                                    listident[idx].StrMacAddr = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", macAddress[0], macAddress[1], macAddress[2], macAddress[3], macAddress[4], macAddress[5]);

                                    /* Acquire IP Address */
                                    listident[idx].StrSinAddr = response.SinAddr.ToString();

                                    /* Acquire VendorId */
                                    listident[idx].StrVendorId = response.VendorId.ToString();

                                    /* Acquire DeviceType */
                                    listident[idx].StrDeviceType = response.DeviceType.ToString();

                                    /* Acquire ProductCode */
                                    listident[idx].StrProductCode = response.ProductCode.ToString();

                                    /* Acquire Revision */
                                    byte low = (byte)(response.Revision & 0x00ff);
                                    // The low byte is shown as the major part and the high byte as
                                    // a two-digit minor part. For example, Revision 0x0203 gives
                                    // low 3 and high 2, which is written as "3.02".
                                    byte high = (byte)(response.Revision >> 8);

                                    listident[idx].StrRevision = String.Format("{0}.{1:D2}", low, high);

                                    /* Acquire SerialNumber */
                                    listident[idx].StrSerialNum = response.SerialNumber.ToString();

                                    /* Acquire ProductName */
                                    listident[idx].StrProductName = Encoding.ASCII.GetString(response.ProductName, 0, response.ProductNameLength);


                                    // Set only after every field of the slot has been written, so
                                    // each slot counted in idx is complete.
                                    exec = EipOk;

                                    // Stops collecting as soon as max slots are used. For example,
                                    // with max 2 the window closes after the second resolved
                                    // reply, without waiting for the deadline.
                                    if (++idx >= max)
                                    {/* Quantitative surplus under judgment */
                                        break;
                                    }
                                }
                            }
                            else
                            {   /* Response data Err Ccontinuation */

                            }
                        }
                        else
                        {   /* Communication Confirm time overage */

                        }
                        // Sleeps 1 ms between receive checks so the polling loop does not spin the
                        // CPU until the deadline.
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    // Reports the number of filled slots back through the ref argument; 0 means no
                    // device was stored.
                    max = idx;
                    // With no entries, retry drops to 0 and the while condition ends the loop.
                    // With any entry the break ends it at once.
                    if (idx == 0)
                    {/* Response absence */
                        if (retry > 0)
                        {/* Remaining communication frequency judgment */
                            /* The remaining communication frequency to decrement */
                            retry--;
                        }
                        else
                        {/* The remaining communication frequency end */
                            break;
                        }
                    }
                    else
                    {/* Received response data ending */
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception during send, receive, parsing or ARP closes the socket and returns
                // EipDataErr. In that case max keeps its input value, although listident may
                // already hold slots written before the exception.
                string message = "An exception was thrown: Error Communication in Broadcast ListIdentity!" + exception.ToString();
                Tool_Logger.WriteLog(message, LogLevel.Error);
                try
                {
                    // Shutdown and Dispose are wrapped together because Shutdown can throw on a
                    // connectionless socket, and the cleanup must still reach Close below.
                    objListIdent.ObjSocket.Shutdown(SocketShutdown.Both);
                    objListIdent.ObjSocket.Dispose();
                }
                catch
                {
                }
                if (objListIdent != null)
                {   /* Disconnect Exec */
                    objListIdent.ObjSocket.Close();
                }
                return EipDataErr;
            }
            try
            {
                // Same teardown on normal exit, so a completed call leaves no UDP socket open and
                // the next call builds a new one.
                objListIdent.ObjSocket.Shutdown(SocketShutdown.Both);
            }
            catch { }
            if (objListIdent != null)
            {   /* Disconnect Exec */
                objListIdent.ObjSocket.Close();
            }

            // EipOk when any entry was stored, otherwise EipTimeoutErr.
            return exec;
        }


        /// <summary>
        /// Unicast ListIdentity to IPAddress by Specified IP
        /// </summary>
        /// <param name="ipaddress"></param>
        /// <param name="listident"></param>
        /// <returns></returns>
        public int ListIdentity(Ip ipaddress, ref EIP_LIST_IDENT_ listident, int timeout)
        {
            // Sends ListIdentity to one address and takes the first datagram that arrives within
            // the window. It makes up to three sends, each with its own full window, while an
            // attempt ends in timeout, an unparsable reply or an unresolved MAC. The result of the
            // last attempt is returned, and listident is filled only by an accepted reply.
            int retry;

            byte[] buffer;    //Command Frame

            retry = 3;           //Max Send Times
            int exec = EipIdle;

            //Create UDP Socket for EIP Unicast ListIdentity
            try{
                // The unicast target is the remote address. Binding to the local interface and
                // setting the device port follow the broadcast version.
                objListIdent = new UdpObj(ipaddress, EipPortAny);//Any available port can be used to send. 

                objListIdent.LocalEndPoint = new IPEndPoint(localIPAddress.IPAddress, EipPortAny);
                objListIdent.ObjSocket.Bind(objListIdent.LocalEndPoint);

                objListIdent.RemoteEndPoint.Port = EipPort;

                PackListIdentity request;
                request = new PackListIdentity(EipListIdentiCommand, 0, 0, 0, 0, 0);
                buffer = request.GetBuffer();

            }
            catch (SocketException exception)
            {
                string message = "An exception was thrown: Failed to create UDP Socket for EIP Unicast ListIdentity." + exception.ToString();
                Tool_Logger.WriteLog(message, LogLevel.Error);
                if (objListIdent != null)
                {
                    objListIdent.ObjSocket.Close();
                }
                return EipDataErr;
            }
                

            try
            {    
                while (retry > 0)
                {  /*
                        Send Sub Name  : void SendTo()
                        Description  : Send ListIdentity Command in Unicast mode.
                        Argument     : byte[] buffer_
                        Return Value : void
                        Caution      : 
                    */
                    objListIdent.SendTo(buffer);
                    
                    // Raised to at least 2500 ms on the first pass, so three silent attempts take
                    // about 7.5 s before the call returns EipTimeoutErr.
                    if(timeout<=EipTimeoutDef)
                    {
                        timeout=EipTimeoutDef;
                    }

                    DateTime current = DateTime.Now;
                    DateTime last = current.AddMilliseconds(timeout);/* Set End time out */

                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        // When nothing arrives before the deadline, the attempt ends as
                        // EipTimeoutErr.
                        if (DateTime.Now > last)
                        {/* Time out */
                            if (exec != EipOk)
                            {/* Response absence */
                                exec = EipTimeoutErr;
                            }
                            break;
                        }
                        /* Communication Confirm */
                        if (objListIdent.ReceiveFrom(1))
                        {
                            /* Acquire Response data */
                            PackListIdentity response = new PackListIdentity();
                            // Unlike the broadcast version, the first datagram decides the
                            // attempt. A parse failure or a failed ARP lookup sets EipDataErr and
                            // closes the window at once instead of waiting for another reply.
                            if (response.Read(objListIdent.UdpBuffer) == true)
                            {
                                /* Resolve MAC Address by ARP */
                                byte[] macAddress = new byte[MacLength];
                                int len = macAddress.Length;
                                // ARP must succeed for the reply to count. On failure this reply
                                // writes nothing into listident.
                                if (SendARP(BitConverter.ToInt32(response.SinAddr.IPAddress.GetAddressBytes(), 0), 0, macAddress, ref len) == 0)
                                {
                                    /* Acquire MAC Address */
                                    listident.StrMacAddr = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", macAddress[0], macAddress[1], macAddress[2], macAddress[3], macAddress[4], macAddress[5]);

                                    /* Acquire IP Address */
                                    listident.StrSinAddr = response.SinAddr.ToString();

                                    /* Acquire VendorId */
                                    listident.StrVendorId = response.VendorId.ToString();

                                    /* Acquire DeviceType */
                                    listident.StrDeviceType = response.DeviceType.ToString();

                                    /* Acquire ProductCode */
                                    listident.StrProductCode = response.ProductCode.ToString();

                                    /* Acquire Revision */
                                    byte low = (byte)(response.Revision & 0x00ff);
                                    // Same byte split as the broadcast version. For example,
                                    // Revision 0x0110 has low byte 16 and high byte 1, which is
                                    // written as "16.01".
                                    byte high = (byte)(response.Revision >> 8);

                                    listident.StrRevision = String.Format("{0}.{1:D2}", low, high);

                                    /* Acquire SerialNumber */
                                    listident.StrSerialNum = response.SerialNumber.ToString();

                                    /* Acquire ProductName */
                                    listident.StrProductName = Encoding.ASCII.GetString(response.ProductName, 0, response.ProductNameLength);


                                    exec = EipOk;
                                }
                                else
                                {   /* MAC Address not resolved */
                                    exec = EipDataErr;
                                }
                            }
                            else
                            {   /* Response data Err Ccontinuation */
                                exec = EipDataErr;
                            }
                            // Any received datagram ends the receive window, whether it was
                            // accepted or not.
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    // A failed attempt uses up one retry. Starting from 3, the third failure
                    // brings retry to 0 and the while condition stops the loop.
                    if (exec != EipOk)
                    {/* Response absence */
                        if (retry > 0)
                        {/* Remaining communication frequency judgment */
                            /* The remaining communication frequency to decrement */
                            retry--;
                        }
                        else
                        {/* The remaining communication frequency end */
                            break;
                        }
                    }
                    else
                    {/* Received response data ending */
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions close the socket and return EipDataErr. listident may still hold
                // fields that were written before the exception.
                string message = "An exception was thrown: Error Communication in Unicast ListIdentity!" + exception.ToString();
                Tool_Logger.WriteLog(message, LogLevel.Error);
                try
                {
                    objListIdent.ObjSocket.Shutdown(SocketShutdown.Both);
                    objListIdent.ObjSocket.Dispose();
                }
                catch
                {
                }
                if (objListIdent != null)
                {   /* Disconnect Exec */
                    objListIdent.ObjSocket.Close();
                }
                return EipDataErr;
            }

            try
            {
                // Normal exit tears the UDP socket down; objListIdent keeps a reference to the
                // closed object until the next call replaces it.
                objListIdent.ObjSocket.Shutdown(SocketShutdown.Both);
            }
            catch { }

            if (objListIdent != null)
            {   /* Disconnect Exec */
                objListIdent.ObjSocket.Close();            
            }            

            
            return exec;
        }


        #endregion

        #region TCP Method

        /*
            Sub Name     : int GetTcpIpAttr()
            Description  : Get EIP product Status
            Argument     :status returned
            Return Value :
                1: Success to Get Response
               -1: Data Err
               -2: Timeout
            Caution      : 
        */
        public int GetTcpIpAttr(Ip ipaddress, ref EIP_STATUS_ status, int timeout) 
        {
            // Reads the status attribute, attribute 1 of class 245 instance 1, into status. The
            // steps are: reuse or reopen the TCP connection, send ListServices if flagLS is false,
            // send RegisterSession if flagRS is false, then send one SendRRData get request. EipOk
            // requires a reply with CIP status 0. A ListServices timeout returns EipTimeoutErr and
            // any other failure returns EipDataErr. status is written only on success.
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            // Values below 2500 become 2500, so the ListServices receive loop waits at least 2.5
            // s.
            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            // Whole-second wait passed to the receive calls, rounded up by one. For example, 2500
            // ms gives 3 s and 4000 ms gives 5 s.
            int timeoutS = timeout / 1000 + 1;
           
            
            // Reconnects when there is no socket, the socket is not connected, or it is bound to a
            // different device. Because && binds tighter than ||, the address comparison applies
            // only when RemoteEndPoint is set. A reconnect clears both flags so the whole
            // handshake runs again.
            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
	            try
	            {
                    // Close disposes the old socket first. The field then takes a new TcpObj aimed
                    // at port 44818 of the requested address.
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    // Only SocketException is caught. The old, already closed object stays in the
                    // field with its flags unchanged, and EipDataErr is returned without touching
                    // status.
                    string message = "IP = " + ipaddress.ToString() + " .Failed to create TCP Socket for Getting EIP Status.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }
            
            // Waits 5 ms before the first send on the connection.
            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                // This deadline is used only by the ListServices receive loop. RegisterSession and
                // SendRRData rely on the timeoutS passed to Recv.
                DateTime last = current.AddMilliseconds(timeout);

                /* Send Command */
                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    // Command 4 is ListServices, whose reply is parsed by ReadListServices. The
                    // current senderContext and sessionHandle are placed in the request.
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();
                    // This method does not catch exceptions from LineSend or Recv, so they reach
                    // the caller and leave the flags as they are.
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        // Any non-null buffer of the ListServices reply size completes this step.
                        // Its parsed content is not inspected afterwards.
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            // Recv is repeated until a buffer arrives or the millisecond deadline
                            // passes. Only then is the attempt marked as a timeout.
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout in Getting EIP Status", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    // A ListServices timeout ends the whole call at once, skipping registration
                    // and the attribute request.
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    }


                    /* Analyze Response */
                    response.ReadListServices(buffer2);
                }

                // Incremented even when the registration step is skipped, so every call that
                // reaches the attribute request advances senderContext by two.
                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    // Command 101 is RegisterSession, matched on the reply side by
                    // ReadRegisterSession.
                    buffer1 = request.GetBuffer(101, 0);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();

                    /* Obtain Response */
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    if (buffer2 != null)
                    {   /* Analyze Response */
                        // Only a null buffer counts as failure here. Any reply received at the
                        // expected size is parsed, and its session handle is used from then on.
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/
                    }
                    else
                    {
                        // A failed registration leaves flagRS false while flagLS stays true, so
                        // the next call on the same connection goes straight to RegisterSession.
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }
                }


                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {                
                    /* Obtain Buffer for Send */                  
                    request = new PacketEIP(111, 14, senderContext, sessionHandle);
                    // Path class 245, instance 1, attribute 1 selects the value that GetEipStatus
                    // decodes.
                    request.SendRRDataRequestAttr = SetCipPath(request.SendRRDataRequestAttr, 245 ,1 ,1);
                    buffer1 = request.GetBuffer(111, 14);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    /* Obtain Response */
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_GET_ATTRIBUTE_RSP_)), timeoutS);
                    if (buffer2 != null)
                    {   /* Analyze Response */
                        response.ReadGetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_GET_ATTRIBUTE_RSP_ attr = response.GetAttributeRspAttr;
                        // Only CIP status 0 is accepted. A non-zero status and a null buffer both
                        // fall through to the retry branch and EipDataErr.
                        if (attr.UsCipStatus == 0)
                        {
                            // GetEipStatus splits the 32-bit attribute into the fields of a new
                            // struct, which replaces status as a whole.
                            status = GetEipStatus(attr.UIAttribute);
                            exec = EipOk;
                            break;
                        }
                    }
                    // retry drops to 0 here, so the loop ends with EipDataErr and one log entry.
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Getting EIP Status", LogLevel.Error);
                }                      
            }
            return exec;
        }

        /// <summary>
        /// Get EIP Configuration Capability
        /// </summary>
        /// <param name="ipaddress"></param>
        /// <param name="conf_cap">IP Address Configuration Capability Structure</param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public int GetTcpIpAttr(Ip ipaddress, ref EIP_CONF_CAP_ conf_cap , int timeout) 
        {
            // Follows the same connection reuse and ListServices, RegisterSession, SendRRData
            // sequence as the status getter, but reads attribute 2. GetConfCapa decodes the 32-bit
            // value into conf_cap, which is written only when the reply carries CIP status 0.
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;


            // Same reuse rule as the other methods. A live connection to this address keeps its
            // session, so a call made right after another getter goes straight to the attribute
            // request.
            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket for Getting Configuration Capability.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }

            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                // ListServices runs only on a fresh connection, or when an earlier ListServices
                // timeout left flagLS false.
                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
   
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout in Getting EIP Configuration Capability", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    // Because retry starts at 1, this decrement already ends the loop. The break
                    // leaves it regardless, and the call returns EipTimeoutErr.
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    } 
                    // Reached only with a non-null buffer, since the timeout path leaves through
                    // the break above.
                    response.ReadListServices(buffer2);
                }

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    // When no RegisterSession reply arrives, the call returns EipDataErr and skips
                    // the attribute request. conf_cap keeps whatever the caller passed in.
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }

                }

                // This variant also pauses 5 ms between the registration step and the attribute
                // request.
                Thread.Sleep(5);

                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {
                    request = new PacketEIP(111, 14, senderContext, sessionHandle);
                    // Attribute 2 selects the value that GetConfCapa decodes into capability
                    // flags.
                    request.SendRRDataRequestAttr = SetCipPath(request.SendRRDataRequestAttr ,245 ,1 ,2);
                    buffer1 = request.GetBuffer(111, 14);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_GET_ATTRIBUTE_RSP_)), timeoutS);
                    // A null buffer and a non-zero CIP status are handled the same way: conf_cap
                    // is left as it was and the result is EipDataErr.
                    if (buffer2 != null)
                    {
                        response.ReadGetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_GET_ATTRIBUTE_RSP_ attr = response.GetAttributeRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            conf_cap = GetConfCapa(attr.UIAttribute);
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Getting Configuration Capability", LogLevel.Error);

                }    
            }
            return exec;
        }


        /// <summary>
        /// Get EIP Configuration Control
        /// </summary>
        /// <param name="ipaddress"></param>
        /// <param name="conf_ctrl">IP Address Configuration Control Structure</param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public int GetTcpIpAttr(Ip ipaddress, ref EIP_CONF_CTRL_ conf_ctrl, int timeout)
        {
            // Reads attribute 3 of the same object and decodes it with GetConfCtrl. conf_ctrl is
            // replaced only when the CIP status is 0. Connection reuse, timeouts and result codes
            // follow the status getter.
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;


            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket in Getting Config Control.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }

            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + ". ListServices EipTimeout in Getting Config Control", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    // exec can be EipTimeoutErr here only because this ListServices attempt timed
                    // out, since it starts as EipIdle on every call.
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    }

                    response.ReadListServices(buffer2);
                }

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }

                }

                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {
               
                    request = new PacketEIP(111, 14, senderContext, sessionHandle);
                    // Attribute 3 holds the configuration method in its low four bits and the DNS
                    // flag in bit 4, as GetConfCtrl reads it. SetTcpIpAttr with a conf_ctrl
                    // argument writes the same attribute.
                    request.SendRRDataRequestAttr = SetCipPath(request.SendRRDataRequestAttr , 245 ,1 ,3);
                    buffer1 = request.GetBuffer(111, 14);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_GET_ATTRIBUTE_RSP_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadGetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_GET_ATTRIBUTE_RSP_ attr = response.GetAttributeRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            // GetConfCtrl returns a fresh struct, so every field of conf_ctrl is
                            // overwritten from the reply.
                            conf_ctrl = GetConfCtrl(attr.UIAttribute);
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Getting Config Control", LogLevel.Error);

                }
            }
            return exec;
        }

        /// <summary>
        /// Reads attribute 5, the interface configuration of addresses and domain name, and
        /// converts it to text with GetIFConf. The reply varies in length, so this method receives
        /// with RecvT instead of Recv. if_conf changes only when the CIP status is 0.
        /// </summary>
        public int GetTcpIpAttr(Ip ipaddress, ref EIP_IF_CONF_ if_conf, int timeout) 
        {
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;

            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket in Getting EIP Interface Config.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }
            
            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout in Getting Interface Config", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    }

                    response.ReadListServices(buffer2);
                }

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    // Same registration step as the other methods. The handle taken here is reused
                    // by later set calls on this connection.
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }

                }
                
                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {
                    request = new PacketEIP(111, 14, senderContext, sessionHandle);
                    // Attribute 5 is also the one written by SetTcpIpAttr with an if_conf
                    // argument.
                    request.SendRRDataRequestAttr = SetCipPath(request.SendRRDataRequestAttr, 245, 1, 5);
                    buffer1 = request.GetBuffer(111, 14);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    response = new PacketEIP();

                    // Expected size of the full interface-configuration reply structure.
                    int buffer_size = Marshal.SizeOf(typeof(PacketEIP.CSD_IF_CONFIG_RSP_));
                    // The structure size less 256 is passed to RecvT as a second length. For
                    // example, a 300-byte structure gives 44.
                    int buffer_diff = buffer_size - 256;

                    // A null result from RecvT counts as no response and leads to EipDataErr.
                    buffer2 = objTcpObj.RecvT(buffer_size, buffer_diff, timeoutS);
                    if (buffer2 != null)
                    {
                        // ReadIFConfig fills IFConfigRspAttr, whose byte arrays GetIFConf turns
                        // into dotted addresses and a domain string.
                        response.ReadIFConfig(buffer2);
                        PacketEIP.CSD_IF_CONFIG_RSP_ attr = response.IFConfigRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            /* IF Configuration Information */
                            if_conf = GetIFConf(attr);
                            exec = EipOk;
                            break;
                        } 
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Getting Interface Config", LogLevel.Error);
                }
            }
            return exec;
        }


        /// <summary>
        /// Reads attribute 6, the host name, and decodes the returned bytes as ASCII into hostname.
        /// hostname changes only when the reply has CIP status 0 and a non-null name array.
        /// </summary>
        public int GetTcpIpAttr(Ip ipaddress, ref string hostname, int timeout) 
        {
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;


            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket in Getting HostName.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }
     
            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout in Getting HostName", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    }
                    // ListServices content is parsed into response but not used further. Only the
                    // arrival of a reply moves the handshake on.
                    response.ReadListServices(buffer2);
                }

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }

                }
                
     
                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {                   
                    request = new PacketEIP(111, 14, senderContext, sessionHandle);
                    // Attribute 6 is also the target of SetTcpIpAttr with a string argument.
                    request.SendRRDataRequestAttr = SetCipPath(request.SendRRDataRequestAttr, 245, 1, 6);
                    buffer1 = request.GetBuffer(111, 14);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    response = new PacketEIP();
                    current = DateTime.Now;
                    last = current.AddMilliseconds(timeout);
                    // Sized like the interface-configuration read: the full CSD_HOST_NAME_ size
                    // and that size less 256 are passed to RecvT.
                    int buffer_size = Marshal.SizeOf(typeof(PacketEIP.CSD_HOST_NAME_));
                    int buffer_diff = buffer_size - 256;
                    buffer2 = objTcpObj.RecvT(buffer_size, buffer_diff, timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadHostName(buffer2);
                        PacketEIP.CSD_HOST_NAME_ attr = response.HostNameAttr;
                        // A null name array counts as failure even when the CIP status is 0.
                        if (attr.UsCipStatus == 0 && attr.UCaryHostname != null)
                        {
                            // Every byte of the array is decoded, so any zero bytes in it stay in
                            // the string as '\0' characters.
                            hostname = Encoding.ASCII.GetString(attr.UCaryHostname);
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Getting HostName", LogLevel.Error);

                }               
            }
            return exec;
        }


        /// <summary>
        /// Writes attribute 3 from conf_ctrl with a set request, service 16, after the shared
        /// connection and handshake steps. EipOk means the device answered with CIP status 0; the
        /// stored value is not read back.
        /// </summary>
        public int SetTcpIpAttr(Ip ipaddress, EIP_CONF_CTRL_ conf_ctrl, int timeout) 
        {
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;

            
            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket in Setting Configuration Control .";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }
      
            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        // The first reply on a new connection sets flagLS. Later calls on the same
                        // connection skip ListServices entirely.
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout in Setting Configuration Control", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    }
                    response.ReadListServices(buffer2);
                }                

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        // The fresh handle from this reply goes into the set request built a few
                        // lines below.
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }

                }
                
                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {
                    // Both PacketEIP and GetBuffer receive 16, the service code that
                    // SetConfCtrlCmd writes into UcCipService.
                    request = new PacketEIP(111, 16, senderContext, sessionHandle);
                    // Fills the set request with 16 header bytes ahead of a 12-byte item that
                    // carries the packed method and DNS bit.
                    request.SetAttributeReqAttr = SetConfCtrlCmd(request.SetAttributeReqAttr, conf_ctrl, 245, 1, 3);
                    buffer1 = request.GetBuffer(111, 16);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    response = new PacketEIP();
                    // The reply is read at the fixed size of a set-attribute response.
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_SET_ATTRIBUTE_RSP_)), timeoutS);
                    if (buffer2 != null)
                    {
                        // The set reply is parsed only to read its CIP status.
                        response.ReadSetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_SET_ATTRIBUTE_RSP_ attr = response.SetAttributeRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Setting Configuration Control", LogLevel.Error);
                
                } 
            }                        
            return exec;
        }

        public int SetTcpIpAttr(Ip ipaddress, EIP_IF_CONF_ if_conf, int timeout) 
        {
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            // A null IP or mask is rejected with EipDataErr before any connection is touched.
            if (if_conf.StrIpAddress == null || if_conf.StrNetworkMask == null)
            {
                Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .Setting Parameter(IP or Network Mask) is Null!", LogLevel.Error);
                return EipDataErr;
            }
            if (if_conf.StrGatewayAddress == null)
            {
                // Null optional fields are filled in so each of the five addresses has text for
                // SetInterfaceConfigCmd to parse.
                if_conf.StrGatewayAddress = "0.0.0.0";
            }
            if (if_conf.StrNameServer == null)
            {
                if_conf.StrNameServer = "0.0.0.0";
            }
            if (if_conf.StrNameServer2 == null)
            {
                if_conf.StrNameServer2 = "0.0.0.0";
            }
            if (if_conf.StrDomainName == null)
            {
                // An empty domain is sent as a zero name length with no name bytes.
                if_conf.StrDomainName = string.Empty;
            }

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;


            // Validation and defaults run before this check, so rejected input does not reopen or
            // alter an existing session.
            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket in Setting Interface Configuration.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }
            Thread.Sleep(5);

            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        // Sets flagLS on the first ListServices reply, after which the
                        // registration step runs within this same loop pass.
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout in Setting Interface Configuration", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    }
                    response.ReadListServices(buffer2);
                }

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }

                }
                
                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {
                    request = new PacketEIP(111, 16, senderContext, sessionHandle);
                    // Converts the five dotted addresses and appends the domain name, whose length
                    // sets both length fields. For example, a 9-character domain gives an item
                    // length of 39 and an encapsulation length of 55.
                    request.SetAttributeReqAttr = SetInterfaceConfigCmd(request.SetAttributeReqAttr, if_conf, 245, 1, 5);
                    // GetBuffer receives a third argument of 1 here, while the host-name set
                    // passes 2. The value is passed through unchanged.
                    buffer1 = request.GetBuffer(111, 16, (byte)0x01);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_SET_ATTRIBUTE_RSP_)), timeoutS);
                    if (buffer2 != null)
                    {
                        // Success depends only on the CIP status of the set reply.
                        response.ReadSetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_SET_ATTRIBUTE_RSP_ attr = response.SetAttributeRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Setting Interface Configuration", LogLevel.Error);

                }
            }
            return exec;
        }

        /// <summary>
        /// Writes attribute 6 with hostname encoded as ASCII, after the shared connection and
        /// handshake steps. A null name is sent as an empty one. EipOk requires CIP status 0 in the
        /// reply.
        /// </summary>
        public int SetTcpIpAttr(Ip ipaddress, string hostname, int timeout) 
        {
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;
            
            // Null becomes empty so SetHostname can read its Length. An empty name sends length 0
            // and no name bytes.
            if (hostname == null)
            {
                hostname = string.Empty;
            }

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;
            

            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket in Setting HostName.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }
            
            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout in Setting HostName", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;
                        }
                        break;
                    }
                    response.ReadListServices(buffer2);
                }

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }

                }
                
                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {
                    request = new PacketEIP(111, 16, senderContext, sessionHandle);
                    // The host name length feeds both length fields. For example, a 5-character
                    // name gives an item length of 15 and an encapsulation length of 31.
                    request.SetAttributeReqAttr = SetHostname(request.SetAttributeReqAttr, hostname, 245, 1, 6);
                    // The third GetBuffer argument is 2 here, against 1 in the
                    // interface-configuration set.
                    buffer1 = request.GetBuffer(111, 16, (byte)0x02);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_SET_ATTRIBUTE_RSP_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadSetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_SET_ATTRIBUTE_RSP_ attr = response.SetAttributeRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response in Setting HostName", LogLevel.Error);

                }
            }
            return exec;
        }

        /// <summary>
        /// Sends a reset request, service 5, to class 1 instance 1 after the shared connection and
        /// handshake steps. EipOk requires a reply with CIP status 0. Both session flags stay set
        /// afterwards, so a later call reuses this connection while it still reports CONNECT.
        /// </summary>
        public int Reset(Ip ipaddress, int timeout)
        {
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;
            
            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;


            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT || objTcpObj.RemoteEndPoint != null && !objTcpObj.RemoteEndPoint.Address.Equals(ipaddress.IPAddress))
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(ipaddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    string message = "IP=" + ipaddress.ToString() + " .Failed to create TCP Socket for Reset.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }
     
            Thread.Sleep(5);
            while (retry > 0)
            {
                DateTime current = DateTime.Now;
                DateTime last = current.AddMilliseconds(timeout);

                if (flagLS == false)
                {
                    /* Obtain Buffer for Send */
                    request = new PacketEIP(4, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(4, 0);
                    response = new PacketEIP();

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    /* Receive end or Time out under judgment */
                    while (true)
                    {
                        /* Obtain Response */
                        buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                        // Same ListServices gate as the other methods. A reset on a reused
                        // connection skips straight past it.
                        if (buffer2 != null)
                        {
                            flagLS = true;  /*Session Established Successfully for ListServices*/
                            break;          /*Response data Read Completion */
                        }
                        /*Error*/
                        if (DateTime.Now > last)
                        {   /*Time out */
                            exec = EipTimeoutErr;
                            Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .ListServices EipTimeout for Reset", LogLevel.Error);
                            break;
                        }
                        Thread.Sleep(1);//Wait 1ms between RCV checks
                    }
                    if (exec == EipTimeoutErr)
                    {
                        if (retry > 0)
                        {   /* Retry times over ? */
                            retry--;

                        }
                        break;
                    }
                    response.ReadListServices(buffer2);
                }                

                senderContext++;
                if ((flagLS == true) && (flagRS == false))
                {
                    request = new PacketEIP(101, 0, senderContext, sessionHandle);
                    buffer1 = request.GetBuffer(101, 0);
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                    // A missing RegisterSession reply returns EipDataErr without sending the
                    // reset.
                    if (buffer2 != null)
                    {
                        response.ReadRegisterSession(buffer2);
                        PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                        sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/

                        flagRS = true;  /*Session Established Successfully for RegisterSession*/

                    }
                    else
                    {
                        if (retry > 0)
                        {
                            retry--;       /* Decrement Retry times */
                        }
                        exec = EipDataErr;
                        break;
                    }
                }
                
                senderContext++;
                if ((flagLS == true) && (flagRS == true))
                {
                    // The 5 passed to GetBuffer matches the service code that SetResetCmd writes.
                    request = new PacketEIP(111, 16, senderContext, sessionHandle);
                    // Only class 1 and instance 1 are given. The path has two segments and is
                    // followed by a reset-type byte of 0.
                    request.SetAttributeReqAttr = SetResetCmd(request.SetAttributeReqAttr, 1, 1);
                    buffer1 = request.GetBuffer(111, 5);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    response = new PacketEIP();
                    // The reply is read at the set-attribute response size and checked for CIP
                    // status 0, as in the set methods.
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_SET_ATTRIBUTE_RSP_)), timeoutS);
                    if (buffer2 != null)
                    {
                        response.ReadSetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_SET_ATTRIBUTE_RSP_ attr = response.SetAttributeRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                    Tool_Logger.WriteLog("IP=" + ipaddress.ToString() + " .SendRRData No Response for Reset", LogLevel.Error);

                }
            }
            return exec;
        }


        /// <summary>
        /// Close Socket
        /// </summary>
        public void Close()
        { 
            // Shuts down and disposes the TCP socket if one exists, ignoring errors from either
            // step. objTcpObj keeps its reference and the flags are not cleared here, so the next
            // call's State check decides whether to reconnect.
            if (objTcpObj != null)
            {
                try
                {
                    objTcpObj.ObjSocket.Shutdown(SocketShutdown.Both);
                    objTcpObj.ObjSocket.Dispose();
                }
                catch
                {
                }
                // Close runs after Dispose; calling it on an already disposed Socket has no
                // further effect.
                objTcpObj.ObjSocket.Close();
            }
        }

        /// <summary>
        /// Create Session of "ListServices" and "RegisterSession"
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns>1: success; -1: data error; -2: timeout error</returns>
        private int TcpConnect(int timeout)
        {
            // Opens a connection to deviceIPAddress if needed and runs ListServices, then
            // RegisterSession, once each with no retry. It returns EipTimeoutErr when ListServices
            // gets no reply before the deadline, EipDataErr on a socket or registration failure,
            // and EipOk otherwise.
            byte[] buffer1;
            byte[] buffer2;

            int exec = EipIdle;
            PacketEIP request = null;
            PacketEIP response = null;
            string message;
            // Unlike the public methods, this does not compare the existing connection with
            // deviceIPAddress; any connected socket is kept.
            if (objTcpObj == null || objTcpObj.State != SOCKET_OBJ_STATE.CONNECT)
            {
                try
                {
                    Close();
                    objTcpObj = new TcpObj(deviceIPAddress, EipPort);
                    flagLS = false;
                    flagRS = false;
                }
                catch (SocketException exception)
                {
                    message = "IP = " + deviceIPAddress.ToString() + " .Failed to create TCP Socket.";
                    Tool_Logger.WriteLog(message, LogLevel.Error);
                    return EipDataErr;
                }
            }

            Thread.Sleep(5);
            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            // Same rounding as the public methods: the 2500 ms minimum gives a 3 s receive wait.
            int timeoutS = timeout / 1000 + 1;
            DateTime current = DateTime.Now;
            DateTime last = current.AddMilliseconds(timeout);

            if (flagLS == false)
            {
                /* Obtain Buffer for Send */
                request = new PacketEIP(4, 0, senderContext, sessionHandle);
                buffer1 = request.GetBuffer(4, 0);
                response = new PacketEIP();
                objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                /* Receive end or Time out under judgment */
                while (true)
                {
                    /* Obtain Response */
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_LIST_SERVICES_)), timeoutS);
                    if (buffer2 != null)
                    {
                        flagLS = true;  /*Session Established Successfully for ListServices*/
                        break;          /*Response data Read Completion */
                    }
                    /*Error*/
                    if (DateTime.Now > last)
                    {   /*Time out */
                        Tool_Logger.WriteLog("IP=" + deviceIPAddress.ToString() + " .ListServices EipTimeout in Getting EIP Status", LogLevel.Error);
                        return EipTimeoutErr;
                    }
                    Thread.Sleep(1);//Wait 1ms between RCV checks
                }
                /* Analyze Response */
                response.ReadListServices(buffer2);
            }
            // Incremented even when registration is already done, so a repeated connect still
            // moves the context forward.
            senderContext++;
            if ((flagLS == true) && (flagRS == false))
            {
                /* Obtain Buffer for Send */
                request = new PacketEIP(101, 0, senderContext, sessionHandle);
                buffer1 = request.GetBuffer(101, 0);
                objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);

                response = new PacketEIP();

                /* Obtain Response */
                buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_REGISTER_SESSION_)), timeoutS);
                if (buffer2 != null)
                {   /* Analyze Response */
                    response.ReadRegisterSession(buffer2);
                    PacketEIP.CSD_REGISTER_SESSION_ regesres = response.RegisterSessionRes;
                    sessionHandle = regesres.StEncapHeader.UISessionHandle; /*Saved Session Handle for SendRRData*/
                    flagRS = true;  /*Session Established Successfully for RegisterSession*/
                }
                else
                {
                    return EipDataErr;
                }
            }
            // Also reached when both flags were already set, so a connect on a live session
            // returns EipOk without sending anything.
            return EipOk;
        }
        #endregion
       

        #region  Structure of EIP Parameters

        /// <summary>
        /// Byte-packed sequential layout filled by GetEipStatus. Bits 0 to 3 of the status
        /// attribute go to the configuration status, and single bits go to the flags.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct EIP_STATUS_
        {
            /// <summary>
            /// 0：Not Configured 
            /// 1：Configured from Nvram
            /// 2：Setting with DHCP
            /// 3：Setting with BOOTP
            /// 4：Getting IP Address is failed
            /// </summary>
            public uint UiIFConfigStatus;

            /// <summary>
            /// Supporting Multicast ip address
            /// </summary>
            public bool BMcastPending;

            /// <summary>
            /// 0：Nvram data processing already ready 
            /// 1：Changing Nvram data and wainting for reset 
            /// </summary>
            public bool BifConfigPending;

            /// <summary>
            /// 0：ACD normal operation
            /// 1：ACD is invaild
            /// </summary>
            public bool BacdStatus;

            /// <summary>
            /// 0：Normal operation
            /// 1：Address Confliction
            /// </summary>
            public  bool BacdFault;

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Status read for an instance built with the three-argument constructor. It relies on the
        /// session set up by TcpConnect and sends only the SendRRData request, with no reconnect or
        /// handshake. It returns EipDataErr at once when tcpConnectState is not EipOk, and writes
        /// status only on CIP status 0.
        /// </summary>
        private int GetTcpIpAttr(ref EIP_STATUS_ status, int timeout)
        {
            byte[] buffer1;
            byte[] buffer2;
            int retry = EipRetry;
            int exec = EipIdle;

            PacketEIP request = null;
            PacketEIP response = null;

            if (timeout <= EipTimeoutDef)
            {
                timeout = EipTimeoutDef;
            }

            int timeoutS = timeout / 1000 + 1;
            // tcpConnectState is set only in the constructor, so this check reflects the handshake
            // done there.
            if (tcpConnectState == EipOk)
            {
                while (retry > 0)
                {
                    DateTime current = DateTime.Now;
                    DateTime last = current.AddMilliseconds(timeout);

                    // Incremented before each request, as in the public methods.
                    senderContext++;
                    request = new PacketEIP(111, 14, senderContext, sessionHandle);
                    request.SendRRDataRequestAttr = SetCipPath(request.SendRRDataRequestAttr, 245, 1, 1);
                    buffer1 = request.GetBuffer(111, 14);

                    /* Send Command */
                    objTcpObj.LineSend(buffer1, OPERATE_CRLF.NO);
                    
                    response = new PacketEIP();
                    buffer2 = objTcpObj.Recv(Marshal.SizeOf(typeof(PacketEIP.CSD_GET_ATTRIBUTE_RSP_)), timeoutS);
                    if (buffer2 != null)
                    {
                        // Parsed exactly as in the public status getter, so both paths produce the
                        // same status layout.
                        response.ReadGetAttrSingleRsp(buffer2);
                        PacketEIP.CSD_GET_ATTRIBUTE_RSP_ attr = response.GetAttributeRspAttr;
                        if (attr.UsCipStatus == 0)
                        {
                            status = GetEipStatus(attr.UIAttribute);
                            exec = EipOk;
                            break;
                        }
                    }
                    if (retry > 0)
                    {
                        retry--;       /* Decrement Retry times */
                    }
                    exec = EipDataErr;
                }
            }
            else
            {
                exec = EipDataErr;
            }
            return exec;
        }

        /// <summary>
        /// Takes the low four bits as UiIFConfigStatus, bit 4 as BMcastPending, bit 5 as
        /// BifConfigPending and bit 6 as BacdStatus. For example, attr 0x32 gives status 2 with
        /// BMcastPending and BifConfigPending true and BacdStatus false.
        /// </summary>
        private EIP_STATUS_ GetEipStatus(uint attr) 
        {
            EIP_STATUS_ status;

            status = new EIP_STATUS_();
            status.UiIFConfigStatus = attr & 0x0000000F;

            if (((attr >> 4) & 0x00000001) == 1)
            {
                status.BMcastPending = true;
            }
            else
            {
                status.BMcastPending = false;
            }

            if (((attr >> 5) & 0x00000001) == 1)
            {
                status.BifConfigPending = true;
            }
            else
            {
                status.BifConfigPending = false;
            }

            if (((attr >> 6) & 0x00000001) == 1)
            {
                status.BacdStatus = true;
            }
            else
            {
                status.BacdStatus = false;
            }

            return status;
        }

        /// <summary>
        /// Maps bits 0, 1, 2, 4, 5, 6 and 7 to flags, each tested with its own mask; bit 3 is not
        /// read. For example, 0x95 sets BbootpClient, BdhcpClient, BconfigSettable and BacdCapable
        /// and clears the rest.
        /// </summary>
        private EIP_CONF_CAP_ GetConfCapa(uint attr)
        {

            EIP_CONF_CAP_ capa;

            capa = new EIP_CONF_CAP_();
            if ((attr & 0x00000001) != 0)
            {
                capa.BbootpClient = true;
            }
            else
            {
                capa.BbootpClient = false;
            }

            if ((attr & 0x00000002) != 0)
            {
                capa.BDnsClient = true;
            }
            else
            {
                capa.BDnsClient = false;
            }

            if ((attr & 0x00000004) != 0)
            {
                capa.BdhcpClient = true;
            }
            else
            {
                capa.BdhcpClient = false;
            }

            if ((attr & 0x00000010) != 0)
            {
                capa.BconfigSettable = true;
            }
            else
            {
                capa.BconfigSettable = false;
            }

            if ((attr & 0x00000020) != 0)
            {
                capa.BhwConfigurable = true;
            }
            else
            {
                capa.BhwConfigurable = false;
            }

            if ((attr & 0x00000040) != 0)
            {
                capa.BchangeRequireReset = true;
            }
            else
            {
                capa.BchangeRequireReset = false;
            }

            if ((attr & 0x00000080) != 0)
            {
                capa.BacdCapable = true;
            }
            else
            {
                capa.BacdCapable = false;
            }

            return capa;         
        }

        /// <summary>
        /// Takes the low four bits as UiConfigMethod and bit 4 as BdnsEnable. For example, 0x12
        /// gives method 2 with DNS enabled. SetConfCtrlCmd packs the same layout back.
        /// </summary>
        private EIP_CONF_CTRL_ GetConfCtrl(uint attr) 
        {
            EIP_CONF_CTRL_ ctrl;

            ctrl = new EIP_CONF_CTRL_();
            ctrl.UiConfigMethod = attr & 0x0000000F;

            if (((attr >> 4) & 0x00000001) == 1)
            {
                ctrl.BdnsEnable = true;
            }
            else
            {
                ctrl.BdnsEnable = false;
            }

            return ctrl;
        }

        private EIP_IF_CONF_ GetIFConf(PacketEIP.CSD_IF_CONFIG_RSP_ rsp)
        {
            EIP_IF_CONF_ conf;

            conf = new EIP_IF_CONF_();

            //uint2string
            if (rsp.UCaryIp == null)
            {
                conf.StrIpAddress = "0.0.0.0";
            }
            else
            {
                conf.StrIpAddress = String.Format("{0}.{1}.{2}.{3}", rsp.UCaryIp[3], rsp.UCaryIp[2], rsp.UCaryIp[1], rsp.UCaryIp[0]);
            }

            if (rsp.UCarySubnet == null)
            {
                conf.StrNetworkMask = "0.0.0.0";
            }
            else
            {
                conf.StrNetworkMask = String.Format("{0}.{1}.{2}.{3}", rsp.UCarySubnet[3], rsp.UCarySubnet[2], rsp.UCarySubnet[1], rsp.UCarySubnet[0]);
            }

            if (rsp.UCaryGateway == null)
            {
                conf.StrGatewayAddress = "0.0.0.0";
            }
            else
            {
                conf.StrGatewayAddress = String.Format("{0}.{1}.{2}.{3}", rsp.UCaryGateway[3], rsp.UCaryGateway[2], rsp.UCaryGateway[1], rsp.UCaryGateway[0]);
            }

            if (rsp.UCaryServer == null)
            {
                conf.StrNameServer = "0.0.0.0";
            }
            else
            {
                conf.StrNameServer = String.Format("{0}.{1}.{2}.{3}", rsp.UCaryServer[3], rsp.UCaryServer[2], rsp.UCaryServer[1], rsp.UCaryServer[0]);
            }

            if (rsp.UCaryServer2 == null)
            {
                conf.StrNameServer2 = "0.0.0.0";
            }
            else
            {
                conf.StrNameServer2 = String.Format("{0}.{1}.{2}.{3}", rsp.UCaryServer2[3], rsp.UCaryServer2[2], rsp.UCaryServer2[1], rsp.UCaryServer2[0]);
            }

            //uchar2string
            if (rsp.UCaryDomainName == null)
            {
                conf.StrDomainName = string.Empty;
            }
            else
            {
                conf.StrDomainName = Encoding.ASCII.GetString(rsp.UCaryDomainName);
            }

            return conf;
        }

        /// <summary>
        /// Fills a set request for class cid, instance iid, attribute aid with the packed
        /// configuration-control value. The header is 4 bytes of interface handle, 2 of timeout, 2
        /// of item count, 4 for the empty first item and 4 for the second item's header, which
        /// makes 16. Adding the 12-byte item gives the 28 written as the encapsulation length.
        /// </summary>
        private PacketEIP.CSD_SET_ATTRIBUTE_REQ_ SetConfCtrlCmd(PacketEIP.CSD_SET_ATTRIBUTE_REQ_ req, EIP_CONF_CTRL_ conf_ctrl, byte cid, byte iid, byte aid)
        {
            PacketEIP.CSD_SET_ATTRIBUTE_REQ_ request = req;
            request.StEncapHeader.USEncapLength = (ushort)28;
            request.UIInterfaceHandle = 0;
            // Request timeout field, set to the same 30 by every request builder in this class.
            request.USEipTimeout = (ushort)30;
            request.USItemCount = (ushort)2;
            request.USItem1TypeId = (ushort)0;
            request.UsItem1Length = (ushort)0;
            request.UsItem2TypeId = (ushort)178;
            request.UsItem2Length = EipListIdentityRes;
            request.UcCipService = (byte)16;
            // Path size counts 16-bit words. Three segments of two bytes each, a segment byte
            // followed by an id, make 3 words.
            request.UCRequestPathSize = (byte)3;
            request.UCClassPath = (byte)32;
            request.UCClassId = cid;
            request.UCInstancePath = (byte)36;
            request.UCInstanceId = iid;
            request.UCAttributePath = (byte)48;
            request.UCAttributeId = aid;

            // Adding 16 sets bit 4 as long as UiConfigMethod stays below 16. For example, method 2
            // with DNS gives 18 (0x12), the layout GetConfCtrl reads.
            if (conf_ctrl.BdnsEnable)
            {
                request.UIAttribute = conf_ctrl.UiConfigMethod + 16;
            }
            else
            {
                request.UIAttribute = conf_ctrl.UiConfigMethod;
            }
            return request;

        }

        /// <summary>
        /// Builds the interface-configuration set request: five addresses parsed through Ip and
        /// reversed by InverseData, followed by the domain name and its length. The item length 30
        /// + len is 8 bytes of service and path, 20 bytes of addresses and 2 bytes of name length;
        /// adding 16 gives the encapsulation length 46 + len.
        /// </summary>
        private PacketEIP.CSD_SET_ATTRIBUTE_REQ_ SetInterfaceConfigCmd(PacketEIP.CSD_SET_ATTRIBUTE_REQ_ req, EIP_IF_CONF_ if_conf, byte cid, byte iid, byte aid)
        {
            PacketEIP.CSD_SET_ATTRIBUTE_REQ_ request = req;

            // ip2uint 

            Ip ip;
            ip = new Ip(if_conf.StrIpAddress);            

            // InverseData reverses Ip.Data. This matches GetIFConf, which reads address arrays
            // from the last byte to the first.
            request.UCaryIp = InverseData(ip.Data);
    
            ip = new Ip(if_conf.StrNetworkMask);
            
            request.UCarySubnet = InverseData(ip.Data);
            
            ip = new Ip(if_conf.StrGatewayAddress);

            request.UCaryGateway = InverseData(ip.Data);
           
            ip = new Ip(if_conf.StrNameServer);

            request.UCaryServer = InverseData(ip.Data);
                       
            ip = new Ip(if_conf.StrNameServer2);
            request.UCaryServer2 = InverseData(ip.Data);
            
            // len counts characters, and ASCII encoding produces one byte per character, so
            // USNameLength equals the number of name bytes sent.
            int len = if_conf.StrDomainName.Length;
            request.StEncapHeader.USEncapLength = (ushort)(46 + len);
            request.UIInterfaceHandle = 0;
            request.USEipTimeout = (ushort)30;
            request.USItemCount = (ushort)2;
            request.USItem1TypeId = (ushort)0;
            request.UsItem1Length = (ushort)0;
            request.UsItem2TypeId = (ushort)178;
            request.UsItem2Length = (ushort)(30 + len);
            request.UcCipService = (byte)16;
            request.UCRequestPathSize = (byte)3;
            request.UCClassPath = (byte)32;
            request.UCClassId = cid;
            request.UCInstancePath = (byte)36;
            request.UCInstanceId = iid;
            request.UCAttributePath = (byte)48;
            request.UCAttributeId = aid;
            request.USNameLength = (ushort)len;
            // An empty domain leaves UCaryName unset and sends length 0.
            if (len > 0)
            {
                request.UCaryName = Encoding.ASCII.GetBytes(if_conf.StrDomainName);
            }
     
            return request;
        }

        /// <summary>
        /// inverse byte array sequence
        /// </summary>
        /// <param name="src">int/uint array</param>
        /// <returns></returns>
        private byte[] InverseData(byte[] src)
        {
            // Copies src in reverse order into a new array. For example, {192, 168, 1, 100}
            // becomes {100, 1, 168, 192}. src itself is left unchanged, and an empty array gives
            // an empty array.
            int len = src.Length;
            byte[] arr = new byte[len];
            for (int i = 0; i < len; ++i)
            {
                arr[i] = src[len - 1 - i];  //byte[3] ~ byte[0]
            }
            return arr;
        }



        /// <summary>
        /// Same layout as SetInterfaceConfigCmd without the addresses. The item length 10 + len
        /// covers 8 bytes of service and path plus the 2-byte name length, and the encapsulation
        /// length adds the 16 header bytes.
        /// </summary>
        private PacketEIP.CSD_SET_ATTRIBUTE_REQ_ SetHostname(PacketEIP.CSD_SET_ATTRIBUTE_REQ_ req, string hostname, byte cid, byte iid, byte aid)
        {
            PacketEIP.CSD_SET_ATTRIBUTE_REQ_ request = req;
            int len = hostname.Length;
            request.StEncapHeader.USEncapLength = (ushort)(26 + len);
            request.UIInterfaceHandle = 0;
            request.USEipTimeout = (ushort)30;
            request.USItemCount = (ushort)2;
            request.USItem1TypeId = (ushort)0;
            request.UsItem1Length = (ushort)0;
            request.UsItem2TypeId = (ushort)178;
            request.UsItem2Length = (ushort)(10 + len);
            request.UcCipService = (byte)16;
            request.UCRequestPathSize = (byte)3;
            request.UCClassPath = (byte)32;
            request.UCClassId = cid;
            request.UCInstancePath = (byte)36;
            request.UCInstanceId = iid;
            request.UCAttributePath = (byte)48;
            request.UCAttributeId = aid;
            // Command With Name
            request.USNameLength = (ushort)len;
            // Name bytes are attached only for a non-empty host name.
            if (len > 0)
            {
                request.UCaryName = Encoding.ASCII.GetBytes(hostname);
            }

            return request;
        }

        /// <summary>
        /// Builds the get request, service 14, for class cid, instance iid, attribute aid. The
        /// 8-byte item holds the service byte, a path size of 3 and three 2-byte segments, and 16 +
        /// 8 gives the encapsulation length 24. Every attribute read in this class uses it with
        /// class 245 and instance 1.
        /// </summary>
        private PacketEIP.CSD_SEND_RR_DATA_REQ_ SetCipPath(
            PacketEIP.CSD_SEND_RR_DATA_REQ_ request,
            byte cid, byte iid, byte aid)
        {
            PacketEIP.CSD_SEND_RR_DATA_REQ_ req = request;
            req.StEncapHeader.USEncapLength = (ushort)24;
            req.UIInterfaceHandle = 0;
            req.USEipTimeout = (ushort)30;
            req.USItemCount = (ushort)2;
            req.USItem1TypeId = (ushort)0;
            req.UsItem1Length = (ushort)0;
            req.UsItem2TypeId = (ushort)178;
            req.UsItem2Length = (ushort)8;
            req.UcCipService = (byte)14;
            req.UCRequestPathSize = (byte)3;
            // 32, 36 and 48 are the segment bytes placed before the class, instance and attribute
            // ids respectively.
            req.UCClassPath = (byte)32;
            req.UCClassId = cid;
            req.UCInstancePath = (byte)36;
            req.UCInstanceId = iid;
            req.UCAttributePath = (byte)48;
            req.UCAttributeId = aid;
            return req;
        }

        /// <summary>
        /// Builds the reset request: service 5, a two-word path for class and instance, and one
        /// reset-type byte of 0. The item is 1 + 1 + 4 + 1 = 7 bytes, and the encapsulation length
        /// is 16 + 7 = 23.
        /// </summary>
        private PacketEIP.CSD_SET_ATTRIBUTE_REQ_ SetResetCmd(PacketEIP.CSD_SET_ATTRIBUTE_REQ_ req, byte cid, byte iid) 
        {
            PacketEIP.CSD_SET_ATTRIBUTE_REQ_ request;

            request = req;
            request.StEncapHeader.USEncapLength = (ushort)23;
            request.UIInterfaceHandle = 0;
            request.USEipTimeout = (ushort)30;
            request.USItemCount = (ushort)2;
            request.USItem1TypeId = (ushort)0;
            request.UsItem1Length = (ushort)0;
            request.UsItem2TypeId = (ushort)178;
            request.UsItem2Length = (ushort)7;
            request.UcCipService = (byte)5;
            request.UCRequestPathSize = (byte)2;
            request.UCClassPath = (byte)32;
            request.UCClassId = cid;
            request.UCInstancePath = (byte)36;
            request.UCInstanceId = iid;
            request.UcResetType = (byte)0;
            return request;
        }

        /// <summary>
        /// Parses a dotted address string with IPAddress.Parse, which throws FormatException on
        /// malformed text, then resolves its MAC through GetMacAddress.
        /// </summary>
        private byte[] GetMacAddr(string val)
        {
            return GetMacAddress(IPAddress.Parse(val));
        }

        /// <summary>
        /// Get MAC Address by ARP
        /// </summary>
        /// <param name="mac_addr"></param>
        /// <param name="len_phyaddr"></param>
        /// <returns></returns>
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        static extern int SendARP(int dest_ip, int src_ip, byte[] mac_addr, ref int len_phyaddr);

        /// <summary>
        ///  convert IP Address to MAC Address
        /// </summary>
        /// <param name="addr"></param>
        /// <returns></returns>
        byte[] GetMacAddress(IPAddress addr)
        {
            // Asks the operating system's ARP service, through SendARP from iphlpapi.dll, for the
            // hardware address of addr. The array starts zero-filled and is returned as SendARP
            // left it, while rC holds the call's result code.
            byte[] macAddress = new byte[MacLength];
            int len = macAddress.Length;
            int rC = SendARP(BitConverter.ToInt32(addr.GetAddressBytes(), 0), 0, macAddress, ref len);
            return macAddress;
        }
        #endregion
    }
}
