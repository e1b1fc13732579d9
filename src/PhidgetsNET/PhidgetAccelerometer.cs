/*
 * Adapts the remote phidget to an accelerometer. The OpenRemote overloads store the password,
 * connect, send an attach request for the given serial and start the base read loop on a new
 * thread. They return before the device has attached. On attach, init reads how many axes the
 * device has. Each data line then goes through gotData, which stores the latest reading per axis
 * and raises AccelerationChange only when an axis has moved far enough from the value last
 * reported.
 */
using System.ComponentModel;
using System.Threading;

namespace PhidgetsNET
{
	public class PhidgetAccelerometer : Phidget
	{
		private int numAxis = 0;
		/// <summary>
		/// Per-axis state for at most two axes: the latest value, the change threshold, and the
		/// value at the last raised event.
		/// </summary>
		private double[] axis = new double[2];
		private double[] axisChangeTrigger = new double[2];
		private double[] axisLastTrigger = new double[2];

		public event AccelerationChangeEventHandler AccelerationChange;
		protected virtual void OnAccelerationChange(AccelerationChangeEventArgs e)
		{
			AccelerationChangeEventHandler handler = AccelerationChange;
			if(null != handler)
			{
                var list = handler.GetInvocationList();
                foreach(var l in list)
                {
                    var ev = (AccelerationChangeEventHandler)l;
                
                     var syncInvoker = ev.Target as ISynchronizeInvoke;
                    try
                    {
                        if(syncInvoker != null && syncInvoker.InvokeRequired)
                            syncInvoker.Invoke(ev, new object[] { this, e });
                        else
                            ev(this, e);
                    }
                    catch
                    {
                    }
                }
            }
		}
		
		
		public PhidgetAccelerometer()
		{
			for(int i=0; i<2; i++)
			{
				this.axis[i] = 0;
				this.axisChangeTrigger[i] = 0;
				this.axisLastTrigger[i] = 0;
			}
		}

		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if (OpenRemote(serverSerial, port) != 0)
				return 1;
			// The attach request is written before run starts reading. The password is already
			// stored for the challenge that run answers.
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 17 + "," + serialNumber);

			// A new Thread is a foreground thread by default, so it keeps the process alive until
			// run returns.
			Thread thread = new Thread(new System.Threading.ThreadStart(run));
			thread.Start();


			return 0;
		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if (OpenRemoteIP(ip, port) != 0)
				return 1;
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 17 + "," + serialNumber);


			Thread thread = new Thread(new System.Threading.ThreadStart(run));
			thread.Start();

			return 0;
		}

		public int GetNumAxis()
		{
			return this.numAxis;
		}

		public double GetAcceleration(int Index)
		{
			return axis[Index];
		}

		public double GetAccelerationChangeTrigger(int Index)
		{
			return axisChangeTrigger[Index];
		}

		public void SetAccelerationChangeTrigger(int Index, double newVal)
		{
			this.axisChangeTrigger[Index] = newVal;
		}
		
		
		protected override void init(string[] dataArray)
		{
			//set values from initial data			
			int deviceID = int.Parse(dataArray[2]);
			// Column 3 of the device's Phid_Device_Def row gives the axis count. Until attach the
			// count stays 0, and gotData reads nothing.
			numAxis = Constants.Phid_Device_Def[deviceID, 3];

		}

		protected override void gotData(string[] dataArray)
		{
			double acceleration;

			for (int i = 0; i < numAxis; i++)
			{
				// Invariant culture makes a decimal point parse the same under any system locale.
				acceleration = double.Parse(dataArray[1 + i], System.Globalization.CultureInfo.InvariantCulture);

				// Fires when the reading is at least the trigger away from the last reported
				// value. With trigger 0.1 and last 0.5, a reading of 0.58 is only stored, while
				// 0.6 raises the event and becomes the new reference. A trigger of 0 reports every
				// sample.
				if (acceleration <= (axisLastTrigger[i] - axisChangeTrigger[i]) || acceleration >= (axisLastTrigger[i] + axisChangeTrigger[i]))
				{
					OnAccelerationChange(new AccelerationChangeEventArgs(i, acceleration));
					axisLastTrigger[i] = acceleration;
				}
				// The current value is updated on every sample, whether or not an event was
				// raised.
				axis[i] = acceleration;
			}
		}
	}
}
