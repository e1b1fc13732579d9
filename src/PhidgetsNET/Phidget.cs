/*
 * Connects to a remote phidget server and turns its line-based text protocol into device state and
 * events. A UDP broadcast (OpenRemote) or a given address (OpenRemoteIP) leads to initNet, which
 * opens the TCP stream with its reader and writer. Subclasses then send their attach request and
 * start run on a worker thread. run reads one comma-separated line at a time, answers the
 * authentication challenge, records the device's identity on attach, and passes device data to the
 * virtual init and gotData hooks that subclasses override. Attach, Detach and Error are raised on
 * that reading thread, and Close ends the connection.
 */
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
        /// <summary>
        /// Combined with the server's seed when run answers the authentication challenge, so it
        /// must be set before the connection is opened.
        /// </summary>
        protected String password;

		public event AttachEventHandler Attach;
		protected virtual void OnAttach(AttachEventArgs e)
		{
			AttachEventHandler handler = Attach;
			if(null != handler)
            {
                // Each handler is called separately. A handler whose target is an
                // ISynchronizeInvoke that needs a thread switch, such as a control, runs on that
                // object's thread through Invoke. An exception from any handler is swallowed, so
                // the remaining handlers still run and the read loop in run keeps going.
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
                // Delivered the same way as Attach: marshalled where the target needs it, with
                // handler failures ignored.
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


		/// <summary>
		/// Set true only when the server reports the device as attached; cleared by Close or
		/// SetAttached.
		/// </summary>
		protected bool attached = false;

		protected TcpClient client;
		protected NetworkStream ns;
		protected StreamReader sr;
		protected StreamWriter sw;

		protected int ServerID;
		protected int Port;
		protected string IPAddr;

		/// <summary>
		/// Finds a server over UDP. It sends " ," plus the serial and a line feed (serial 12345
		/// gives " ,12345\n") and waits for a single reply. It returns 0 once a TCP connection to
		/// the replying host on the same port is open, and 1 otherwise. A serial of -1 accepts any
		/// replying server.
		/// </summary>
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
				// An unset or empty variable falls back to the default broadcast target.
				IPAddress broad = IPAddress.Parse(broadcastAddress != null && broadcastAddress != "" ? broadcastAddress : "255.255.255.255");

				IPEndPoint EPbroad = new IPEndPoint(broad, port);
				EndPoint EPremote = EPbroad;

				sock.SendTo(outBuffer, EPbroad);
				// A timeout or socket failure here throws SocketException, which the handler below
				// turns into a return of 1.
				sock.ReceiveFrom(inBuffer, 0, inBuffer.Length, SocketFlags.None, ref EPremote);			//ref - pass the address of EPremote variable

				// A reply is accepted only if its first byte is 33; the serial is read from the
				// text after the reply's first two characters.
				if (inBuffer[0] == 33)
				{
					String retStr = System.Text.Encoding.ASCII.GetString(inBuffer, 0, inBuffer.Length);
					int retSerial = int.Parse(retStr.Substring(2).Trim());
					if (retSerial == serial || serial == -1)
					{
						// The sender endpoint prints as address:port, so the part before the colon
						// is the host to connect to.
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

		/// <summary>
		/// Opens the TCP connection plus the reader and writer that run and the subclasses share.
		/// IPAddr and Port are recorded only after every step succeeds; any failure returns 1
		/// instead of throwing.
		/// </summary>
		private int initNet(string ip, int port)
		{
			try
			{
				client = new TcpClient(ip, port);

				ns = client.GetStream();
				sr = new StreamReader(ns);
				sw = new StreamWriter(ns);
				// With AutoFlush, each command is sent as soon as WriteLine returns, and "\n" ends
				// every outgoing line with a single line feed.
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

		/// <summary>
		/// attached is cleared first, so it reads false even if closing fails. Detach is raised
		/// only when all four closes succeed. If no connection was ever opened, the null stream
		/// throws; that is caught and logged, and no Detach follows.
		/// </summary>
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

		
		/// <summary>
		/// Hook that receives the fields of an attach (state 1) or state-5 message so a subclass
		/// can read device details; empty here.
		/// </summary>
		protected virtual void init(String[] dataArray)
		{

		}

		/// <summary>
		/// Hook for data lines: code 16, or device states 3 and 4. Empty here.
		/// </summary>
		protected virtual void gotData(String[] dataArray)
		{

		}
		
		/// <summary>
		/// Blocking read loop meant for a worker thread. It runs until the server closes the
		/// stream, a read fails, the device detaches, or an error line arrives, and every exit
		/// closes the connection. The first comma-separated field of each line chooses the action.
		/// </summary>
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

						// Seed and password are concatenated before hashing: seed 42 with password
						// abc hashes the text "42abc". A null password adds nothing, so only the
						// seed is hashed. The lowercase hex hash is sent back as "8," followed by
						// the hex.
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
								// Field 2 selects a row of Phid_Device_Def, whose column 0 picks
								// the name in Phid_DeviceName. Fields 3 and 4 are the version and
								// the serial.
								deviceType = Constants.Phid_DeviceName[Constants.Phid_Device_Def[int.Parse(dataArray[2]), 0]];
								deviceVersion = int.Parse(dataArray[3]);
								serialNumber = int.Parse(dataArray[4]);
								// attached is set and init runs before OnAttach. Attach handlers
								// therefore already see IsAttached true and subclass state, such
								// as the axis count, filled in.
								attached = true;
								init(dataArray);
								OnAttach(new AttachEventArgs(this));
								break;
							case 2:	//detached
								// Returns right after Close, so the Close after the loop is not
								// reached a second time.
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
								// Server error 1 maps to description and code 1, and error 2 to
								// description and code 10. Both raise Error first, then close and
								// stop reading.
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
			
			// Reached only when the loop breaks, which happens at end of stream or after a read
			// failure.
			Close();
		}

		
		/// <summary>
		/// These setters fill identity and server fields without a connection; run overwrites the
		/// device fields on attach.
		/// </summary>
		public void setDeviceType(String type)
		{
			this.deviceType = type;
		}

		public void setDeviceVersion(int version)
		{
			this.deviceVersion = version;
		}

		public void setSerialNumber(int serial)
		{
			this.serialNumber = serial;
		}

		public void setServerAddress(string address)
		{
			this.IPAddr = address;
		}

		public void setServerPort(int port)
		{
			this.Port = port;
		}

		public void setServerID(int id)
		{
			this.ServerID = id;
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
			// Device types are compared with String.Equals, so two null types count as equal.
			Phidget comparable = comp as Phidget;
			if (comparable != null && comparable.GetSerialNumber() == this.serialNumber && String.Equals(comparable.GetDeviceType(), this.deviceType)
					&& comparable.GetDeviceVersion() == this.deviceVersion)
				return true;

			return false;
		}

		// gets the boolean value of a data string
		protected bool getBoolean(String data)
		{
			// Only "1" yields true; "0", "?" and any other text give false.
			if (data.Equals("?"))
				return false;
			if (data.Equals("1"))
				return true;
			if (data.Equals("0"))
				return false;
			return false;
		}


		/// <summary>
		/// Writes each byte as two lowercase hex digits, high nibble first: 0x3F becomes "3f", so a
		/// 16-byte hash becomes 32 characters. Null or empty input returns null.
		/// </summary>
		private static string byteArrayToHexString(byte[] bytes)
		{
			byte ch = 0x00;
			int i = 0;

			if (bytes == null || bytes.Length <= 0)
				return null;
			string[] pseudo = { "0", "1", "2",
					"3", "4", "5", "6", "7", "8",
					"9", "a", "b", "c", "d", "e",
					"f"};

			string output = "";

			while (i < bytes.Length)
			{
				// Masking with 0xF0 and shifting right by 4 leaves the high nibble (0 to 15) as
				// the index into pseudo; the second lookup uses the low nibble.
				ch = (byte)(bytes[i] & 0xF0);
				ch >>= 4;
				ch = (byte)(ch & 0x0F);
				output += pseudo[ch];
				ch = (byte)(bytes[i] & 0x0F);
				output += pseudo[ch];
				i++;
			}
			return output;
		}

	}

}
