/*
 * Wraps an ArpModule for ARP discovery on the host interface. CreateArpDevice opens capture on the
 * interface MAC and StartArpScan begins scanning. GetARPResult then snapshots the module's
 * IP-keyed table into Arp_list as strings, and CloseArpScan followed by CloseArpDevice shuts it
 * down. IpDupCheck probes one address and returns the replying MAC as text.
 */
using System.Collections.Generic;
using System.Net;

namespace CalsaRix
{
	public class ARP_COMM
	{
		private ArpModule arpModule = new ArpModule();
		public List<ARP_MEM_> Arp_list = new List<ARP_MEM_>();

		public struct ARP_MEM_
		{
			public string Ip_arp;
			public string Mac_arp;
			public string Time_arp;
		}


		public bool CreateArpDevice()
		{
			return arpModule.CreateDevice(NetworkParam.InterfaceMAC);
		}

		public void StartArpScan()
		{
			arpModule.StartArpScan();
		}

		public bool GetARPResult()
		{
			bool flag = false;

			// The list is cleared first, so when the table is null or empty it stays empty and the
			// method returns false.
			Arp_list.Clear();
			Dictionary<IPAddress, ArpListValue> arplists = arpModule.Arplists;
			if (arplists != null)
			{
				// The capture thread adds to the table under the same lock.
				lock (arplists)
				{
					// Keys are copied inside the lock, so the loop indexes a fixed snapshot while
					// entries are read from the table.
					List<IPAddress> lstIp = new List<IPAddress>(arplists.Keys);
					if (lstIp.Count != 0)
					{
						for (int i = 0; i < lstIp.Count; i++)
						{
							ARP_MEM_ Arp_arp = new ARP_MEM_();

							Arp_arp.Ip_arp = lstIp[i].ToString();//IPアドレス
							IPAddress Ip = lstIp[i];
							Arp_arp.Mac_arp = DataConvert.ConvertMACToString(arplists[Ip].Mac);
							Arp_arp.Time_arp = arplists[Ip].TimeStamp.ToString();
							Arp_list.Add(Arp_arp);
						}

						flag = true;
					}
				}
			}

			return flag;
		}

		public bool GetArpStatus()
		{
			bool sta = arpModule.ArpCaptureRunFlag;
			return sta;
		}

		public void CloseArpScan()
		{
			if (arpModule != null)
			{
				arpModule.StopArpScan();
			}
		}

		public void CloseArpDevice()
		{
			if (arpModule != null)
			{
				arpModule.CloseDevice();
			}
		}

		public string IpDupCheck(string ip)
		{
			IPAddress tip;
			string convmac = string.Empty;
			if (IPAddress.TryParse(ip, out tip))
			{
				System.Net.NetworkInformation.PhysicalAddress ret = arpModule.SendArp(tip);
				if (ret != null)
				{
					convmac = DataConvert.ConvertMACToString(ret);
				}
			}
			// Stays empty when the text is not a valid IP address or SendArp returns no MAC.
			return convmac;
		}
	}
}
