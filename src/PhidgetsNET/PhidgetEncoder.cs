using System; 
using System.Threading;

namespace PhidgetsNET
{
	/// <summary>
	/// An encoder board from Phidgets.com, attaches to computer via USB.
	/// </summary>
	public class PhidgetEncoder : Phidget
	{
        #region Configuration
        //These fields store information about what kind of hardware is connected (how many inputs and encoders).
        private int numEncoders = 0;
        private int numInputs = 0;
        #endregion

        #region Events
        //The Change Event Handlers
        public event InputChangeEventHandler InputChange;		//handles changes in inputs on the phidget interface kit

        /// <summary>
        /// Each handler is called on its own. If its target is an ISynchronizeInvoke (such as a
        /// Windows Forms control) on another thread, the call is marshalled with Invoke, which
        /// blocks until the handler returns. Exceptions are swallowed, so one failing handler never
        /// stops the others.
        /// </summary>
        protected virtual void OnInputChange (InputChangeEventArgs e)
        {
            if (null != InputChange)
            {
                foreach (InputChangeEventHandler d in InputChange.GetInvocationList())
                {
                    System.ComponentModel.ISynchronizeInvoke synchronizer = d.Target as System.ComponentModel.ISynchronizeInvoke;
                    try {
                        if (synchronizer != null && synchronizer.InvokeRequired) {
                            synchronizer.Invoke(d, new object[] {this, e});
                        } else {    
                            d(this,e);
                        }
                    }
                    catch
                    {
                        // ignore exceptions - if you want them call a user overrideable function
                    }
                }
            }
        }

        public event PositionChangeEventHandler PositionChange;	//handles changes in the position of the encoder connected to the phidget interface kit

        /// <summary>
        /// Same dispatch rules as OnInputChange: each handler is called on its own, marshalled to
        /// its owning thread when required, and its exceptions are swallowed.
        /// </summary>
        protected virtual void OnPositionChange (PositionChangeEventArgs e)
        {
            if (null != PositionChange)
            {
                foreach (PositionChangeEventHandler d in PositionChange.GetInvocationList())
                {
                    System.ComponentModel.ISynchronizeInvoke synchronizer = d.Target as System.ComponentModel.ISynchronizeInvoke;
                    try {
                        if (synchronizer != null && synchronizer.InvokeRequired) {
                            synchronizer.Invoke(d, new object[] {this, e});
                        } else {    
                            d(this,e);
                        }
                    }
                    catch
                    {
                        // ignore exceptions - if you want them call a user overrideable function
                    }
                }
            }
        }
		#endregion

		#region Private Objects

        //This array stores the states of the inputs ports of the phidget interface kit
        private bool[] physicalState = new bool [4]; 

		//These arrays store the position/timeStamp that the last positionChange event on a particular encoder read
		private int[] encoderPosition = new int [4]; 
		/// <summary>
		/// All three arrays have four slots, so valid indexes are 0 to 3. A device definition with
		/// more than four inputs or encoders makes gotData throw IndexOutOfRangeException.
		/// </summary>
		private int[] encoderTimeStamp = new int [4]; 

		#endregion

		#region Constructor/Destructor
		//The Constructor

		public PhidgetEncoder()
		{
            for (int i = 0; i < 4; i++)
            {
                physicalState[i] = false;
                encoderPosition[i] = 0;
                encoderTimeStamp[i] = 0;
            }
		}//end constructor method
		#endregion 
		
		#region Methods
		//The Methods

		#region Networking Methods

		public int OpenRemote( int serverSerial, int port, int serialNumber, String pass)
		{
			//Store the require serial number and password for later
			this.password = pass;

			//If we get an error while trying to connect, return it... otherwise we are connected!
			int ret = this.OpenRemote( serverSerial, port );
			// Any non-zero result from the base connect is reported as 1, so the caller never sees
			// the underlying code.
			if (ret != 0)
				return 1;


			//Request that the Phidget object gets opened
			sw.WriteLine( (int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + (int)NetworkUtils.NETWORK_COMMANDS.P_ENCODER + 
                "," + serialNumber);

			//Now we need to start a new thread which will run through the run() function - to handle response messages from the server
			Thread thread = new Thread(new ThreadStart(this.run));
			// The reader thread starts only after the attach request has been written, so run() is
			// there to take the server's reply. The thread is not marked background, so it keeps
			// the process alive while run() is running.
			thread.Start();

			return 0;
		}//end OpenRemote method

		public int OpenRemoteIP( String ip,int port, int serialNumber, String pass)
		{
			//Store the require serial number and password for later
			this.password = pass;
			
			//If we get an error while trying to connect, return it... otherwise we are connected!
			int ret = this.OpenRemoteIP(ip, port);
			if (ret != 0)
				return 1;


			//Request that the Phidget object gets opened
			sw.WriteLine( (int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + (int)NetworkUtils.NETWORK_COMMANDS.P_ENCODER + 
				"," + serialNumber);

			//Now we need to start a new thread which will run through the run() function - to handle response messages from the server
			Thread thread = new Thread(new ThreadStart(this.run));
			thread.Start();

			return 0;
		}//end OpenRemote method
		#endregion
		
		#region Regular Methods

		/// <summary>
		/// Gets the number of inputs on the encoder board.
		/// </summary>
		public int GetNumInputs() 
		{
			return numInputs;
		}

		/// <summary>
		/// Gets the number of encoders connected to the encoder board.
		/// </summary>
		/// <returns></returns>
		public int GetNumEncoders()
		{
			return numEncoders;
		}

		/// <summary>
		/// Gets the position of the selected encoder.
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
		public long GetEncoderPosition(int Index)
		{
			// The stored int is widened to long. An Index outside 0 to 3 throws.
			return encoderPosition[Index];
		}

		/// <summary>
		/// Gets the value of the selected input.
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
		public bool GetInputState(int Index)
		{
			return this.physicalState[Index];
		}

		/// <summary>
		/// Sets the position of the selected encoder.
		/// </summary>
		/// <remarks>
		/// I don't think this function does anything.
		/// </remarks>
		/// <param name="Index"></param>
		/// <param name="newVal"></param>
		public void SetEncoderPosition(int Index, int newVal)
		{
		}

		#endregion
		#endregion
		#region Private Methods

		//This init function keeps track of how many inputs and encoders are connected to the phidget encoder object.
        //Get this information from the first string, which is the device code from the server.
        protected override void init(string[] dataArray)
		{
			// Field 2 of the server's first message is the row in Phid_Device_Def. Column 3 holds
			// the encoder count and column 4 the input count.
			int DeviceID = int.Parse(dataArray[2]);
            this.numEncoders = Constants.Phid_Device_Def[DeviceID,3];
			this.numInputs = Constants.Phid_Device_Def[DeviceID,4];
		}//end init

		//gotData() is an override of the Phidget method
        protected override void gotData(string[] dataArray)
		{
			bool tempIn;
			int ctr, tempEnc, tempST;

			// Message layout: input states at 1..numInputs, then one pair per encoder with the
			// time stamp at numInputs+2c+1 and the position at numInputs+2c+2. With 4 inputs,
			// encoder 0 uses fields 5 and 6, and encoder 1 uses fields 7 and 8.
			for (ctr=0; ctr<numInputs; ctr++)
			{
                tempIn = getBoolean(dataArray[1 + ctr]);
				// The event fires only when a state differs from the stored one. The store happens
				// after the event, so a handler calling GetInputState still reads the earlier
				// value.
				if (tempIn != this.physicalState[ctr])
				{
					OnInputChange(new InputChangeEventArgs(ctr, tempIn));
				}
				this.physicalState[ctr] = tempIn;
			}

			for (ctr=0; ctr<numEncoders; ctr++)
			{
                tempEnc = int.Parse(dataArray[numInputs + (2 * ctr) + 2]);
                tempST = int.Parse(dataArray[numInputs + (2 * ctr) + 1]);
				if (tempEnc != this.encoderPosition[ctr])
				{
					OnPositionChange(new PositionChangeEventArgs(ctr, tempST - this.encoderTimeStamp[ctr], tempEnc - this.encoderPosition[ctr]));
				}
				// Position and time stamp are stored after the event has been raised, so
				// GetEncoderPosition inside a handler still returns the earlier position.
				this.encoderPosition[ctr] = tempEnc;
				this.encoderTimeStamp[ctr] = tempST;
			}
		}//end gotData

		#endregion

	}//end class
}//end namespace
