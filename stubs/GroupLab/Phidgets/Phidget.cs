// Stand-in, not this project's code: what the board classes of GroupLab.Phidgets share.
using System;
using System.Threading;

namespace GroupLab.Phidgets
{
	public class BitStateChangeEventArgs : EventArgs
	{
		private int index;
		private bool value;

		public BitStateChangeEventArgs(int index, bool value)
		{
			this.index = index;
			this.value = value;
		}

		public int Index { get { return index; } }
		public bool Value { get { return value; } }
	}

	public delegate void BitStateChangeEventHandler(object sender, BitStateChangeEventArgs e);

	public class IndexSensorChangeEventArgs : EventArgs
	{
		private int index;
		private int value;

		public IndexSensorChangeEventArgs(int index, int value)
		{
			this.index = index;
			this.value = value;
		}

		public int Index { get { return index; } }
		public int Value { get { return value; } }
	}

	public delegate void IndexSensorChangeEventHandler(object sender, IndexSensorChangeEventArgs e);

	/// <summary>
	/// A board object: set its PhidgetDevice and it holds that board's counts and values, raises
	/// Attach when the board is attached, and raises the board's change events on the thread
	/// whose SynchronizationContext was current when it was made.
	/// </summary>
	public class Phidget
	{
		private PhidgetDevice device;
		private SynchronizationContext context = SynchronizationContext.Current;

		public event EventHandler Attach;

		public PhidgetDevice PhidgetDevice
		{
			get { return device; }
			set
			{
				if (device != null)
					device.Changed -= new ValueChangeHandler(OnChange);
				device = value;
				device.Changed += new ValueChangeHandler(OnChange);
				if (device.Attached)
					Raise(delegate { if (Attach != null) Attach(this, EventArgs.Empty); });
			}
		}

		public bool Attached
		{
			get { return device != null && device.Attached; }
		}

		internal static void Post(SynchronizationContext context, SendOrPostCallback callback)
		{
			if (context != null)
				context.Post(callback, null);
			else
				callback(null);
		}

		internal void Raise(SendOrPostCallback callback)
		{
			Post(context, callback);
		}

		/// <summary>Called with each change of the board's values.</summary>
		internal virtual void OnChange(string kind, int index, object value)
		{
		}
	}

	/// <summary>One value of a board, by its index.</summary>
	public class BoardItem
	{
		internal PhidgetDevice device;
		internal int index;

		internal BoardItem(PhidgetDevice device, int index)
		{
			this.device = device;
			this.index = index;
		}
	}

	/// <summary>One of a board's inputs or outputs.</summary>
	public class BitState : BoardItem
	{
		private string kind;

		internal BitState(PhidgetDevice device, string kind, int index) : base(device, index)
		{
			this.kind = kind;
		}

		public bool State
		{
			get { return (bool)device.Get(kind, index, false); }
			set { device.Set(kind, index, value, false, true); }
		}
	}

	/// <summary>
	/// The values of one kind of a board, by index; the items are made by the board's class.
	/// </summary>
	public class BoardCollection<T>
	{
		private PhidgetDevice device;
		private string kind;
		private Func<int, T> item;

		internal BoardCollection(PhidgetDevice device, string kind, Func<int, T> item)
		{
			this.device = device;
			this.kind = kind;
			this.item = item;
		}

		public int Count
		{
			get { return device.Count(kind); }
		}

		public T this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");
				return item(index);
			}
		}
	}
}
