// Stand-in for the device server that PhidgetsNET talks to, not this project's code. It speaks the
// protocol as PhidgetsNET reads and writes it, with PhidgetsNET's Constants and NETWORK_COMMANDS.
// Usage: PhidgetWebServer.exe <port> <password> <server serial>; it listens on 127.0.0.1 (TCP,
// and UDP on the same port for OpenRemote). Devices come as lines on standard input (it stops at
// the end of its input):
//   attach <row> <serial> <version>   a device of row <row> of Constants.Phid_Device_Def
//   detach <serial>
//   data <serial> <fields>            sends "16,<fields>" to every client that opened the serial
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using PhidgetsNET;

namespace PhidgetWebServer
{
	public class PhidgetWebServer
	{
		private const int MANAGER_ROW = 0;
		private const int MANAGER_VERSION = 100;

		private string password;
		private int serverSerial;
		private Hashtable devices = new Hashtable();
		private ArrayList clients = new ArrayList();
		private Random random = new Random();

		/// <summary>An opened client: the serial it opened, or the server's for a manager.</summary>
		private class Client
		{
			public StreamWriter Writer;
			public int Serial;
			public bool Manager;
		}

		public PhidgetWebServer(string password, int serverSerial)
		{
			this.password = password;
			this.serverSerial = serverSerial;
		}

		public static void Main(string[] args)
		{
			PhidgetWebServer server = new PhidgetWebServer(args[1], int.Parse(args[2]));
			server.Listen(int.Parse(args[0]));
			Console.WriteLine("Device server " + args[2] + " listening on 127.0.0.1:" + args[0]);
			string line;
			while ((line = Console.ReadLine()) != null)
				server.Command(line);
		}

		/// <summary>Listens on 127.0.0.1, TCP and UDP, in the background.</summary>
		public void Listen(int port)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Background(delegate
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					Background(delegate { Serve(client); });
				}
			});
			UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
			Background(delegate
			{
				while (true)
				{
					IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
					string request = Encoding.ASCII.GetString(udp.Receive(ref remote)).Trim();
					int serial;
					if (request.StartsWith(",") && int.TryParse(request.Substring(1), out serial) && (serial == serverSerial || serial == -1))
					{
						byte[] answer = Encoding.ASCII.GetBytes(("! " + serverSerial).PadRight(40));
						udp.Send(answer, answer.Length, remote);
					}
				}
			});
		}

		private static void Background(ThreadStart start)
		{
			Thread thread = new Thread(start);
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>Takes one line of the standard input.</summary>
		public void Command(string line)
		{
			string[] f = line.Trim().Split(new char[] { ' ' }, 3);
			lock (clients)
			{
				if (f[0] == "attach" && f.Length == 3)
				{
					string[] more = f[2].Split(' ');
					int row = int.Parse(f[1]);
					int serial = int.Parse(more[0]);
					devices[serial] = new int[] { row, int.Parse(more[1]) };
					SendManagers(NetworkUtils.NETWORK_COMMANDS.R_ATTACH, serial);
				}
				else if (f[0] == "detach" && devices.ContainsKey(int.Parse(f[1])))
				{
					int serial = int.Parse(f[1]);
					SendManagers(NetworkUtils.NETWORK_COMMANDS.R_DETACH, serial);
					devices.Remove(serial);
					SendDevice(serial, "10,2");
				}
				else if (f[0] == "data" && f.Length == 3)
				{
					SendDevice(int.Parse(f[1]), "16," + f[2]);
				}
				else
				{
					Console.WriteLine("unknown line: " + line);
				}
			}
		}

		private void SendManagers(NetworkUtils.NETWORK_COMMANDS what, int serial)
		{
			foreach (Client client in clients)
			{
				if (client.Manager)
					Send(client, "16," + (int)what + "," + DeviceFields(serial));
			}
		}

		private void SendDevice(int serial, string message)
		{
			foreach (Client client in clients)
			{
				if (!client.Manager && client.Serial == serial)
					Send(client, message);
			}
		}

		/// <summary>Type name, row, version and serial of an attached device.</summary>
		private string DeviceFields(int serial)
		{
			int[] device = (int[])devices[serial];
			return Constants.Phid_DeviceName[Constants.Phid_Device_Def[device[0], 0]] + "," + device[0] + "," + device[1] + "," + serial;
		}

		private void Send(Client client, string message)
		{
			try
			{
				client.Writer.WriteLine(message);
			}
			catch (Exception)
			{
			}
		}

		private void Serve(TcpClient tcp)
		{
			Client client = new Client();
			try
			{
				NetworkStream stream = tcp.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				client.Writer = new StreamWriter(stream, Encoding.ASCII);
				client.Writer.AutoFlush = true;
				client.Writer.NewLine = "\n";

				string[] request = reader.ReadLine().Split(',');
				client.Manager = request.Length == 1 && int.Parse(request[0]) == (int)NetworkUtils.NETWORK_COMMANDS.P_MANAGER;
				client.Serial = client.Manager ? serverSerial : int.Parse(request[2]);

				long seed = (long)(random.NextDouble() * 1000000000);
				client.Writer.WriteLine("14," + seed + "," + serverSerial);
				string answer = reader.ReadLine();
				if (answer != "8," + Md5(seed + password))
				{
					client.Writer.WriteLine("15,1");
					return;
				}
				lock (clients)
				{
					if (client.Manager)
					{
						client.Writer.WriteLine("10,1," + MANAGER_ROW + "," + MANAGER_VERSION + "," + serverSerial);
						foreach (int serial in devices.Keys)
							Send(client, "16," + (int)NetworkUtils.NETWORK_COMMANDS.R_ATTACH + "," + DeviceFields(serial));
					}
					else if (!devices.ContainsKey(client.Serial))
					{
						client.Writer.WriteLine("15,2");
						return;
					}
					else
					{
						int[] device = (int[])devices[client.Serial];
						client.Writer.WriteLine("10,1," + device[0] + "," + device[1] + "," + client.Serial);
					}
					clients.Add(client);
				}
				string line;
				while ((line = reader.ReadLine()) != null)
					Console.WriteLine(client.Serial + ": " + line);
			}
			catch (Exception)
			{
			}
			finally
			{
				lock (clients)
				{
					clients.Remove(client);
				}
				tcp.Close();
			}
		}

		private static string Md5(string text)
		{
			byte[] hash = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(text));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
