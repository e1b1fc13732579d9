using System;
using System.Net;
using System.Net.Sockets;

namespace SharedPhidgetsConnector
{
	public class Util
	{
		/// <summary>
		/// This machine's IPv4 address as text: the first one that is not a loopback address, or
		/// 127.0.0.1 where it has none.
		/// </summary>
		public static string getLocalIP()
		{
			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
				{
					if (address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
						return address.ToString();
				}
			}
			catch (SocketException)
			{
			}
			return "127.0.0.1";
		}
	}
}
