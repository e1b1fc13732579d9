using System;

namespace PhidgetsNET
{
	/// <summary>Wrapper class for the PhidgetInterfaceKit</summary>
	public class PhidgetInterfaceKit : Phidget
	{
		#region Private Members
		/// <summary>
		/// Digital arrays hold 32 entries and sensor arrays hold 8, whatever the device reports. An
		/// index at or beyond these throws IndexOutOfRangeException.
		/// </summary>
		private int numSensors;
		private bool[] outputStates = new bool[32];
		private bool[] inputStates = new bool[32];
		private int[] sensorValue = new int[8];
		private int[] sensorLastValue = new int[8];
		private int[] sensorNormMin = new int[8];
		private int[] sensorNormMax = new int[8];
		private int[] sensorChangeTrigger = new int[8];
		private int numInputs;
		private int numOutputs;
		private bool ratiometric; // false = non ratiometric, true = ratiometric
		/// <summary>The field of a data message ("16,packed string") that holds the packed string.</summary>
		private const int DATA_INDEX = 1;

		#endregion

		#region Event Handlers
		/// <summary>Event to watch the values coming from the interface kit</summary>
		public event InputChangeEventHandler InputChange;

		//////Input Change Callback - called internally by the wrapper//////
		/// <summary>Input Change event raising mechanism</summary>
		protected virtual void OnInputChange(InputChangeEventArgs e)
		{
			if (InputChange != null)
			{
				// Copies the event delegates list and fires each of them, on the subscriber's thread when required
				foreach (InputChangeEventHandler d in InputChange.GetInvocationList())
				{
					// A subscriber that is a Windows Forms control is called on its own thread
					// through Invoke, which blocks until the handler returns.
					System.ComponentModel.ISynchronizeInvoke syncer = d.Target as System.ComponentModel.ISynchronizeInvoke;
					// A throwing subscriber is ignored so that the remaining subscribers are still
					// called.
					try
					{
						if( syncer != null && syncer.InvokeRequired )
							syncer.Invoke(d, new object[]{this, e});
						else
							d(this, e);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>Event to watch the values coming from the interface kit</summary>
		public event SensorChangeEventHandler SensorChange;

		/// <summary>Sensor Change event raising mechanism</summary>
		protected virtual void OnSensorChange(SensorChangeEventArgs e)
		{
			if (SensorChange != null)
			{
				// Copies the event delegates list and fires each of them, on the subscriber's thread when required
				foreach (SensorChangeEventHandler d in SensorChange.GetInvocationList())
				{
					System.ComponentModel.ISynchronizeInvoke syncer = d.Target as System.ComponentModel.ISynchronizeInvoke;
					try
					{
						if( syncer != null && syncer.InvokeRequired )
							syncer.Invoke(d, new object[]{this, e});
						else
							d(this, e);
					}
					catch
					{
					}
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>Phidget InterfaceKit constructor</summary>
		public PhidgetInterfaceKit()
		{
			// A range of 0..1000 makes the normalized value equal the raw reading. The last value
			// of 65535 lies far outside 0..1000, so the first reading of every sensor raises
			// SensorChange.
			for (int b = 0; b < 8; b++)
			{
				sensorChangeTrigger[b] = 10;
				sensorNormMax[b] = 1000;
				sensorNormMin[b] = 0;
				sensorValue[b] = 65535;
				sensorLastValue[b] = 65535;
			}
		}
		/// <summary>Opens a remote connection to the given server</summary>
		/// <param name="serverSerial">The serial number for the remote machine you would like to connect to </param>
		/// <param name="port">The port to use</param>
		/// <param name="serialNumber">The serial number of the phidget device you are interested in</param>
		/// <param name="pass">The password to authenticate against the server</param>
		/// <returns>Returns 1 on error 0 on success</returns>
		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			password = pass;//save the password in case we have to reconnect
			// On failure nothing is sent and no watcher thread is started.
			int cond = OpenRemote(serverSerial, port);
			if(cond != 0)//something bad happened
				return 1;
			
			// The request is written before the watcher thread starts, so it goes out ahead of any
			// reply handling.
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 3 + "," + serialNumber);
			System.Threading.Thread chanwatch = new System.Threading.Thread(new System.Threading.ThreadStart(run));			
			chanwatch.Start();
			return 0;
		}
		/// <summary>Opens a remote connection to the given the specified IP</summary>
		/// <param name="ip">The IP address of the server to connect to</param>
		/// <param name="port">The port to use for the connectoin</param>
		/// <param name="serialNumber">The serial number of the phidget device you are interested in</param>
		/// <param name="pass">The password to authenticate against the server</param>
		/// <returns>Returns 1 on error 0 on success</returns>
		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			password = pass;//save the password in case we have to reconnect
			int cond = OpenRemoteIP(ip, port);
			if(cond != 0)//something bad happened
				return 1;
			
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 3 + "," + serialNumber);
			System.Threading.Thread chanwatch = new System.Threading.Thread(new System.Threading.ThreadStart(run));			
			chanwatch.Start();
			return 0;
		}
		/// <summary>Gets the number of outputs this device supports </summary>		
		public int GetNumOutputs()
		{
			return numOutputs;
		}

		/// <summary>Gets the number of inputs this device supports </summary>
		public int GetNumInputs()
		{
			return numInputs;
		}

		/// <summary>Gets the number of analog sensor inputs this device supports </summary>
		public int GetNumSensors()
		{
			return numSensors;
		}

		/// <summary>Gets the state of the digital inputs</summary>
		public bool GetInputState(int Index)
		{
			return inputStates[Index];
		}

		/// <summary>Gets the state of the digital outputs</summary>
		public bool GetOutputState(int Index)
		{
			return outputStates[Index];
		}

		/// <summary>Gets the value of the analog sensors</summary>
		public int GetSensorValue(int Index)
		{
			return sensorValue[Index];
		}

		/// <summary>Gets the minimum used to normalize the sensor value</summary>
		public int GetSensorNormalizeMinimum(int Index)
		{
			return sensorNormMin[Index];
		}

		/// <summary>Gets the maximum used to normalize the sensor value</summary>
		public int GetSensorNormalizeMaximum(int Index)
		{
			return sensorNormMax[Index];
		}

		/// <summary>Gets the current change trigger for the sensor change event</summary>
		public int GetSensorChangeTrigger(int Index)
		{
			return sensorChangeTrigger[Index];
		}

		/// <summary>Sets the state of the digital outputs</summary>
		public void SetOutputState(int Index, bool newVal)
		{
			int convertedInt = 0;
			if (newVal)
				convertedInt = 1;
			
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.S_SEND + "," + Index + "," + convertedInt);
			// This is stored locally at once, and the next gotData overwrites it with the state
			// reported by the server.
			outputStates[Index] = newVal; //Artificially change output state because of 0.6 second lag ;)
		}

		/// <summary>Sets the minimum used to normalize the sensor value</summary>
		public void SetSensorNormalizeMinimum(int Index, int newVal)
		{
			sensorNormMin[Index] = newVal;
		}

		/// <summary>Sets the maximum used to normalize the sensor value</summary>
		public void SetSensorNormalizeMaximum(int Index, int newVal)
		{
			sensorNormMax[Index] = newVal;
		}
		/// <summary>Sets the current change trigger for the sensor change event</summary>
		public void SetSensorChangeTrigger(int Index, int newVal)
		{
			sensorChangeTrigger[Index] = newVal;
		}
		/// <summary>Sets ratiometric state</summary>
		public void SetRatiometric(bool newVal)
		{
			int convertedInt = 0;
			if (newVal)
				convertedInt = 1;
			
			// Uses the output message format with 99 in the index position.
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.S_SEND + "," + 99 + "," + convertedInt);
			ratiometric = newVal; //Artificially change ratiometric state because of 0.6 second lag ;)
		}
		/// <summary>Gets ratiometric state</summary>
		public bool GetRatiometric()
		{
			return ratiometric;
		}
		/// <summary>Sets up the private variables</summary>
		protected override void init(string[] dataArray)
		{
			// Field 2 selects a row of the device table. Columns 3, 4 and 5 give the sensor, input
			// and output counts.
			int deviceId = Int32.Parse(dataArray[2]);
			numInputs = Constants.Phid_Device_Def[deviceId, 4];
			numOutputs = Constants.Phid_Device_Def[deviceId, 5];
			numSensors = Constants.Phid_Device_Def[deviceId, 3];
			
		}
		/// <summary>Handles data coming back from the remote server</summary>
		protected override void gotData(string[] dataArray)
		{
			// One packed string is read in order: one character per output, then one per input,
			// then three per sensor. With 8, 8 and 8, sensor 2 starts at 8+8+6=22, and the string
			// must hold 40 characters.
			Int32 dataPos = 0;
			int i=0;
			
			// Outputs are updated without raising any event.
			for (; i < numOutputs; i++, dataPos++)
			{
				bool newVal = getBoolean(dataArray[DATA_INDEX].Substring(dataPos, 1));
				outputStates[i] = newVal;						
			}

			for (i = 0; i < numInputs; i++, dataPos++)
			{
				bool newVal = getBoolean(dataArray[DATA_INDEX].Substring(dataPos, 1));
				
				//if it's not the same call the event we set up
				if (newVal != inputStates[i])
				{
					OnInputChange(new InputChangeEventArgs(i, newVal));
				}	
				// Stored after the event, so GetInputState inside a handler still returns the old
				// value.
				inputStates[i] = newVal;
			}

			//Sensors
			for (i = 0; i < numSensors; i++, dataPos+=3)
			{
				Int32 newVal = 0;

				try
				{
					newVal = Int32.Parse(dataArray[DATA_INDEX].Substring(dataPos, 3).Trim());
				}
				catch(System.Exception)
				{
					// A sensor field that cannot be parsed is treated as 1000.
					newVal = 1000;					
				}

				//need to normalize here
				int normVal = (newVal - sensorNormMin[i]) * 1000 / (sensorNormMax[i] - sensorNormMin[i]);									// Linear scaling formula
				if (normVal < 0) normVal = 0;
				if (normVal > 1000) normVal = 1000;

				// The comparison is made against the last reported value, not the last reading, so
				// slow drift adds up until it fires. With last 500 and trigger 10, 509 is silent
				// and 510 fires.
				if ((normVal <= sensorLastValue[i] - sensorChangeTrigger[i]) || 
					(normVal >= sensorLastValue[i] + sensorChangeTrigger[i])) 
				{
					OnSensorChange(new SensorChangeEventArgs(i, normVal));
					sensorLastValue[i] = normVal;
				}	
				sensorValue[i] = normVal;
			}
		}
		#endregion
	}
}
