// Stand-in, not this project's code: the manager of the boards plugged into this machine.
using System;
using System.Threading;
using GroupLab.Phidgets.Interop;

namespace GroupLab.Phidgets
{
	public class PhidgetManagerEventArgs : EventArgs
	{
		private PhidgetDevice device;

		public PhidgetManagerEventArgs(PhidgetDevice device)
		{
			this.device = device;
		}

		public PhidgetDevice Device { get { return device; } }
	}

	public delegate void PhidgetManagerEventHandler(object sender, PhidgetManagerEventArgs e);

	public class PhidgetErrorEventArgs : EventArgs
	{
		private string description;

		public PhidgetErrorEventArgs(string description)
		{
			this.description = description;
		}

		public string Description { get { return description; } }
	}

	public delegate void PhidgetErrorEventHandler(object sender, PhidgetErrorEventArgs e);

	/// <summary>
	/// While enabled, raises Attach for each board attached now and later, Detach and Error, on
	/// the thread whose SynchronizationContext was current when it was enabled.
	/// </summary>
	public class PhidgetManager
	{
		private bool enabled;
		private Bus bus;
		private SynchronizationContext context;

		public event PhidgetManagerEventHandler Attach;
		public event PhidgetManagerEventHandler Detach;
		public event PhidgetErrorEventHandler Error;

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (value == enabled)
					return;
				enabled = value;
				if (!enabled)
				{
					if (bus != null)
						bus.Event -= new BusEventHandler(bus_Event);
					return;
				}
				context = SynchronizationContext.Current;
				bus = Bus.Current();
				if (bus == null)
					return;
				lock (bus)
				{
					foreach (PhidgetDevice device in bus.Attached())
						bus_Event("attach", device, null);
					bus.Event += new BusEventHandler(bus_Event);
				}
			}
		}

		private void bus_Event(string what, PhidgetDevice device, string text)
		{
			Phidget.Post(context, delegate
			{
				if (what == "attach" && Attach != null)
					Attach(this, new PhidgetManagerEventArgs(device));
				else if (what == "detach" && Detach != null)
					Detach(this, new PhidgetManagerEventArgs(device));
				else if (what == "error" && Error != null)
					Error(this, new PhidgetErrorEventArgs(text));
			});
		}
	}
}
