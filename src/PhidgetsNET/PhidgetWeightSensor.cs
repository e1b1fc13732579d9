/*
 * Single-channel weight sensor handle built on the Phidget base. Opening writes an open line for
 * the serial number and starts base.run on a new thread. Each gotData parses the reading from
 * dataArray[1] and stores it. It raises WeightChange only when the reading has moved at least the
 * trigger from the last reported value, converting to pounds in imperial mode.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;

namespace PhidgetsNET {
	public class PhidgetWeightSensor : Phidget {
		
		
		public delegate void WeightChangeEventHandler(object sender, WeightChangeEventArgs e);
		public event WeightChangeEventHandler WeightChange;
		protected virtual void OnWeightChange(WeightChangeEventArgs e){
			if(WeightChange != null){
				foreach(WeightChangeEventHandler ev in WeightChange.GetInvocationList()){
					ISynchronizeInvoke ob = ev.Target as ISynchronizeInvoke;	
					try{
						if(ob != null && ob.InvokeRequired)							
							ob.Invoke(ev, new object[] { this, e });
						else
							ev(this, e);
					}catch{
						
					}
				}
			}
		}
		

		//my stuff
		private int numTempInputs = 0;
		
		private double Weight;
		private double lastweight;
		private double WeightChangeTrigger;
		private bool stateImperial = false;
		
		public PhidgetWeightSensor(){
			// The -500 start makes the first reading exceed the default trigger of 5, so it fires.
			this.Weight = -500.0;
			this.lastweight = -500.0;
			this.WeightChangeTrigger = 5.0;
		}
		
		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if(base.OpenRemote(serverSerial, port)!=0) return 1;
			
			sw.WriteLine("1,8,"+serialNumber);
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;
		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if(base.OpenRemoteIP(ip, port)!=0) return 1;
			
			sw.WriteLine("1,8,"+serialNumber);
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;
		}

		#region phidget methods
		/// <summary>
		/// When imperial is on, the reading in kilograms is returned in pounds (x 2.20462); for
		/// example, 10 becomes 22.0462.
		/// </summary>
		public double GetWeight(){
			
			double tempweight = this.Weight;
			if(this.stateImperial) tempweight = tempweight*2.20462;
			return tempweight;
		}
		public double GetWeightChangeTrigger(){
			return this.WeightChangeTrigger;
		}
		
		/// <summary>
		/// The trigger is compared with raw readings, before any pound conversion, even when
		/// imperial mode is on.
		/// </summary>
		public void SetWeightChangeTrigger(double newVal){
			this.WeightChangeTrigger = newVal;
		}
		
		public void SetUseImperial(bool newVal){
			this.stateImperial = newVal;
		}

		#endregion
		protected override void init(String[] dataArray){
			int val = int.Parse(dataArray[2]);
			
			//definition fields
			this.numTempInputs = Constants.Phid_Device_Def[val, 3];
			
		}
		
		protected override void gotData(String[] dataArray){

			
			// Parsed with invariant culture so a '.' decimal point is read the same under any
			// locale.
			double tempweight = double.Parse(dataArray[1], System.Globalization.CultureInfo.InvariantCulture);
			double reported;
			// With a last reported value of 10 and a trigger of 5, a reading of 14 fires nothing,
			// while 15 fires and becomes the new reference; lastweight keeps the raw value, not
			// the converted one.
			if(tempweight<=this.lastweight-this.WeightChangeTrigger || tempweight>=this.lastweight+this.WeightChangeTrigger){
				reported = tempweight;
				if(this.stateImperial) reported = tempweight*2.20462;
				OnWeightChange(new WeightChangeEventArgs(reported));
				this.lastweight = tempweight;
			}
			this.Weight = tempweight;
		}
		
	}
}
