using System;
using System.Text.RegularExpressions;

namespace CalsaRix
{
	public class InputCheck
	{
		public bool CheckIp(string ip)
		{
			bool retVal;
			bool resultVal = true;
			// The whole string must be four dotted numbers of 0 to 255; the split and range checks
			// below narrow that further.
			string patternNum = @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$";

			// 정규식 검사
			retVal = CheckRule(ip,patternNum);
			
			// 정규식 검사에서 오류가 없을경우
			if(retVal == true && ip != null && ip != String.Empty)
			{
				try
				{
					// IP를 '.'으로 나누어서 잘못된 IP 검사
					string [] ipArr = new string[4];
					ipArr = ip.Split('.');
					// IP가 없을시
					if(ipArr[0] == String.Empty ||ipArr[1] == String.Empty
					   ||ipArr[2] == String.Empty|| ipArr[3] == String.Empty)						
					{
						resultVal = false;
					}					
					else if(Convert.ToInt32(ipArr[0]) == 0 || Convert.ToInt32(ipArr[3]) == 0
						||Convert.ToInt32(ipArr[0]) > 223 || Convert.ToInt32(ipArr[1]) > 255
						||Convert.ToInt32(ipArr[2]) > 255 || Convert.ToInt32(ipArr[3]) >= 255
					    ||Convert.ToInt32(ipArr[0]) == 127)
					{
						resultVal = false;
					}
				}
				catch(Exception ex)
				{
					resultVal = false;
					string sExMessage = "An exception was thrown: CheckIp" + ex.ToString();
					Tool_Logger.WriteLog(sExMessage,0);
				}				
			}			
			else
			{
				resultVal = false;				
			}			
			return resultVal;
		}

		public bool CheckSubnetmask(string subnetmask)
		{
			bool retVal;
			string patternNum = @"^((254|252|248|240|224|192|128)\.0\.0\.0|255\.(254|252|248|240|224|192|128|0)\.0\.0|255\.255\.(254|252|248|240|224|192|128|0)\.0|255\.255\.255\.(254|252|248|240|224|192|128|0))$";

			try
			{
				retVal = CheckRule(subnetmask,patternNum);
			}
			catch(Exception ex)
			{
				retVal = false;
				string sExMessage = "An exception was thrown: CheckSubnetmask" + ex.ToString();
				Tool_Logger.WriteLog(sExMessage,0);
			}			
			return retVal;
		}

		public bool CheckGateway(string gateway)
		{
			bool retVal;

			// 게이트웨이가 입력되지 않았을 경우
			if(gateway == "0.0.0.0")
			{
				retVal = true;
			}
			else
			{
				retVal = CheckIp(gateway);
			}

			return retVal;
		}

		public bool CheckMac(string mac)
		{
			bool retVal;
			// Six two-digit hex groups joined by '/', whitespace, ':' or '-', and the separators
			// may be mixed. So "00:1A-2B 3C/4D:5E" matches, but a bare "001A2B3C4D5E" does not.
			string patternCheck = "^([0-9a-fA-F]{2})(([/\\s:-][0-9a-fA-F]{2}){5})$";

			try
			{
				retVal = CheckRule(mac, patternCheck);
			}
			catch(Exception ex)
			{
				retVal = false;
				string sExMessage = "An exception was thrown: CheckMac" + ex.ToString();
				Tool_Logger.WriteLog(sExMessage,0);
			}
			return retVal;	
		}

		public bool CheckHostname(string hostname)
		{
			bool retVal;
			
			// Hostname이 10자 이상일 시,
			// config.ini 과 config.sys에 값을 쓸 때, 오류 발생
			if(hostname.Length > 10)
			{
				// A null hostname throws from the Length read, since this method has no try block.
				retVal = false;
			}
			else
			{
				retVal = true;
			}

			return retVal;
		}

		private bool CheckRule(string temp,string pattern)
		{
			bool retVal = false;
			
			try
			{
				// Regex.IsMatch throws ArgumentNullException for a null input; the catch turns
				// that into false, which is how CheckIp rejects null.
				if(Regex.IsMatch(temp, pattern))
				{					
					retVal = true;
				}
			}
			catch(Exception ex)
			{
				retVal = false;
				string sExMessage = "An exception was thrown: CheckRule" + ex.ToString();
				Tool_Logger.WriteLog(sExMessage,0);
			}

			return retVal;
		}
	}
}
