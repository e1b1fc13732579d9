// Stand-in, not this project's code: boards plugged into this machine (GroupLab.Phidgets). These
// machines have no boards; they come from the text file that PHIDGETS_BUS names (see Bus.cs).
using System;
using System.Collections;

namespace GroupLab.Phidgets
{
	/// <summary>
	/// One board on the bus: its name, serial, version, counts and values. Values start at 0,
	/// false and "", and change by the bus's lines or by the program's writes.
	/// </summary>
	public class PhidgetDevice
	{
		private string name;
		private int serialNumber;
		private float version;
		private bool attached;
		private Hashtable counts = new Hashtable();
		private Hashtable values = new Hashtable();

		/// <summary>Raised with the value's kind, index and new value when it really changes.</summary>
		internal event ValueChangeHandler Changed;

		internal PhidgetDevice(string name, int serialNumber, float version, int[] counts)
		{
			this.name = name;
			this.serialNumber = serialNumber;
			this.version = version;
			string[] kinds;
			switch (name)
			{
				case "PhidgetInterfaceKit": kinds = new string[] { "input", "output", "sensor" }; break;
				case "PhidgetRFID": kinds = new string[] { "output" }; break;
				case "PhidgetServo": kinds = new string[] { "position" }; break;
				case "PhidgetTextLCD": kinds = new string[] { "rows", "columns" }; break;
				case "PhidgetEncoder": kinds = new string[] { "encoder", "input" }; break;
				case "PhidgetMotorControl": kinds = new string[] { "speed", "input" }; break;
				default: kinds = new string[0]; break;
			}
			for (int i = 0; i < kinds.Length; i++)
				this.counts[kinds[i]] = i < counts.Length ? counts[i] : 0;
		}

		public string Name { get { return name; } }
		public int SerialNumber { get { return serialNumber; } }
		public float Version { get { return version; } }

		public bool Attached
		{
			get { return attached; }
			internal set { attached = value; }
		}

		internal int Count(string kind)
		{
			return counts.ContainsKey(kind) ? (int)counts[kind] : 0;
		}

		internal object Get(string kind, int index, object initial)
		{
			lock (values)
			{
				object value = values[kind + "/" + index];
				return value != null ? value : initial;
			}
		}

		/// <summary>
		/// Stores a value; a write of the program is printed, as a board takes it. The change is
		/// raised only when the value differs.
		/// </summary>
		internal void Set(string kind, int index, object value, object initial, bool written)
		{
			lock (values)
			{
				if (object.Equals(Get(kind, index, initial), value))
					return;
				values[kind + "/" + index] = value;
			}
			if (written)
				Console.WriteLine(name + " " + serialNumber + ": " + kind + "/" + index + " set to " + value);
			ValueChangeHandler handler = Changed;
			if (handler != null)
				handler(kind, index, value);
		}
	}

	internal delegate void ValueChangeHandler(string kind, int index, object value);
}
