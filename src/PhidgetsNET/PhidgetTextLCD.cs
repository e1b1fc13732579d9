using System;
using System.Threading;

namespace PhidgetsNET
{
	/// <summary>
	/// An LCD box from Phidgets.com
	/// </summary>
	public class PhidgetTextLCD : Phidget
	{
        #region Configuration
        //These fields store information about what kind of hardware is connected (how many rows and columns).
        private int numRows = 0;
        private int numColumns = 0;
        #endregion

        #region Status
        //Private variables that store the state of the LCD cursor and backlight options
        private bool m_blnCursorOn;
        /// <summary>
        /// All three flags start false and change only through the setters below. Init never reads
        /// them from the board, so they hold the last requested value.
        /// </summary>
        private bool m_blnCursorBlink;
        private bool m_blnBacklight;
        #endregion

        #region Networking Methods
        public int OpenRemote(int serverSerial, int port, int serialNumber, String pass)
		{
			//Store the require serial number and password for later
			this.password = pass;

			//If we get an error while trying to connect, return it... otherwise we are connected!
			int ret = this.OpenRemote(serverSerial, port);
			// Any non-zero result from the base connect is reported as 1.
			if (ret != 0)
				return 1;


			//Request that the Phidget object gets opened
			sw.WriteLine( (int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + (int)NetworkUtils.NETWORK_COMMANDS.P_TEXT_LCD + "," + serialNumber);

			//Now we need to start a new thread which will run through the run() function - to handle response messages from the server
			Thread thread = new Thread(new ThreadStart(this.run));
			// Started after the attach request is written, so run() handles the server's reply.
			thread.Start();

			return 0;
		}//end OpenRemote method

		public int OpenRemoteIP(String ip, int port, int serialNumber, String pass)
		{
			//Store the require serial number and password for later
			this.password = pass;
			
			//If we get an error while trying to connect, return it... otherwise we are connected!
			int ret = this.OpenRemoteIP(ip, port);
			if (ret != 0)
				return 1;


			//Request that the Phidget object gets opened
			sw.WriteLine( (int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + (int)NetworkUtils.NETWORK_COMMANDS.P_TEXT_LCD + "," + serialNumber);

			//Now we need to start a new thread which will run through the run() function - to handle response messages from the server
			Thread thread = new Thread(new ThreadStart(this.run));
			thread.Start();

			return 0;
		}//end OpenRemote method
		#endregion

		#region Regular Methods

        /// <summary>
        /// Gets the number of rows available on the LCD.
        /// </summary>
		public int GetNumRows() 
		{
			// Stays 0 until init has processed the server's first message.
			return numRows;
		}

        /// <summary>
        /// Gets the number of columns available on the LCD.
        /// </summary>
		public int GetNumColumns() 
		{
			return numColumns;
		}

        /// <summary>
        /// Gets whether the backlight is on.
        /// </summary>
        /// <returns></returns>
        public bool GetBacklight() 
		{
			return m_blnBacklight;
		}
        /// <summary>
        /// Gets whether the cursor is on.
        /// </summary>
        /// <returns></returns>
        public bool GetCursorOn() 
		{
			return m_blnCursorOn;
		}

        /// <summary>
        /// Gets whether the cursor is currently blinking.
        /// </summary>
		public bool GetCursorBlink() 
		{
			return m_blnCursorBlink;
		}

        /// <summary>
        /// Sets the backlight ON (true) or OFF (false).
        /// </summary>
        /// <param name="newVal"></param>
		public void SetBacklight(bool newVal)
		{
			int out1 = 0;
			if (newVal)
				out1 = 1;
			// Sent as S_SEND,SC_BACKLIGHT,0|1. The cached flag is set after the write without any
			// confirmation from the board.
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.S_SEND + 
                "," + (int)NetworkUtils.NETWORK_COMMANDS.SC_BACKLIGHT + "," + out1);
			m_blnBacklight = newVal;
		}//end

		/// <summary>
		/// Turns the cursor ON (true) or OFF (false).
		/// </summary>
		/// <param name="newVal"></param>
		public void SetCursorOn(bool newVal)
		{
			int out1 = 0;
			if (newVal)
				out1=1;
			// Same format with SC_CURSOR. The cached value reflects the request, not the board.
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.S_SEND + 
                "," + (int)NetworkUtils.NETWORK_COMMANDS.SC_CURSOR + "," + out1);
			m_blnCursorOn = newVal;
		}//end

		/// <summary>
		/// Turns the cursor blink ON (true) or OFF (false).
		/// </summary>
		/// <param name="newVal"></param>
		public void SetCursorBlink(bool newVal)
		{
			int out1 = 0;
			if (newVal)
				out1 = 1;
			
			sw.WriteLine( (int)NetworkUtils.NETWORK_COMMANDS.S_SEND + 
                "," + (int)NetworkUtils.NETWORK_COMMANDS.SC_BLINK + "," + out1);

			m_blnCursorBlink = newVal;
		}//end

		/// <summary>
		/// Displays a string on the LCD.
		/// </summary>
		/// <param name="Row">the row to display on</param>
		/// <param name="newVal">the string to display</param>
		public void SetDisplayString(int Row, String newVal)
		{
			// Sent as S_SEND,SC_TEXT,row,text, with the text appended as given. The text is not
			// cached, so no getter returns it.
			sw.WriteLine( (int)NetworkUtils.NETWORK_COMMANDS.S_SEND + 
                "," + (int)NetworkUtils.NETWORK_COMMANDS.SC_TEXT + "," + Row + "," + newVal);
		}//end
		#endregion

		#region private methods

		//Init function keeps track of how many rows and columns the Phidget LCD has.
        //Get this information from the first string, which is sent from the server.
        protected override void init(string[] dataArray)
		{
			// Uses the same device table as the encoder, with column 3 as rows and column 4 as
			// columns.
			int DeviceID = int.Parse(dataArray[2]);

            //get the number of columns and rows
            this.numRows = Constants.Phid_Device_Def[DeviceID, 3];
            this.numColumns = Constants.Phid_Device_Def[DeviceID, 4];
		}//end Init
		#endregion
	}//end class
}//end namespace
