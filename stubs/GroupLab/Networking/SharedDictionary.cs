// Stand-in, not this project's code: a small client for the stand-in shared dictionary server
// (stubs/SharedDictionaryServer), with the members that the programs call. The protocol is in
// DictionaryProtocol.cs.
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GroupLab.Networking
{
	public enum ConnectionStatus
	{
		Disconnected,
		Connecting,
		Connected
	}

	/// <summary>
	/// Keeps its own copy of the dictionary. Open connects in the background and raises Opened
	/// once the server's entries are in the copy; Closed comes when the connection cannot be made,
	/// is lost or is closed. Both, and every notification, come on the client's own thread.
	/// </summary>
	public class SharedDictionary
	{
		private Hashtable entries = new Hashtable();
		private ArrayList subscriptions = new ArrayList();
		private TcpClient client;
		private StreamWriter writer;
		private ConnectionStatus status = ConnectionStatus.Disconnected;
		private string id = Guid.NewGuid().ToString();
		private string url = "";

		public event EventHandler Opened;
		public event EventHandler Closed;

		public string Url
		{
			get { return url; }
			set { url = value; }
		}

		public string Id
		{
			get { return id; }
		}

		public ConnectionStatus Status
		{
			get { return status; }
		}

		public string ConnectionType
		{
			get { return "TCP"; }
		}

		public void Open()
		{
			status = ConnectionStatus.Connecting;
			Thread thread = new Thread(new ThreadStart(Run));
			thread.IsBackground = true;
			thread.Start();
		}

		public void Close()
		{
			TcpClient c = client;
			if (c != null)
				c.Close();
		}

		public object this[string path]
		{
			get
			{
				lock (entries)
				{
					return entries[path];
				}
			}
			set
			{
				lock (entries)
				{
					entries[path] = value;
				}
				Send("set " + DictionaryProtocol.Escape(path) + " " + DictionaryProtocol.Encode(value));
			}
		}

		public bool Contains(string path)
		{
			lock (entries)
			{
				return entries.ContainsKey(path);
			}
		}

		/// <summary>
		/// Removes every key that the pattern matches, here and on the server.
		/// </summary>
		public void Remove(string pattern)
		{
			lock (entries)
			{
				foreach (string key in new ArrayList(entries.Keys))
				{
					if (DictionaryProtocol.Matches(pattern, key))
						entries.Remove(key);
				}
			}
			Send("remove " + DictionaryProtocol.Escape(pattern));
		}

		internal void AddSubscription(Subscription subscription)
		{
			lock (subscriptions)
			{
				if (!subscriptions.Contains(subscription))
					subscriptions.Add(subscription);
			}
		}

		private void Send(string line)
		{
			StreamWriter w = writer;
			if (w == null)
				return;
			try
			{
				lock (w)
				{
					w.WriteLine(line);
				}
			}
			catch (Exception)
			{
			}
		}

		private void Run()
		{
			bool opened = false;
			try
			{
				Uri uri = new Uri(url);
				client = new TcpClient(uri.Host, uri.Port);
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.UTF8);
				StreamWriter w = new StreamWriter(stream, new UTF8Encoding(false));
				w.AutoFlush = true;
				w.NewLine = "\n";
				writer = w;
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] fields = line.Split(new char[] { ' ' }, 4);
					if (fields[0] == "ready")
					{
						opened = true;
						status = ConnectionStatus.Connected;
						if (Opened != null)
							Opened(this, EventArgs.Empty);
						continue;
					}
					string path = DictionaryProtocol.Unescape(fields[1]);
					if (fields[0] == "removed")
					{
						lock (entries)
						{
							entries.Remove(path);
						}
						Notify(SubscriptionNotification.Removed, path, null);
						continue;
					}
					object value = DictionaryProtocol.Decode(fields[2], fields.Length > 3 ? fields[3] : "");
					lock (entries)
					{
						entries[path] = value;
					}
					if (fields[0] == "created")
						Notify(SubscriptionNotification.Created, path, value);
					else if (fields[0] == "changed")
						Notify(SubscriptionNotification.Changed, path, value);
				}
			}
			catch (Exception)
			{
			}
			writer = null;
			if (client != null)
				client.Close();
			client = null;
			status = ConnectionStatus.Disconnected;
			if (Closed != null)
				Closed(this, EventArgs.Empty);
		}

		private void Notify(SubscriptionNotification reason, string path, object value)
		{
			Subscription[] list;
			lock (subscriptions)
			{
				list = (Subscription[])subscriptions.ToArray(typeof(Subscription));
			}
			foreach (Subscription subscription in list)
				subscription.Notify(reason, path, value);
		}
	}

	/// <summary>
	/// Stand-in: the programs only hold a field of this type.
	/// </summary>
	public class DictionaryInspector
	{
	}
}
