/*
 * Motor controller handle built on the Phidget base. OpenRemote or OpenRemoteIP connects, writes
 * an open line for the serial number and starts base.run on a new thread. init takes the input and
 * motor counts from a device-definition row. Each gotData then compares reported inputs and motor
 * values with cached arrays and raises InputChange or MotorChange only on differences. Getters
 * read those caches, and setters write command lines to sw.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;

namespace PhidgetsNET {
	public class PhidgetMotorControl : Phidget {		
		
		public delegate void InputChangeEventHandler(Object sender, InputChangeEventArgs e);
		public event InputChangeEventHandler InputChange;
		/// <summary>
		/// Calls each subscriber separately and marshals through Invoke when the target is an
		/// ISynchronizeInvoke that needs it; an exception in one handler is caught and dropped so
		/// the rest still run.
		/// </summary>
		protected virtual void OnInputChange(InputChangeEventArgs e){
			if(InputChange != null){
				foreach(InputChangeEventHandler ev in InputChange.GetInvocationList()){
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

		public delegate void MotorChangeEventHandler(Object sender, MotorChangeEventArgs e);
		public event MotorChangeEventHandler MotorChange;
		protected virtual void OnMotorChange(MotorChangeEventArgs e){
			if(MotorChange != null){
				foreach(MotorChangeEventHandler ev in MotorChange.GetInvocationList()){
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

		private int numMotors = 0;
		private int numInputs = 0;
		/// <summary>
		/// Sized for four inputs and two motors; gotData loops up to the counts set by init, so
		/// those counts must stay within these lengths.
		/// </summary>
		private bool[] inputStates = new bool[4];
		private int[] motorPWMCurrent = new int[2];
		private int[] motorAcceleration = new int[2];

		/// <summary>
		/// Acceleration defaults to 10 for both motors only in this local cache; nothing is sent to
		/// the device.
		/// </summary>
		public PhidgetMotorControl(){
			for(int i =0;i<2;i++){
				this.motorAcceleration[i] = 10;
			}
		}

		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			this.password = pass;

			// If the base open fails, it returns 1 without writing anything or starting the
			// thread.
			if(base.OpenRemote(serverSerial, port)!=0) return 1;
			
			sw.WriteLine("1,11,"+serialNumber);
		
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;

		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if(base.OpenRemoteIP(ip, port)!=0) return 1;
			
			sw.WriteLine("1,11,"+serialNumber);
		
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;

		}


		public int GetNumMotors(){
			return this.numMotors;
		}
		
		public int GetNumInputs(){
			return this.numInputs;
		}
		
		public bool GetInputState(int Index){

			return this.inputStates[Index];
		}

		public int GetAcceleration(int Index){

			return this.motorAcceleration[Index];
		}

		public int GetMotorSpeed(int Index){

			return this.motorPWMCurrent[Index];
		}

		public void SetAcceleration(int Index, int newVal){
			sw.WriteLine("3,"+Index+",1,"+newVal);
			this.motorAcceleration[Index] = newVal;
		}
		
		/// <summary>
		/// Unlike SetAcceleration, this leaves the cache alone, so GetMotorSpeed changes only when
		/// gotData receives the reported value.
		/// </summary>
		public void SetMotorSpeed(int Index, int newVal){
			sw.WriteLine("3,"+Index+",0,"+newVal);
		}
		

		protected override void init(String[] dataArray){
			int val = int.Parse(dataArray[2]);
			this.numMotors = Constants.Phid_Device_Def[val, 3];
			this.numInputs = Constants.Phid_Device_Def[val, 4];
		}

		protected override void gotData(String[] dataArray){
			bool tempinputState;
			
			int i;
			for(i=0;i<this.numInputs;i++){
				// dataArray[1] holds one character per input, read by position: with input string
				// "0100", input 1 comes from the second character.
				tempinputState =getBoolean(dataArray[1].Substring(i,1));
				// The event fires before the cache is updated, so a handler calling
				// GetInputState(i) still sees the previous state.
				if(tempinputState != inputStates[i]){
					OnInputChange(new InputChangeEventArgs(i, tempinputState));
				}
				inputStates[i] = tempinputState;
				
			}

			int tempMotorPWMCurrent;
			for(i=0;i<this.numMotors;i++){


				tempMotorPWMCurrent = int.Parse(dataArray[2+i]);
				if(tempMotorPWMCurrent != this.motorPWMCurrent[i]){
					OnMotorChange(new MotorChangeEventArgs(i, tempMotorPWMCurrent));
				}
				this.motorPWMCurrent[i] = tempMotorPWMCurrent;
			}
		}
	}
}
