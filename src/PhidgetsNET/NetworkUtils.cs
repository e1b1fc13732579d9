namespace PhidgetsNET
{
	public class NetworkUtils
	{
		/// <summary>
		/// The codes of the device server's text protocol. A request to open a device is
		/// "M_ATTACH,device code,serial", a setting "S_SEND,index,value"; the manager's data
		/// messages carry R_ATTACH or R_DETACH in field 1.
		/// </summary>
		public enum NETWORK_COMMANDS
		{
			M_ATTACH = 1,
			S_SEND = 3,
			P_ENCODER = 5,
			P_TEXT_LCD = 6,
			P_MANAGER = 20,
			R_ATTACH = 1,
			R_DETACH = 2,
			SC_TEXT = 1,
			SC_BACKLIGHT = 2,
			SC_CURSOR = 3,
			SC_BLINK = 4
		}
	}
}
