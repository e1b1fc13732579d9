// Stand-in, not this project's code: the board classes of GroupLab.Phidgets, with the members
// that the connector calls.
using System;

namespace GroupLab.Phidgets
{
	public class InterfaceKit : Phidget
	{
		public event BitStateChangeEventHandler InputChange;
		public event BitStateChangeEventHandler OutputChange;
		public event IndexSensorChangeEventHandler SensorChange;

		public BoardCollection<BitState> Inputs
		{
			get { return new BoardCollection<BitState>(PhidgetDevice, "input", i => new BitState(PhidgetDevice, "input", i)); }
		}

		public BoardCollection<BitState> Outputs
		{
			get { return new BoardCollection<BitState>(PhidgetDevice, "output", i => new BitState(PhidgetDevice, "output", i)); }
		}

		public BoardCollection<Sensor> Sensors
		{
			get { return new BoardCollection<Sensor>(PhidgetDevice, "sensor", i => new Sensor(PhidgetDevice, i)); }
		}

		internal override void OnChange(string kind, int index, object value)
		{
			Raise(delegate
			{
				if (kind == "input" && InputChange != null)
					InputChange(this, new BitStateChangeEventArgs(index, (bool)value));
				else if (kind == "output" && OutputChange != null)
					OutputChange(this, new BitStateChangeEventArgs(index, (bool)value));
				else if (kind == "sensor" && SensorChange != null)
					SensorChange(this, new IndexSensorChangeEventArgs(index, (int)value));
			});
		}
	}

	public class Sensor : BoardItem
	{
		internal Sensor(PhidgetDevice device, int index) : base(device, index)
		{
		}

		public int Value
		{
			get { return (int)device.Get("sensor", index, 0); }
		}
	}

	public class RFIDTagEventArgs : EventArgs
	{
		private string tag;

		public RFIDTagEventArgs(string tag)
		{
			this.tag = tag;
		}

		public string Tag { get { return tag; } }
	}

	public delegate void RFIDTagEventHandler(object sender, RFIDTagEventArgs e);

	public class RFID : Phidget
	{
		public event BitStateChangeEventHandler OutputChange;
		public event RFIDTagEventHandler Tag;

		public BoardCollection<BitState> Outputs
		{
			get { return new BoardCollection<BitState>(PhidgetDevice, "output", i => new BitState(PhidgetDevice, "output", i)); }
		}

		internal override void OnChange(string kind, int index, object value)
		{
			Raise(delegate
			{
				if (kind == "output" && OutputChange != null)
					OutputChange(this, new BitStateChangeEventArgs(index, (bool)value));
				else if (kind == "tag" && Tag != null)
					Tag(this, new RFIDTagEventArgs((string)value));
			});
		}
	}

	public class ServoEventArgs : EventArgs
	{
		private int index;
		private float position;

		public ServoEventArgs(int index, float position)
		{
			this.index = index;
			this.position = position;
		}

		public int Index { get { return index; } }
		public float Position { get { return position; } }
	}

	public delegate void ServoEventHandler(object sender, ServoEventArgs e);

	public class ServoMotor : BoardItem
	{
		internal ServoMotor(PhidgetDevice device, int index) : base(device, index)
		{
		}

		public float Position
		{
			get { return (float)device.Get("position", index, 0f); }
			set { device.Set("position", index, value, 0f, true); }
		}
	}

	public class Servo : Phidget
	{
		public event ServoEventHandler PositionChange;

		public BoardCollection<ServoMotor> Motors
		{
			get { return new BoardCollection<ServoMotor>(PhidgetDevice, "position", i => new ServoMotor(PhidgetDevice, i)); }
		}

		internal override void OnChange(string kind, int index, object value)
		{
			Raise(delegate
			{
				if (PositionChange != null)
					PositionChange(this, new ServoEventArgs(index, (float)value));
			});
		}
	}

	public class TextLCD : Phidget
	{
		public string Display
		{
			get { return (string)PhidgetDevice.Get("display", 0, ""); }
			set { PhidgetDevice.Set("display", 0, value, "", true); }
		}

		public bool Backlight
		{
			get { return (bool)PhidgetDevice.Get("backlight", 0, false); }
			set { PhidgetDevice.Set("backlight", 0, value, false, true); }
		}

		public bool CursorBlink
		{
			get { return (bool)PhidgetDevice.Get("cursorblink", 0, false); }
			set { PhidgetDevice.Set("cursorblink", 0, value, false, true); }
		}

		public int NumColumns
		{
			get { return PhidgetDevice.Count("columns"); }
		}

		public int NumRows
		{
			get { return PhidgetDevice.Count("rows"); }
		}
	}

	public class EncoderPositionChangeEventArgs : EventArgs
	{
		private int index;
		private int position;
		private int time;

		public EncoderPositionChangeEventArgs(int index, int position, int time)
		{
			this.index = index;
			this.position = position;
			this.time = time;
		}

		public int Index { get { return index; } }
		public int Position { get { return position; } }
		public int Time { get { return time; } }
	}

	public delegate void EncoderPositionChangeEventHandler(object sender, EncoderPositionChangeEventArgs e);

	public class EncoderInput : BoardItem
	{
		internal EncoderInput(PhidgetDevice device, int index) : base(device, index)
		{
		}

		public int Position
		{
			get { return (int)device.Get("encoder", index, 0); }
		}
	}

	public class Encoder : Phidget
	{
		public event BitStateChangeEventHandler InputChange;
		public event EncoderPositionChangeEventHandler PositionChange;

		public BoardCollection<EncoderInput> Encoders
		{
			get { return new BoardCollection<EncoderInput>(PhidgetDevice, "encoder", i => new EncoderInput(PhidgetDevice, i)); }
		}

		public BoardCollection<BitState> Inputs
		{
			get { return new BoardCollection<BitState>(PhidgetDevice, "input", i => new BitState(PhidgetDevice, "input", i)); }
		}

		internal override void OnChange(string kind, int index, object value)
		{
			int time = (int)PhidgetDevice.Get("time", index, 0);
			Raise(delegate
			{
				if (kind == "input" && InputChange != null)
					InputChange(this, new BitStateChangeEventArgs(index, (bool)value));
				else if (kind == "encoder" && PositionChange != null)
					PositionChange(this, new EncoderPositionChangeEventArgs(index, (int)value, time));
			});
		}
	}

	public class Motor : BoardItem
	{
		internal Motor(PhidgetDevice device, int index) : base(device, index)
		{
		}

		public int Speed
		{
			get { return (int)device.Get("speed", index, 0); }
		}

		public int Acceleration
		{
			get { return (int)device.Get("acceleration", index, 0); }
		}
	}

	public class MotorControl : Phidget
	{
		public event BitStateChangeEventHandler InputChange;
		public event IndexSensorChangeEventHandler MotorChange;
		public event IndexSensorChangeEventHandler TorqueChange;

		public BoardCollection<Motor> Motors
		{
			get { return new BoardCollection<Motor>(PhidgetDevice, "speed", i => new Motor(PhidgetDevice, i)); }
		}

		public BoardCollection<BitState> Inputs
		{
			get { return new BoardCollection<BitState>(PhidgetDevice, "input", i => new BitState(PhidgetDevice, "input", i)); }
		}

		internal override void OnChange(string kind, int index, object value)
		{
			Raise(delegate
			{
				if (kind == "input" && InputChange != null)
					InputChange(this, new BitStateChangeEventArgs(index, (bool)value));
				else if (kind == "speed" && MotorChange != null)
					MotorChange(this, new IndexSensorChangeEventArgs(index, (int)value));
				else if (kind == "torque" && TorqueChange != null)
					TorqueChange(this, new IndexSensorChangeEventArgs(index, (int)value));
			});
		}
	}
}
