// Stand-in, not this project's code: the bus of the boards plugged into this machine. It follows
// the text file that the environment variable PHIDGETS_BUS names: the lines already there and
// the lines appended later, in order, one event each. Without PHIDGETS_BUS no board attaches.
//   attach <Name> <serial> <version> <counts...>   (PhidgetInterfaceKit inputs outputs sensors;
//       PhidgetRFID outputs; PhidgetServo motors; PhidgetTextLCD rows columns; PhidgetEncoder
//       encoders inputs; PhidgetMotorControl motors inputs; other names none)
//   detach <serial>          input <serial> <index> <0|1>     sensor <serial> <index> <value>
//   tag <serial> <text>      position <serial> <index> <position> <time>
//   motor <serial> <index> <speed>     torque <serial> <index> <value>     error <text>
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GroupLab.Phidgets.Interop
{
	internal delegate void BusEventHandler(string what, PhidgetDevice device, string text);

	internal class Bus
	{
		private static Hashtable buses = new Hashtable();
		private Hashtable devices = new Hashtable();
		private string path;

		/// <summary>Raised with "attach", "detach" or "error".</summary>
		public event BusEventHandler Event;

		/// <summary>The bus of the file PHIDGETS_BUS names now, followed from its first use on.</summary>
		public static Bus Current()
		{
			string path = Environment.GetEnvironmentVariable("PHIDGETS_BUS");
			if (path == null || path == "")
				return null;
			lock (buses)
			{
				Bus bus = (Bus)buses[path];
				if (bus == null)
				{
					bus = new Bus();
					bus.path = path;
					buses[path] = bus;
					Thread thread = new Thread(new ThreadStart(bus.Follow));
					thread.IsBackground = true;
					thread.Start();
				}
				return bus;
			}
		}

		/// <summary>
		/// The boards attached now; the caller locks the bus to subscribe without missing one.
		/// </summary>
		public PhidgetDevice[] Attached()
		{
			ArrayList list = new ArrayList();
			lock (devices)
			{
				foreach (PhidgetDevice device in devices.Values)
				{
					if (device.Attached)
						list.Add(device);
				}
			}
			return (PhidgetDevice[])list.ToArray(typeof(PhidgetDevice));
		}

		private void Follow()
		{
			while (!File.Exists(path))
				Thread.Sleep(200);
			using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
			{
				string pending = "";
				while (true)
				{
					string line = reader.ReadLine();
					if (line == null)
					{
						Thread.Sleep(100);
						continue;
					}
					// A line still being written comes back without its end: wait for the rest.
					pending += line;
					if (reader.EndOfStream && !EndsWithNewline())
						continue;
					try
					{
						lock (this)
						{
							Apply(pending.Trim());
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine("PHIDGETS_BUS: bad line '" + pending + "': " + ex.Message);
					}
					pending = "";
				}
			}
		}

		private bool EndsWithNewline()
		{
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
			{
				if (stream.Length == 0)
					return true;
				stream.Seek(-1, SeekOrigin.End);
				return stream.ReadByte() == '\n';
			}
		}

		private void Apply(string line)
		{
			if (line == "")
				return;
			string[] f = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			CultureInfo ci = CultureInfo.InvariantCulture;
			if (f[0] == "error")
			{
				Raise("error", null, line.Substring(5).Trim());
				return;
			}
			int serial = int.Parse(f[f[0] == "attach" ? 2 : 1], ci);
			PhidgetDevice device;
			lock (devices)
			{
				device = (PhidgetDevice)devices[serial];
			}
			switch (f[0])
			{
				case "attach":
					if (device == null)
					{
						int[] counts = new int[f.Length - 4];
						for (int i = 0; i < counts.Length; i++)
							counts[i] = int.Parse(f[i + 4], ci);
						device = new PhidgetDevice(f[1], serial, float.Parse(f[3], ci), counts);
						lock (devices)
						{
							devices[serial] = device;
						}
					}
					device.Attached = true;
					Raise("attach", device, null);
					return;
				case "detach":
					device.Attached = false;
					Raise("detach", device, null);
					return;
				case "input":
					device.Set("input", int.Parse(f[2], ci), f[3] == "1", false, false);
					return;
				case "sensor":
					device.Set("sensor", int.Parse(f[2], ci), int.Parse(f[3], ci), 0, false);
					return;
				case "tag":
					device.Set("tag", 0, line.Substring(line.IndexOf(f[1]) + f[1].Length).Trim(), "", false);
					return;
				case "position":
					device.Set("time", int.Parse(f[2], ci), int.Parse(f[4], ci), 0, false);
					device.Set("encoder", int.Parse(f[2], ci), int.Parse(f[3], ci), 0, false);
					return;
				case "motor":
					device.Set("speed", int.Parse(f[2], ci), int.Parse(f[3], ci), 0, false);
					return;
				case "torque":
					device.Set("torque", int.Parse(f[2], ci), int.Parse(f[3], ci), 0, false);
					return;
			}
			throw new FormatException("unknown line");
		}

		private void Raise(string what, PhidgetDevice device, string text)
		{
			BusEventHandler handler = Event;
			if (handler != null)
				handler(what, device, text);
		}
	}
}
