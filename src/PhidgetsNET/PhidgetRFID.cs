/*
 * RFID reader handle with digital outputs, built on the Phidget base. Opening writes an open line
 * for the serial number and starts base.run on a new thread. init reads the output count. Each
 * gotData refreshes the cached output states and, when a tag field is present, records the tag and
 * raises Tag to subscribers.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;

namespace PhidgetsNET {
	/// <summary>
	/// Summary description for PhidgetRFID.
	/// </summary>
	public class PhidgetRFID : Phidget{
		
		public delegate void TagEventHandler(object sender, TagEventArgs e);
		public event TagEventHandler Tag;
		protected virtual void OnTag(TagEventArgs e){
			if(Tag != null){
				foreach(TagEventHandler ev in Tag.GetInvocationList()){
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

		private int numOutputs = 0;
		private bool[] outputStates = new bool[4];
		private string lastTag = "";
		
		public PhidgetRFID(){
			for(int i = 0; i <4; i++){
				outputStates[i] = false;
			}
		}

		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass){
			this.password = pass;

			if(base.OpenRemote(serverSerial, port)!=0) return 1;
			
			sw.WriteLine("1,7,"+serialNumber);
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;
		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass){
			this.password = pass;

			if(base.OpenRemoteIP(ip, port)!=0) return 1;
			
			sw.WriteLine("1,7,"+serialNumber);
			Thread newThread = new Thread(new ThreadStart(base.run));
			newThread.Start();
			
			return 0;
		}

		public int GetNumOutputs(){
			return this.numOutputs;
		}

		public bool GetOutputState(int Index){
			return outputStates[Index];
		}

		/// <summary>
		/// Writes 1 or 0 for the new state and updates the cache at once; the next gotData
		/// overwrites it with the reported state.
		/// </summary>
		public void SetOutputState(int Index, bool newVal){
			int temp = 0;
			if(newVal == true) temp =1;
			sw.WriteLine("3,"+Index+","+temp);
			outputStates[Index] = newVal;
		}

		public string GetLastTag(){
			return this.lastTag;
		}

		protected override void init(String[] dataArray){
			int val = int.Parse(dataArray[2]);

			//definition fields
			numOutputs = Constants.Phid_Device_Def[val, 3];

		}

		protected override void gotData(String[] dataArray){
			for(int i=0;i<numOutputs;i++){
				outputStates[i] = getBoolean(dataArray[1].Substring(i,1));
			}

			// Only a three-field message carries a tag, in dataArray[2]; lastTag is set before
			// OnTag, so handlers calling GetLastTag see the new value.
			if(dataArray.Length == 3){
				this.lastTag = dataArray[2];
				OnTag(new TagEventArgs(this.lastTag));
			}
		}
		


		
	}
}
