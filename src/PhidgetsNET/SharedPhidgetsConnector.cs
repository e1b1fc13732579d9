using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;

namespace PhidgetsNET
{
	public class Phidget
	{
		protected int serialNumber;
		protected int deviceVersion;
		protected String deviceType;
        protected String password;

		public event AttachEventHandler Attach;
		protected virtual void OnAttach(AttachEventArgs e)
		{
			AttachEventHandler handler = Attach;
			if(null != handler)
            {
                var list = handler.GetInvocationList();
                foreach(var l in list)
                {
                    var ev = (AttachEventHandler)l;
                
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
		
		public event DetachEventHandler Detach;
		protected virtual void OnDetach(DetachEventArgs e)
		{
			DetachEventHandler handler = Detach;
			if(null != handler)
            {
                var list = handler.GetInvocationList();
                foreach(var l in list)
                {
                    var ev = (DetachEventHandler)l;
                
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

		public event ErrorEventHandler Error;
		protected virtual void OnError(ErrorEventArgs e)
		{
			ErrorEventHandler handler = Error;
			if(null != handler)
            {
                var list = handler.GetInvocationList();
                foreach(var l in list)
                {
                    var ev = (ErrorEventHandler)l;
                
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


		protected bool attached = false;

		protected TcpClient client;
		protected NetworkStream ns;
		protected StreamReader sr;
		protected StreamWriter sw;

		protected int ServerID;
		protected int Port;
		protected string IPAddr;

		protected int OpenRemote(int serial, int port)
		{
			Socket sock = null;
			try
			{

				byte[] inBuffer = new byte[40];
				string OutStr = " ," + serial + "\n";
				Byte[] outBuffer = System.Text.Encoding.ASCII.GetBytes(OutStr);
				sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				sock.EnableBroadcast = true;
				// A server that does not answer within five seconds counts as not found.
				sock.ReceiveTimeout = 5000;
				// PHIDGETS_BROADCAST_ADDRESS points the request at another address, such as 127.0.0.1.
				string broadcastAddress = Environment.GetEnvironmentVariable("PHIDGETS_BROADCAST_ADDRESS");
				IPAddress broad = IPAddress.Parse(broadcastAddress != null && broadcastAddress != "" ? broadcastAddress : "255.255.255.255");

				IPEndPoint EPbroad = new IPEndPoint(broad, port);
				EndPoint EPremote = EPbroad;

				sock.SendTo(outBuffer, EPbroad);
				sock.ReceiveFrom(inBuffer, 0, inBuffer.Length, SocketFlags.None, ref EPremote);			//ref - pass the address of EPremote variable

				if (inBuffer[0] == 33)
				{
					String retStr = System.Text.Encoding.ASCII.GetString(inBuffer, 0, inBuffer.Length);
					int retSerial = int.Parse(retStr.Substring(2).Trim());
					if (retSerial == serial || serial == -1)
					{
						String retIP = EPremote.ToString().Split(':')[0];
						sock.Close();

						return initNet(retIP, port);
					}
					else
					{
						Console.WriteLine("Got a UDP packet with the wrong serial number");
						sock.Close();
						return 1;
					}
				}
				else
				{
					Console.WriteLine("Recieved an invalid UDP packet");
					sock.Close();
					return 1;
				}

			}
			catch (SocketException)
			{
				Console.WriteLine("Problem creating UDP socket");
				if (sock != null)
					sock.Close();
				return 1;
			}
		}

		protected int OpenRemoteIP(string ip, int port)
		{
			return initNet(ip, port);
		}

		private int initNet(string ip, int port)
		{
			try
			{
				client = new TcpClient(ip, port);

				ns = client.GetStream();
				sr = new StreamReader(ns);
				sw = new StreamWriter(ns);
				sw.AutoFlush = true;
				sw.NewLine = "\n";


				this.IPAddr = ip;
				this.Port = port;
				return 0;
			}
			catch (Exception)
			{
				Console.WriteLine("Error opening socket");
				return 1;
			}
		}

		public void Close()
		{
			attached = false;
			try
			{
				ns.Close();
				sw.Close();
				sr.Close();
				client.Close();

				OnDetach(new DetachEventArgs(this));
			}
			catch (Exception)
			{
				Console.WriteLine("Error closing socket");
			}
		}

		
		protected virtual void init(String[] dataArray)
		{

		}

		protected virtual void gotData(String[] dataArray)
		{

		}
		
		public void run()
		{
			byte[] inBuffer = new byte[100];

			while (true)
			{
				String inputLine;
				try
				{
					inputLine = sr.ReadLine();
				}
				catch (Exception)
				{
					Console.WriteLine("IO error reading from socket");
					break;
				}
				if (inputLine == null)
				{
					break;
				}

				String[] dataArray = inputLine.Split(',');
				int i = int.Parse(dataArray[0]);

				switch (i)
				{
					case 14: //inital info
						long seed = long.Parse(dataArray[1]);
						ServerID = int.Parse(dataArray[2]);

						string tmpPass = seed + "" + password;

						string realPass = "";
						try
						{
							MD5 md5 = new MD5CryptoServiceProvider();
							byte[] ret = md5.ComputeHash(Encoding.ASCII.GetBytes(tmpPass));
							realPass = byteArrayToHexString(ret);
						}
						catch (Exception)
						{
							Console.WriteLine("Problem doing md5");
							return;
						}

						sw.WriteLine(8 + "," + realPass);

						break;
					case 10:
						switch (int.Parse(dataArray[1]))				//DeviceState
						{
							case 1:		//attached
								deviceType = Constants.Phid_DeviceName[Constants.Phid_Device_Def[int.Parse(dataArray[2]), 0]];
								deviceVersion = int.Parse(dataArray[3]);
								serialNumber = int.Parse(dataArray[4]);
								attached = true;
								init(dataArray);
								OnAttach(new AttachEventArgs(this));
								break;
							case 2:	//detached
								Close();
								return;
							case 3:
								gotData(dataArray);
								break;
							case 4:
								gotData(dataArray);
								break;
							case 5:
								init(dataArray);
								break;
							default:
								Console.WriteLine("Got bad device state");
								break;
						}

						break;
					case 16:
						gotData(dataArray);
						break;
					case 15:
						switch (int.Parse(dataArray[1]))
						{
							case 1:
								OnError(new ErrorEventArgs(Constants.Phid_ErrorDescriptions[1], 1));
								Close();
								return;
							case 2:
								OnError(new ErrorEventArgs(Constants.Phid_ErrorDescriptions[10], 10));
								Close();
								return;
							default:
								Console.WriteLine("Got bad error");
								break;
						}
						break;
					default:
						Console.WriteLine("Got bad data");
						break;
				}
			}
			
			Close();
		}

		
		public void setDeviceType(String string1)
		{
			this.deviceType = string1;
		}

		public void setDeviceVersion(int i)
		{
			this.deviceVersion = i;
		}

		public void setSerialNumber(int i)
		{
			this.serialNumber = i;
		}

		public void setServerAddress(string i)
		{
			this.IPAddr = i;
		}

		public void setServerPort(int i)
		{
			this.Port = i;
		}

		public void setServerID(int i)
		{
			this.ServerID = i;
		}
		
		public int GetSerialNumber()
		{
			return this.serialNumber;
		}

		public int GetDeviceVersion()
		{
			return this.deviceVersion;
		}

		public bool IsAttached()
		{
			return attached;
		}

		public int GetServerPort()
		{
			return this.Port;
		}

		public int GetServerID()
		{
			return this.ServerID;
		}

		public string GetServerAddress()
		{
			return this.IPAddr;
		}


		public void SetAttached(bool set)
		{
			this.attached = set;
		}


		
		public string GetDeviceType()
		{
			return this.deviceType;
		}

		//* returns true if the attributes of both phidgets are the same
		public override bool Equals(Object comp)
		{
			Phidget comparable = comp as Phidget;
			if (comparable != null && comparable.GetSerialNumber() == this.serialNumber && String.Equals(comparable.GetDeviceType(), this.deviceType)
					&& comparable.GetDeviceVersion() == this.deviceVersion)
				return true;

			return false;
		}

		// gets the boolean value of a data string
		protected bool getBoolean(String data)
		{
			if (data.Equals("?"))
				return false;
			if (data.Equals("1"))
				return true;
			if (data.Equals("0"))
				return false;
			return false;
		}


		private static string byteArrayToHexString(byte[] in1)
		{
			byte ch = 0x00;
			int i = 0;

			if (in1 == null || in1.Length <= 0)
				return null;
			string[] pseudo = { "0", "1", "2",
					"3", "4", "5", "6", "7", "8",
					"9", "a", "b", "c", "d", "e",
					"f"};

			string output = "";

			while (i < in1.Length)
			{
				ch = (byte)(in1[i] & 0xF0);
				ch >>= 4;
				ch = (byte)(ch & 0x0F);
				output += pseudo[ch];
				ch = (byte)(in1[i] & 0x0F);
				output += pseudo[ch];
				i++;
			}
			return output;
		}

	}

}
namespace PhidgetsNET
{
	public class PhidgetAccelerometer : Phidget
	{
		private int numAxis = 0;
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
			sw.WriteLine(1 + "," + 17 + "," + serialNumber);

			Thread thread = new Thread(new System.Threading.ThreadStart(run));
			thread.Start();


			return 0;
		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			this.password = pass;

			if (OpenRemoteIP(ip, port) != 0)
				return 1;
			sw.WriteLine(1 + "," + 17 + "," + serialNumber);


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
			numAxis = Constants.Phid_Device_Def[deviceID, 3];

		}

		protected override void gotData(string[] dataArray)
		{
			double acceleration;

			for (int i = 0; i < numAxis; i++)
			{
				acceleration = double.Parse(dataArray[1 + i], System.Globalization.CultureInfo.InvariantCulture);

				if (acceleration <= (axisLastTrigger[i] - axisChangeTrigger[i]) || acceleration >= (axisLastTrigger[i] + axisChangeTrigger[i]))
				{
					OnAccelerationChange(new AccelerationChangeEventArgs(i, acceleration));
					axisLastTrigger[i] = acceleration;
				}
				axis[i] = acceleration;
			}
		}
	}
}
