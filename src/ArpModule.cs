using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using SharpPcap;
using SharpPcap.LibPcap;
using PacketDotNet;

namespace CalsaRix
{
	/// <summary>
	/// Finds hosts by listening for ARP traffic on one pcap device and resolves single addresses on
	/// demand. Every public method does nothing when wpcap.dll was missing at construction.
	/// </summary>
	public class ArpModule
	{	
					
		private bool arpCaptureRunFlag;
		private bool winpcapExist;
		private Dictionary<IPAddress,ArpListValue> arplists;		
		private ICaptureDevice device;
		private ARP arper;
		private PacketArrivalEventHandler arrivalEventHandler;
		private CaptureStoppedEventHandler captureStoppedEventHandler;		

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{				
			if (PropertyChanged == null)
			{
				return;
			}
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}	
		
		public bool ArpCaptureRunFlag {
			get { return arpCaptureRunFlag; }			
		}
		
		public Dictionary<IPAddress,ArpListValue> Arplists {	
			get { return arplists; }
		}		
				
		public ArpModule()
		{			
			arpCaptureRunFlag = false;			
			// Only the system directory is checked; a wpcap.dll found elsewhere on the load path
			// is not counted.
			string winpcapPath = System.Environment.SystemDirectory + "\\wpcap.dll";
			if(!File.Exists(winpcapPath))	// Winpcap.dll 파일이 존재하지 않을시
			{
				winpcapExist = false;				
				Tool_Logger.WriteLog("ArpModule() : Wpcap.dll dose not exist.", LogLevel.Info);				
			}
			else 							// Winpcap.dll 파일이 존재할시
			{
				winpcapExist = true;
			}			
		}		
		
		// Arp 캡처를 위한 네트워크 디바이스 생성
		public bool CreateDevice(PhysicalAddress mac)
		{
			bool retVal = false;
			// The index is counted over LibPcapLiveDeviceList so the same position can be taken
			// from CaptureDeviceList below; both lists must enumerate devices in the same order.
			int i = 0;
			bool findDevice = false;		
			
			if(winpcapExist)
			{				
				try
				{
					// 네트워크 디바이스 리스트에 입력된 mac주소와 일치하는 디바이스 찾기					
			    	foreach(LibPcapLiveDevice dev in LibPcapLiveDeviceList.Instance)
			    	{			    		
						if(Object.Equals(dev.Interface.MacAddress,mac))										
						{							
							findDevice = true;
							break;												
						}			    			
						i++;
			    	}
					// 입력된 mac주소와 일치하는 디바이스를 찾지 못했을 경우		
					if(findDevice == false)
					{						
						Tool_Logger.WriteLog("CreateDevice : Can't capture or send arp. Check interface.", LogLevel.Info);
						retVal = false;	
					}
					else // 일치하는 디바이스를 찾았을 경우
					{						
						Tool_Logger.WriteLog("Arp create device success", LogLevel.Info);
	    				// If no match was found, the previous device, arper and list are kept
	    				// unchanged.
	    				device = CaptureDeviceList.Instance[i];			
	    				arper = new ARP(LibPcapLiveDeviceList.Instance[i]);
	    				// Each successful call starts a new empty list, dropping earlier results.
	    				arplists= new Dictionary<IPAddress,ArpListValue>();
	    				arrivalEventHandler = new PacketArrivalEventHandler(Device_OnPacketArrival);
						device.OnPacketArrival += arrivalEventHandler;
			           	captureStoppedEventHandler = new CaptureStoppedEventHandler(Device_OnCaptureStopped);
				       	device.OnCaptureStopped += captureStoppedEventHandler;
				       	retVal = true;
					}				
		    	}
		    	catch(Exception e)
		    	{
					string sExMessage = "An exception was thrown:CreateDevice" + e.ToString();					
					Tool_Logger.WriteLog(sExMessage,0);
					retVal = false;	
		    	}	
			}			
			return retVal;
	    }
		
		// Arp Scan을 할 수 있도록 SharpPcap에게 스캔을 요청	
		public void StartArpScan()
		{
			if(winpcapExist)
			{	
				try
				{
					if(device != null)
					{
						if(arplists != null)
						{
							// Clearing before opening means listeners see an empty list first,
							// then one notification per ARP packet.
							lock(arplists)
							{
								arplists.Clear();
							}
							OnPropertyChanged("Arplists");
						}
						
				        device.Open();
				        // The filter is set after Open because it applies to an open handle.
				        device.Filter = "arp"; 				        
						device.StartCapture();
						// The flag is set after StartCapture succeeds, so a failed start leaves
						// packets ignored and StopArpScan a no-op.
						arpCaptureRunFlag = true;   
						Tool_Logger.WriteLog("Start Arp scan.", LogLevel.Info);
					}
					else// 네트워크 디바이스 open에 실패했을 경우
					{							
						Tool_Logger.WriteLog("StartArpScan:Failed to Start Capture.Check Network Interface", LogLevel.Info);
					}
				}
				catch(Exception e)
				{
					string sExMessage = "An exception was thrown:StartCapture" + e.ToString();					
					Tool_Logger.WriteLog(sExMessage,0);					
				}	
			}						
		}	

		// Arp Scan 작업 중지
		public void StopArpScan()
		{					
			if(winpcapExist)
			{	
				try
				{
					if(device != null && arpCaptureRunFlag == true)
					{								
						// Only the flag is cleared: the arrival handler drops packets from here on
						// and the capture runs on until CloseDevice. SharpPcap's StopCapture leaves
						// libpcap's break flag set, so a capture started again on the same handle
						// ends at its first packet.
						arpCaptureRunFlag = false;
						Tool_Logger.WriteLog("Stop Arp scan.", LogLevel.Info);
					}
				}
				catch(Exception e)
				{
					string sExMessage = "An exception was thrown:StopArpScan" + e.ToString();					
					Tool_Logger.WriteLog(sExMessage,0);					
				}	
			}	
		}		

		// Arp Scan에 쓰인 디바이스 close 작업
		public void CloseDevice()
		{
			
			if(winpcapExist)
			{	
				try
				{
					// 스캔이 중지된 상태일 때
					if(device != null && arpCaptureRunFlag == false)
					{
						device.Close();
						device.OnPacketArrival -= arrivalEventHandler;		
						device.OnCaptureStopped -= captureStoppedEventHandler;
						device = null;					
						Tool_Logger.WriteLog("Close Arp device.", LogLevel.Info);
					}
				}
				catch(Exception e)
				{
					string sExMessage = "An exception was thrown:CloseDevice" + e.ToString();					
					Tool_Logger.WriteLog(sExMessage,0);					
				}
			}			
		}
		
		public PhysicalAddress SendArp(IPAddress ip)
		{	
					
			PhysicalAddress mac = null;			
			if(winpcapExist)
			{	
				try
				{
					if(device != null)
					{						
						// Uses arper from CreateDevice, not the capture device, so it works
						// whether or not a scan is running. Returns null on failure or exception.
						mac = arper.Resolve(ip);						
						Tool_Logger.WriteLog("Send arp.", LogLevel.Info);	                   
					}			
					else // 네트워크 디바이스 open에 실패했을 경우
					{
						Tool_Logger.WriteLog("SendArp : Failed to send ARP.Check Network Interface.", LogLevel.Info);
					}				
				}
				catch(Exception e)
				{
					string sExMessage = "An exception was thrown:SendArp" + e.ToString();					
					Tool_Logger.WriteLog(sExMessage,0);					
				}	
			}			
			return mac;
		}		
		
		// 캡처 중지 시 오류 여부를 기록하는 이벤트 핸들러
		// CaptureStoppedEventHandler에 등록한다
		void Device_OnCaptureStopped(object sender, CaptureStoppedEventStatus status)
		{
			if(status != CaptureStoppedEventStatus.CompletedWithoutError)
			{		
				Tool_Logger.WriteLog("Device_OnCaptureStopped : Error stopping capture.", LogLevel.Info);				
			}			
		}

		/// <summary>
		/// Runs on the capture thread, not the UI thread; PropertyChanged is raised from here, so
		/// listeners touching controls must marshal.
		/// </summary>
		void Device_OnPacketArrival(object sender, PacketCapture e)
		{			
			try
			{
				// Arp Scan 작업 요청 상태일 경우에만 실행
				if(arpCaptureRunFlag == true)
				{
					
					var raw = e.GetPacket();
					Packet packet = Packet.ParsePacket(raw.LinkLayerType,raw.Data);					
					var time = raw.Timeval;					
	
					if(packet is EthernetPacket)
					{						
						var ethernetPacket = packet.Extract<EthernetPacket>();						
						// Ethernet 패킷의 데이터 필드가 arp 패킷이면 
						if(ethernetPacket.Type == EthernetType.Arp)
						{											
							var arpPacket = packet.Extract<ArpPacket>();							
							var sourceHardwareAddress = arpPacket.SenderHardwareAddress;					
							var sourceIp = arpPacket.SenderProtocolAddress;
							if(Object.Equals(sourceIp,IPAddress.Any) == false)
							{
								// GetARPResult reads the table from another thread under the same lock.
								lock(arplists)
								{
									// 전에 발견된 기기에서 또 다시 arp 요청이 발생했다면
									if(arplists.ContainsKey(sourceIp)  == true)
									{
										// 기존의 mac, 타임스탬프 정보 갱신
										arplists[sourceIp].Mac = sourceHardwareAddress;
										// An existing entry is updated in place, so a host whose MAC
										// changed keeps one entry with the newest MAC.
										arplists[sourceIp].TimeStamp = time.ToString();
									}
									// 새로운 기기의 arp 요청이라면 arp 리스트에 저장
									else
									{			
										ArpListValue temp = new ArpListValue();									
										temp.Mac = sourceHardwareAddress;
										temp.TimeStamp = time.ToString();
										arplists.Add(sourceIp,temp);							
									}
								}									
							}
							// Raised for every ARP packet, including skipped probes.
							OnPropertyChanged("Arplists");
						}						
	                }		      	
				}
			}
			catch(Exception ex)
			{
				string sExMessage = "An exception was thrown:Device_OnPacketArrival" + ex.ToString();					
				Tool_Logger.WriteLog(sExMessage,0);		
			}		
		}		
	}
	
	
	// Arp 리스트 선언
	public class ArpListValue
	{		
		PhysicalAddress mac;
		string timeStamp;	
		
		public PhysicalAddress Mac {
			get { return mac; }
			set { mac = value; }
		}
		
		public string TimeStamp {
			get { return timeStamp; }
			set { timeStamp = value; }
		}
					
		public ArpListValue()
		{
			
		}
	}
}
