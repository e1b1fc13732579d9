/*
 * Stores a device name, serial and location fixed at construction, and builds a slash-separated
 * path from the device and serial only.
 */
using System.Windows.Forms;

namespace SharedPhidgetsSensorSpy
{
	public class PhidgetIndex
	{
		private string serial;
		private string device;
		private string location;

		/// <summary>
		/// Arguments come in the order device, serial, location.
		/// </summary>
		public PhidgetIndex(string device, string serial, string location)
		{
			this.serial	 = serial;
			this.device = device;
			this.location = location;
		}
		public string getSerial()
		{
			return this.serial;
		}
		public string getDevice()
		{
			return this.device;
		}
		public string getLocation()
		{
			return this.location;
		}
		public string getPath()
		{
			// For example, device "hub" and serial "42" give "/sharedphidgets/hub/42".
			return "/sharedphidgets/" +device +"/" +serial;
		}
	}
}
