// Stand-in for the shared dictionary server, not this project's code. It keeps every entry that
// its clients set, sends each change to every connected client (the writer too), and prints one
// line for each change. Usage: SharedDictionaryServer.exe <port>; it listens on 127.0.0.1.
// Its protocol, plain lines of text, is described at the top of
// stubs/GroupLab/Networking/DictionaryProtocol.cs: a value can be set from a shell with
//   echo 'set /sharedphidgets/phidgetservo/1234/setservoposition/0 float 90' | nc -q1 127.0.0.1 5000
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GroupLab.Networking
{
	public class SharedDictionaryServer
	{
		private Hashtable entries = new Hashtable();
		private ArrayList writers = new ArrayList();

		public static void Main(string[] args)
		{
			int port = new SharedDictionaryServer().Listen(args.Length > 0 ? int.Parse(args[0]) : 5000);
			Console.WriteLine("Shared dictionary server listening on 127.0.0.1:" + port);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Listens on 127.0.0.1 in the background (port 0 takes a free port) and returns the port.
		/// </summary>
		public int Listen(int port)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread thread = new Thread(delegate()
			{
				while (true)
				{
					Thread serve = new Thread(new ParameterizedThreadStart(Serve));
					serve.IsBackground = true;
					serve.Start(listener.AcceptTcpClient());
				}
			});
			thread.IsBackground = true;
			thread.Start();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		private void Serve(object state)
		{
			TcpClient client = (TcpClient)state;
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.UTF8);
			StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
			writer.AutoFlush = true;
			writer.NewLine = "\n";
			try
			{
				lock (entries)
				{
					foreach (DictionaryEntry entry in entries)
						writer.WriteLine("entry " + DictionaryProtocol.Escape((string)entry.Key) + " " + entry.Value);
					writer.WriteLine("ready");
					writers.Add(writer);
				}
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] fields = line.TrimEnd('\r').Split(new char[] { ' ' }, 4);
					if (fields.Length >= 3 && fields[0] == "set")
						Set(DictionaryProtocol.Unescape(fields[1]), fields[2], fields.Length > 3 ? fields[3] : "");
					else if (fields.Length >= 2 && fields[0] == "remove")
						Remove(DictionaryProtocol.Unescape(fields[1]));
					else if (line.Trim() != "")
						Console.WriteLine("unknown message: " + line);
				}
			}
			catch (Exception)
			{
			}
			lock (entries)
			{
				writers.Remove(writer);
			}
			client.Close();
		}

		private void Set(string path, string type, string text)
		{
			// Decoding checks the value and brings a value typed from a shell to the wire's form.
			string encoded = DictionaryProtocol.Encode(DictionaryProtocol.Decode(type, text));
			lock (entries)
			{
				string verb = entries.ContainsKey(path) ? "changed" : "created";
				entries[path] = encoded;
				Console.WriteLine(verb + " " + path + " = " + encoded);
				Broadcast(verb + " " + DictionaryProtocol.Escape(path) + " " + encoded);
			}
		}

		private void Remove(string pattern)
		{
			lock (entries)
			{
				foreach (string path in new ArrayList(entries.Keys))
				{
					if (!DictionaryProtocol.Matches(pattern, path))
						continue;
					entries.Remove(path);
					Console.WriteLine("removed " + path);
					Broadcast("removed " + DictionaryProtocol.Escape(path));
				}
			}
		}

		private void Broadcast(string line)
		{
			foreach (StreamWriter writer in new ArrayList(writers))
			{
				try
				{
					writer.WriteLine(line);
				}
				catch (Exception)
				{
					writers.Remove(writer);
				}
			}
		}
	}
}
