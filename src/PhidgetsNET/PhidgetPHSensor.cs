/*
 * Represents a pH sensor opened over the network. The open methods connect, send an attach line
 * and then start a background thread running run, whose incoming data reaches init and gotData.
 * gotData keeps the latest reading in PH. It raises PHChange only when a reading moves at least
 * PHChangeTrigger away from the last reported value, which is held in lastPH.
 */
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;
using System.Security.Cryptography;

namespace PhidgetsNET
{
	public class PhidgetPHSensor : Phidget
	{
		private int numTempInputs;

		private double PH;
		private double lastPH;
		
		private double PHChangeTrigger;

		public event PHChangeEventHandler PHChange;
		protected virtual void OnPHChange(PHChangeEventArgs e)
		{
			// The delegate is copied to a local so an unsubscribe cannot null it between the check
			// and the call. Each subscriber is then called on its own, marshalled through
			// ISynchronizeInvoke when its target requires it. Any exception a subscriber throws is
			// discarded, so the remaining subscribers still run.
			PHChangeEventHandler handler = PHChange;
			if(null != handler)
            {
                var list = handler.GetInvocationList();
                foreach(var l in list)
                {
                    var ev = (PHChangeEventHandler)l;
                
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
		
		
		public PhidgetPHSensor()
		{
			// Both values start at -20, so with the default 0.5 trigger the first real reading is
			// far enough from lastPH to raise PHChange.
			PH = -20;
			lastPH = -20;
			PHChangeTrigger = 0.5;
		}


		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			password = pass;

			// Returns 1 when the connection fails, before anything is sent; otherwise the attach
			// line is written before the reader thread starts.
			if (OpenRemote(serverSerial, port) != 0)
				return 1;
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 19 + "," + serialNumber);

			Thread thread = new Thread(new ThreadStart(run));
			thread.Start();


			return 0;
		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			password = pass;

			if (OpenRemoteIP(ip, port) != 0)
				return 1;
			// Same order as OpenRemote: the attach line is written first and the reader thread is
			// started after it.
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 19 + "," + serialNumber);


			Thread thread = new Thread(new ThreadStart(run));
			thread.Start();

			return 0;
		}


		public double GetPH()
		{
			return PH;
		}

		public double GetPHChangeTrigger()
		{
			return PHChangeTrigger;
		}

		public void SetPHChangeTrigger(double newVal)
		{
			PHChangeTrigger = newVal;
		}
		
		
		protected override void init(string[] dataArray)
		{
			//set values from initial data			
			int deviceID = int.Parse(dataArray[2]);
			numTempInputs = Constants.Phid_Device_Def[deviceID, 3];

		}
		
		protected override void gotData(string[] dataArray)
		{
			double newSensor = double.Parse(dataArray[1], System.Globalization.CultureInfo.InvariantCulture);
			// Compares against the last reported value rather than the latest one. With lastPH at
			// 7.0 and a trigger of 0.5, a reading of 7.3 raises nothing; a later 7.5 raises the
			// event and becomes the new lastPH.
			if (newSensor <= lastPH - PHChangeTrigger || newSensor >= lastPH + PHChangeTrigger)
			{
				OnPHChange(new PHChangeEventArgs(newSensor));
				lastPH = newSensor;
			}
			// PH is updated only after the event, so handlers that call GetPH during PHChange
			// still see the previous reading.
			PH = newSensor;
			
		}
		
	}

}
