using System;
using System.Collections;
using System.Threading;

namespace PhidgetsNET
{
	/// <summary>
	/// Objects of this type are used to receive information about which phidgets are connected.
	/// </summary>
	public class PhidgetManager : Phidget
	{
		/// <summary>
		/// Null until init runs. getPhidgets returns null before then, and ToString throws.
		/// </summary>
		private ArrayList phidgets;


		#region Networking Methods

		public int OpenRemote(int serverSerial, int port, String pass)
		{
			//Store the require serial number and password for later
			this.password = pass;

			//If we get an error while trying to connect, return it... otherwise we are connected!
			int ret = this.OpenRemote(serverSerial, port);
			if (ret != 0)
				return 1;


			//Request that the Phidget manager gets opened
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.P_MANAGER);

			//Now we need to start a new thread which will run through the run() function - to handle response messages from the server
			Thread thread = new Thread(new ThreadStart(this.run));
			// Started after the manager request is written, so run() receives the attach and
			// detach messages.
			thread.Start();

			return 0;
		}//end OpenRemote method

		public int OpenRemoteIP(String ip,int port, String pass)
		{
			//Store the require serial number and password for later
			this.password = pass;
			
			//If we get an error while trying to connect, return it... otherwise we are connected!
			int ret = this.OpenRemoteIP(ip, port);
			if (ret != 0)
				return 1;


			//Request that the Phidget manager gets opened
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.P_MANAGER);

			//Now we need to start a new thread which will run through the run() function - to handle response messages from the server
			Thread thread = new Thread(new ThreadStart(this.run));
			thread.Start();

			return 0;
		}//end OpenRemote method
		#endregion
		#region Regular Methods

		public ArrayList getPhidgets()
		{
			// Returns the live list, not a copy. The reader thread adds to it and removes from it
			// while it holds the list's lock.
			return this.phidgets;
		}

		#endregion
		#region Private Methods

        protected override void init(string[] dataArray)
		{
			this.phidgets = new ArrayList();
		}

		protected override void gotData(string[] dataArray)
		{
			// A new Phidget is built for every message. Field 1 is the command, 2 the device type,
			// 4 the version and 5 the serial.
			Phidget temp = new Phidget();

			//set device variables
			temp.setSerialNumber(int.Parse(dataArray[5]));
			temp.setDeviceVersion(int.Parse(dataArray[4]));
			temp.setDeviceType(dataArray[2]);

			//set server info
            temp.setServerAddress(this.GetServerAddress());
            temp.setServerID(this.GetServerID());
            temp.setServerPort(this.GetServerPort());

			// Messages with any other command code are ignored.
			switch (int.Parse(dataArray[1]))
			{
				case (int)NetworkUtils.NETWORK_COMMANDS.R_ATTACH:
					// Added before the event is raised, so Attach handlers already see it in
					// getPhidgets.
					lock (this.phidgets)
						this.phidgets.Add(temp);
					temp.SetAttached(true);
					OnAttach(new AttachEventArgs(temp));
					break;
				case (int)NetworkUtils.NETWORK_COMMANDS.R_DETACH:
					lock (this.phidgets)
						this.phidgets.Remove(temp);
					temp.SetAttached(false);
					OnDetach(new DetachEventArgs(temp));
					break;
			}//end switch
	
		}//end gotData

		#endregion
		#region Overriden object functions
		public override string ToString()
		{
			Phidget temp;
			string text = "";
			lock (this.phidgets)
			{
				foreach (object o in this.phidgets)
				{
					temp = (Phidget)o;
					// One line per device in the form "type - version\n". An empty list gives an
					// empty string.
					text = text + temp.GetDeviceType() + " - " + temp.GetDeviceVersion() + "\n";
				}
			}
			return text;
		}
		#endregion

	}//end class
}//end namespace
