/*
 * Multi-input temperature sensor handle built on the Phidget base. After opening, init sets the
 * input count. Each gotData parses every reading, stores it unconverted, and raises
 * TemperatureChange only when the reading has moved at least that input's trigger from the value
 * that last fired. GetTemperature and event values are converted to Fahrenheit when imperial mode
 * is set.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;

namespace PhidgetsNET {
	public class PhidgetTemperatureSensor : Phidget {
		
		
		public delegate void TemperatureChangeEventHandler(object sender, TemperatureChangeEventArgs e);
		public event TemperatureChangeEventHandler TemperatureChange;
		protected virtual void OnTemperatureChange(TemperatureChangeEventArgs e){
			if(TemperatureChange != null){
				foreach(TemperatureChangeEventHandler ev in TemperatureChange.GetInvocationList()){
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
		
		private double[] Temperature = new double[8];
		private double[] lastTrigger = new double[8];
		private double[] TempChangeTrigger = new double[8];
		private bool stateImperial = false;
		
		public PhidgetTemperatureSensor(){
			for(int i=0;i<8;i++){
				// A last-fired value of -500 makes the first real reading exceed the default
				// trigger of 5, so it fires an event.
				this.Temperature[i] = -500.0;
				this.lastTrigger[i] = -500.0;
				this.TempChangeTrigger[i] = 5.0;
			}
		}
		
		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if(base.OpenRemote(serverSerial, port)!=0) return 1;
			
			sw.WriteLine("1,16,"+serialNumber);
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;
		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if(base.OpenRemoteIP(ip, port)!=0) return 1;
			
			sw.WriteLine("1,16,"+serialNumber);
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;
		}

		#region phidget methods
		public int GetNumTemperatureInputs(){
			return this.numTempInputs;
		}
		
		public double GetTemperature(int Index){
			
			double temptemperature = this.Temperature[Index];
			// Fahrenheit = Celsius x 1.8 + 32, so 25 becomes 77.
			if(this.stateImperial) temptemperature = temptemperature*1.8+32.0;
			return temptemperature;
		}
		public double GetTemperatureChangeTrigger(int Index){
			return this.TempChangeTrigger[Index];
		}
		
		public void SetTemperatureChangeTrigger(int Index, double newVal){
			this.TempChangeTrigger[Index] = newVal;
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

			
			for(int i = 0; i < this.numTempInputs;i++){
				// Reading i sits in field i+1 and is parsed with invariant culture, so a '.'
				// decimal point works under any locale.
				double temptemperature = double.Parse(dataArray[i+1], System.Globalization.CultureInfo.InvariantCulture);
				double reported;
				// Compares against lastTrigger, not the previous reading. With lastTrigger 20 and
				// trigger 5, a reading of 24.9 fires nothing, while 25 fires and becomes the new
				// lastTrigger. Slow drift therefore still fires once the total change reaches 5.
				if(temptemperature<=this.lastTrigger[i]-this.TempChangeTrigger[i] || temptemperature>=this.lastTrigger[i]+this.TempChangeTrigger[i]){
					reported = temptemperature;
					if(this.stateImperial) reported = temptemperature*1.8+32.0;
					OnTemperatureChange(new TemperatureChangeEventArgs(i, reported));
					this.lastTrigger[i] = temptemperature;
				}
				this.Temperature[i] = temptemperature;
			}
		}
		
	}
}
