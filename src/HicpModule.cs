using System;
using System.Threading;
using System.Net.Sockets;

namespace CalsaRix
{
    public class HicpModule
    {
        private const int HicpPort = 3250;
        private const int HicpRetry = 2;

        private const int HicpIdle = 0;
        private const int HicpOk = 1;
        private const int HicpErrData = -1;
        private const int HicpTimeout = -2;
        private const int HicpAddrInUse = -3;

        /// <summary>
        /// Windows Sockets error code for "address already in use", compared against
        /// SocketException.ErrorCode when binding fails.
        /// </summary>
        private const int ErrAddrInUse = 10048;

        //Defines the maximum timeout wait period for the packet response. 
        //It covers the time for the PC to send the packet, for the device to process it
        //and for the response to be received.
        private const int EipTimeoutDef = 2500;                // 2500ms

        private const int HicpPortAny = 0;

        static byte hicp_protocol_ver = 0;

        UdpObj objHicp = null;

        Ip hicpIpAddress = null;

        public HicpModule(Ip ipaddress)
        {
            this.hicpIpAddress = ipaddress;
        }
        private HicpModule()
        {
            ;
        }


        /*-------------------------------------------------------------------
          Performs HICP MODULE SCAN DATA command, which scans for all HICP
          -modules on the local network. Each response message is parsed to   
          -extract the important data. This data is placed in an array the   
          the calling program has created and the address of the array is 
          -sent in as the second parameter. The first parameter defines the 
          -maximum number of elements allowed in this array (that is, the 
          -maximum allowed number of responding module) and returns the number
          -of modules found. The final parameter defines a timeout in
          -milliseconds, 2,500 milliseconds at least, before the scan is concluded. 
          -
          -Returned values:                                                                                                   
          -HicpOk = module(s) found
          -HicpTimeout = module scan failed
          -HicpAddrInUse = UDP port HicpPort already used 
         -------------------------------------------------------------------*/
        public int ModuleScan(ref int max, ref HICP_MODULE_INFO_[] module, int timeout)
        {
            byte[] sendBuffer;

            byte[] request;

            int hicp_retry = HicpRetry;

            int bRet = HicpIdle;

            // max must lie in 1..module.Length, because the scan writes module[0] up to module[max
            // - 1].
            if (module.Length < max
                || max <= 0
                )
            {
                Tool_Logger.WriteLog("HICP:ModuleScan->Parameter [max] is not right", LogLevel.Error);
                return HicpErrData;
            }

            try
            {
                // The socket is bound to the caller's local address on port 3250 and sends to port
                // 3250. If another process holds that port, Bind throws the address-in-use code.
                this.objHicp = new UdpObj(new Ip("255.255.255.255"), HicpPortAny);

                this.objHicp.LocalEndPoint = new System.Net.IPEndPoint(this.hicpIpAddress.IPAddress, HicpPort);

                this.objHicp.ObjSocket.Bind(objHicp.LocalEndPoint);

                this.objHicp.RemoteEndPoint.Port = HicpPort;

                PacketHicp hicp = new PacketHicp((int)E_HICP_COMMAND.HICP_MODULE_SCAN);

                sendBuffer = hicp.GetBuffer();

                request = hicp.GetScanRequest();
            }
            catch (SocketException Se)
            {
                String strLog = "Failed to create UDP socket for HICP Module Scan. ErrCode = " + Se.ErrorCode.ToString();

                Tool_Logger.WriteLog(strLog, LogLevel.Error);

                // Releases whatever part of the socket was created before the failure.
                this.Close();

                if (Se.ErrorCode == HicpModule.ErrAddrInUse)
                {
                    return HicpModule.HicpAddrInUse;
                }

                return HicpModule.HicpErrData;
            }

            try
            {

                while (hicp_retry > 0)
                {
                    // Every try sends both buffers, the command buffer first and then the scan
                    // request.
                    objHicp.SendTo(sendBuffer);
                    objHicp.SendTo(request);

                    // Timeouts at or below 2500 ms are raised to 2500 ms. For example, 1000
                    // becomes 2500, while 4000 stays 4000.
                    if (!(timeout > EipTimeoutDef))
                    {
                        timeout = EipTimeoutDef;
                    }

                    DateTime dtTimeOut = DateTime.Now.AddMilliseconds(timeout);

                    //assign a value of 0 to num_found
                    int num_found = 0;

                    /* Loop while the module is looking for responses until the timeout expires.
                     * Each time a response arrives, process it and copy
                     * its contents into a unique element of the array 'module'.
                     * Begin data processing
                     -----------------------------*/
                    while (true)
                    {
                        if (DateTime.Now > dtTimeOut)
                        {

                            // A timeout after at least one valid response still returns HicpOk.
                            // The deadline is the normal end of a scan.
                            if (HicpModule.HicpOk != bRet)
                            {
                                bRet = HicpModule.HicpTimeout;
                            }
                            break;
                        }

                        if (objHicp.ReceiveFrom(1))
                        {
                            PacketHicp hicpR = new PacketHicp();
                            if (hicpR.ReadForScan(objHicp.UdpBuffer))
                            {
                                // num_found stays below max, and the check above keeps max within
                                // module.Length, so this index is in range.
                                module[num_found] = hicpR.HicpModuleInfo;

                                // Static and shared by all instances: each valid response
                                // overwrites it, so the last responder wins.
                                HicpModule.hicp_protocol_ver = hicpR.ProtocolV;

                                bRet = HicpModule.HicpOk;

                                //The index num_found is now pointing to one element after the place where the response
                                //has been stored so increment the value by 1
                                if (!((++num_found) < max))
                                {
                                    break;
                                }
                                else
                                {
                                    ;
                                }
                                
                            }
                            else
                            {
                                ;
                            }
                        }
                        else
                        {
                            ;
                        }

                        System.Threading.Thread.Sleep(1);

                    }//while


                    /* Assign the value inside num_found to max. The value inside num_found equals the number of
                    elements containing data that could be extracted from the response messages and also equals the
                    current number of found HICP-modules. */
                    max = num_found;

                    // A new round starts only when nothing was found, so num_found being reset
                    // loses no results. With HicpRetry = 2 there are at most two rounds, and two
                    // empty rounds return HicpTimeout with max = 0.
                    if (num_found == 0 && hicp_retry > 0)
                    {
                        hicp_retry--;
                    }
                    else
                    {
                        break;
                    }

                }//while
            }
            catch
            {
                String strLog = "Error Communication in HICP Module Scan!";

                Tool_Logger.WriteLog(strLog, LogLevel.Error);

                this.Close();

                return HicpModule.HicpErrData;
            }

            this.Close();

            return bRet;
        }

        /// <summary>
        /// Checks whether port 3250 can be bound on the local address, then always releases it in
        /// the finally block. Only the address-in-use code is reported; any other socket error is
        /// logged and the method still returns HicpOk.
        /// </summary>
        public int CheckHicpPortConflict()
        {
            try
            {
                this.objHicp = new UdpObj(new Ip("255.255.255.255"), HicpModule.HicpPortAny);

                this.objHicp.LocalEndPoint = new System.Net.IPEndPoint(this.hicpIpAddress.IPAddress, HicpModule.HicpPort);

                this.objHicp.ObjSocket.Bind(objHicp.LocalEndPoint);

                this.objHicp.RemoteEndPoint.Port = HicpModule.HicpPort;

            }
            catch (SocketException Se)
            {
                String strLog = "Failed to create UDP socket for HICP Module Scan. ErrCode = " + Se.ErrorCode.ToString();

                Tool_Logger.WriteLog(strLog, LogLevel.Error);

                if (Se.ErrorCode == HicpModule.ErrAddrInUse)
                {
                    return HicpModule.HicpAddrInUse;
                }
            }
            finally
            {
                this.Close();
            }

            return HicpOk;
        }

        /*-------------------------------------------------------------------
         Performs HICP CONFIG DATA command, which issues HICP configuration  
          -data to a HICP module. The conditions under which a HICP config
          -data message is to be sent depend on the selection information
          -passed in the HICP_CONFIG_ structure, conf.
          -The timeout refers to the maximum time HICP config waits from the
          -time a config data message is sent to receive a response
          -(2,500 milliseconds at least).
         -------------------------------------------------------------------*/
        public int Config(HICP_CONFIG_ conf, int timeout)
        {
            int hicp_retry = HicpModule.HicpRetry;

            int hicpReturn = HicpModule.HicpIdle;

            byte[] header = null;

            // Sequence number of the fragment being sent. ReadForConfig advances it through its
            // ref parameter, and the exchange ends when it reaches SEQUENCEEND.
            int fragment = 1;

            PacketHicp hicp = new PacketHicp((int)E_HICP_COMMAND.HICP_CONFIG_DATA);

            try
            {
                objHicp = new UdpObj(new Ip("255.255.255.255"), HicpModule.HicpPortAny);

                objHicp.LocalEndPoint = new System.Net.IPEndPoint(this.hicpIpAddress.IPAddress, HicpModule.HicpPort);

                objHicp.ObjSocket.Bind(objHicp.LocalEndPoint);

                objHicp.RemoteEndPoint.Port = HicpModule.HicpPort;
            }
            catch (SocketException Se)
            {
                String strLog = conf.StrIp + " .Failed to create UDP Socket in HICP Config";

                Tool_Logger.WriteLog(strLog, LogLevel.Error);

                this.Close();

                if (Se.ErrorCode == HicpModule.ErrAddrInUse)
                {
                    return HicpModule.HicpAddrInUse;
                }

                return HicpModule.HicpErrData;
            }

            // Filled by ReadForConfig from a response and passed into GetBuffer to build the next
            // fragment.
            byte[] data_nv = null;

            try
            {
                while (true)
                {
                    System.Net.IPAddress broadcast = new System.Net.IPAddress(new byte[] { 255, 255, 255, 255 });

                    // Every send goes to the broadcast address, even if the endpoint was changed
                    // during an earlier round.
                    if (!objHicp.RemoteEndPoint.Address.Equals(broadcast))
                    {
                        objHicp.RemoteEndPoint.Address = broadcast;
                    }

                    /* Build the request for the current fragment on the first try only;
                     * a retry sends the same request again */
                    if (hicp_retry == HicpModule.HicpRetry)
                    {
                        header = hicp.GetBuffer(conf, fragment, data_nv);
                    }

                    objHicp.SendTo(header);

                    if (!(timeout > HicpModule.EipTimeoutDef))
                    {
                        timeout = HicpModule.EipTimeoutDef;
                    }

                    DateTime dtTimeOut = DateTime.Now.AddMilliseconds(timeout);

                    UInt16 nStatus;

                    while (true)
                    {
                        if (objHicp.ReceiveFrom(1))
                        {
                            //Read the response contents into module object
                            PacketHicp hicpR = new PacketHicp();

                            nStatus = hicpR.ReadForConfig(conf, objHicp.UdpBuffer, ref fragment, ref data_nv);

                            if (nStatus == PacketHicp.HicpRspOk)
                            {
                                hicpReturn = HicpModule.HicpOk;

                                // Restoring the full count gives the next fragment a fresh set of
                                // tries. It also makes the next pass rebuild the request, because
                                // the header is only built while the count is full.
                                hicp_retry = HicpModule.HicpRetry;
                                break;

                            }
                            else if (nStatus == PacketHicp.HicpRspNG)
                            {
                                // A negative response uses up one try. The unchanged header is
                                // then sent again unless the tries are exhausted.
                                hicpReturn = HicpModule.HicpErrData;

                                hicp_retry--;
                                break;

                            }
                            else if (DateTime.Now > dtTimeOut)
                            {
                                hicpReturn = HicpModule.HicpTimeout;

                                hicp_retry--;

                                Tool_Logger.WriteLog("IP=" + conf.StrIp + " .HICP2 Config EipTimeout", LogLevel.Error);

                                break;
                            }
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(1);
                            if (DateTime.Now > dtTimeOut)
                            {
                                hicpReturn = HicpModule.HicpTimeout;

                                hicp_retry--;

                                Tool_Logger.WriteLog("IP=" + conf.StrIp + " .HICP2 Config EipTimeout", LogLevel.Error);

                                break;
                            }
                        }
                    }//while

                    /* Leave the loop if the maximum number of tries have
                     * been made or if the last fragment has been handled */
                    if (hicp_retry == 0 || fragment == PacketHicp.SEQUENCEEND)
                    {
                        break;
                    }
                }//while
            }
            catch
            {
                String strLog = "IP=" + conf.StrIp + "Error Communication in HICP2 Config!";

                Tool_Logger.WriteLog(strLog, LogLevel.Error);

                hicpReturn = HicpModule.HicpErrData;
            }
            this.Close();
            return hicpReturn;
        }

        /// <summary>
        /// Protocol version taken from the last valid scan response in the process. It is 0 until a
        /// scan has succeeded.
        /// </summary>
        public static int HicpProtocolVer
        {
            get
            {
                return HicpModule.hicp_protocol_ver;
            }
        }
        /// <summary>
        /// objHicp is not cleared, so a later call closes the same object again.
        /// </summary>
        public void Close()
        {
            if (this.objHicp != null)
            {
                this.objHicp.Close();
            }
        }

    }
}
