/*
 * Tests each PhidgetsNET device class against a device server started on a free port with a fixed
 * password and server id. Open attaches a device of a given row and serial on the server and opens
 * the matching object on it, recording it so Dispose closes it. Data commands to the server become
 * device events, and commands the objects send are checked in the console lines the server writes.
 * The whole class runs under a German culture to show that numbers sent and parsed do not depend
 * on the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PhidgetsNET;
using Xunit;
using static System.FormattableString;

namespace Tests
{
	/// <summary>PhidgetsNET's classes against the device server stand-in.</summary>
	public class PhidgetsNETTests : IDisposable
	{
		private const string Password = "secret";
		private PhidgetWebServer.PhidgetWebServer server = new PhidgetWebServer.PhidgetWebServer(Password, 777);
		/// <summary>
		/// FreePort returns a port that was free a moment ago; the server binds it in the
		/// constructor.
		/// </summary>
		private int port = TestUtil.FreePort();
		private List<Phidget> opened = new List<Phidget>();
		private StringWriter console = TestUtil.CaptureConsole();
		private CultureInfo culture = Thread.CurrentThread.CurrentCulture;

		/// <summary>The tests and the threads they start run under a culture that writes 0,5.</summary>
		public PhidgetsNETTests()
		{
			server.Listen(port);
			// Setting the default culture as well reaches threads the library starts, not only the
			// test thread.
			CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		}

		public void Dispose()
		{
			foreach (Phidget phidget in opened)
				phidget.Close();
			// Restores both culture settings so later test classes are not run under the German
			// culture.
			CultureInfo.DefaultThreadCurrentCulture = null;
			Thread.CurrentThread.CurrentCulture = culture;
		}

		/// <summary>Attaches a device of the row and opens the object on it by IP.</summary>
		private T Open<T>(T phidget, int row, int serial) where T : Phidget
		{
			server.Command("attach " + row + " " + serial + " 100");
			opened.Add(phidget);
			// OpenRemoteIP is found by reflection on the concrete type, since each device class
			// declares its own.
			typeof(T).GetMethod("OpenRemoteIP").Invoke(phidget, new object[] { "127.0.0.1", port, serial, Password });
			Assert.True(TestUtil.Wait(() => phidget.IsAttached()));
			return phidget;
		}

		private void AssertCommand(int serial, string command)
		{
			// The server writes each received command after the serial and a colon, so this polls
			// the captured console for that text.
			Assert.True(TestUtil.Wait(() => console.ToString().Contains(serial + ": " + command)), command);
		}

		[Fact]
		public void ManagerListsAttachedDevicesAndDropsDetached()
		{
			server.Command("attach 1 11 101");
			PhidgetManager manager = new PhidgetManager();
			opened.Add(manager);
			List<string> events = new List<string>();
			manager.Attach += (s, e) => events.Add("attach " + e.getPhidget().GetSerialNumber());
			manager.Detach += (s, e) => events.Add("detach " + e.getPhidget().GetSerialNumber());
			manager.OpenRemoteIP("127.0.0.1", port, Password);
			Assert.True(TestUtil.Wait(() => events.Contains("attach 11")));
			server.Command("attach 3 12 102");
			Assert.True(TestUtil.Wait(() => manager.getPhidgets().Count == 2));
			// ToString lists one line per device as type, dash and the third number of its attach
			// command.
			Assert.Contains("PhidgetInterfaceKit - 101\n", manager.ToString());
			Assert.Contains("PhidgetServo - 102\n", manager.ToString());

			server.Command("detach 11");
			Assert.True(TestUtil.Wait(() => events.Contains("detach 11")));
			// After the detach only the servo line remains.
			Assert.Equal("PhidgetServo - 102\n", manager.ToString());
		}

		[Fact]
		public void InterfaceKitReadsPackedDataAndSendsOutputs()
		{
			PhidgetInterfaceKit kit = Open(new PhidgetInterfaceKit(), 1, 21);
			List<string> events = new List<string>();
			kit.InputChange += (s, e) => events.Add("input " + e.getIndex() + " " + e.getState());
			kit.SensorChange += (s, e) => { if (e.getIndex() == 0) events.Add("sensor " + e.getSensorValue()); };
			// With the normalize maximum set to 500 the test expects a raw 250 to be reported as
			// 500.
			kit.SetSensorNormalizeMaximum(0, 500);
			string rest = "000" + new string('0', 21);
			server.Command("data 21 00000000" + "00100000" + "250" + rest);
			Assert.True(TestUtil.Wait(() => events.Contains("sensor 500")));
			// The order shows the input event is raised before the sensor event from the same data
			// line.
			Assert.Equal(new[] { "input 2 True", "sensor 500" }, events.ToArray());
			Assert.Equal(8, kit.GetNumSensors());

			server.Command("data 21 00000000" + "00100000" + "254" + rest);
			// Raw 254 and 255 both give 510, so the pair adds one sensor event, not two, and the
			// count stays at three.
			server.Command("data 21 10000000" + "00100000" + "255" + rest);
			Assert.True(TestUtil.Wait(() => kit.GetOutputState(0)));
			Assert.Equal("sensor 510", events[events.Count - 1]);
			Assert.Equal(3, events.Count);

			kit.SetOutputState(3, true);
			// Setting output 3 on sends 3,3,1 to the server.
			AssertCommand(21, "3,3,1");
		}

		[Fact]
		public void ServoSendsPositions()
		{
			PhidgetServo servo = Open(new PhidgetServo(), 3, 31);
			Assert.Equal(4, servo.GetNumMotors());
			servo.SetMotorPosition(1, 90.5);
			// The position is sent as 90.5 with a dot even under the German culture.
			AssertCommand(31, "3,1,90.5");
			Assert.Equal(90.5, servo.GetMotorPosition(1));
		}

		[Fact]
		public void RFIDRaisesTagsAndReadsOutputs()
		{
			PhidgetRFID rfid = Open(new PhidgetRFID(), 5, 41);
			string tag = null;
			rfid.Tag += (s, e) => tag = e.getTag();
			// The part after the comma becomes the tag; the part before sets the outputs, here
			// output 1 on and output 0 off.
			server.Command("data 41 01,0102abcd");
			Assert.True(TestUtil.Wait(() => tag == "0102abcd"));
			Assert.True(rfid.GetOutputState(1));
			Assert.False(rfid.GetOutputState(0));
		}

		[Fact]
		public void TextLCDSendsItsCommands()
		{
			PhidgetTextLCD lcd = Open(new PhidgetTextLCD(), 6, 51);
			Assert.Equal(2, lcd.GetNumRows());
			Assert.Equal(20, lcd.GetNumColumns());
			lcd.SetDisplayString(1, "hello");
			lcd.SetBacklight(true);
			lcd.SetCursorBlink(true);
			AssertCommand(51, "3,1,1,hello");
			AssertCommand(51, "3,2,1");
			AssertCommand(51, "3,4,1");
		}

		[Fact]
		public void EncoderReadsInputsAndPositions()
		{
			PhidgetEncoder encoder = Open(new PhidgetEncoder(), 7, 61);
			List<string> events = new List<string>();
			encoder.InputChange += (s, e) => events.Add("input " + e.getIndex());
			encoder.PositionChange += (s, e) => events.Add("position " + e.getIndex() + " " + e.getEncoderDisplacement() + " " + e.getTime());
			server.Command("data 61 0,1,0,0,50,200");
			Assert.True(TestUtil.Wait(() => encoder.GetEncoderPosition(0) == 200));
			server.Command("data 61 0,1,0,0,80,150");
			Assert.True(TestUtil.Wait(() => encoder.GetEncoderPosition(0) == 150));
			// The second line changes only the last two fields, so no second input event occurs;
			// displacement is 150 - 200 = -50 and time is 80 - 50 = 30.
			Assert.Equal(new[] { "input 1", "position 0 200 50", "position 0 -50 30" }, events.ToArray());
		}

		[Fact]
		public void MotorControlReadsInputsAndMotors()
		{
			PhidgetMotorControl motors = Open(new PhidgetMotorControl(), 8, 71);
			List<string> events = new List<string>();
			motors.InputChange += (s, e) => events.Add("input " + e.getIndex());
			motors.MotorChange += (s, e) => events.Add("motor " + e.getIndex() + " " + e.getPWM());
			server.Command("data 71 1000,30,0");
			Assert.True(TestUtil.Wait(() => motors.GetMotorSpeed(0) == 30));
			Assert.Equal(new[] { "input 0", "motor 0 30" }, events.ToArray());
			motors.SetMotorSpeed(1, 50);
			AssertCommand(71, "3,1,0,50");
		}

		[Fact]
		public void TemperatureSensorReportsImperialUnits()
		{
			PhidgetTemperatureSensor sensor = Open(new PhidgetTemperatureSensor(), 9, 81);
			sensor.SetUseImperial(true);
			double reported = 0;
			sensor.TemperatureChange += (s, e) => { if (e.getIndex() == 0) reported = e.getTemperature(); };
			server.Command("data 81 25,20.5,20,20");
			// With imperial units 25 degrees Celsius is reported as 25 * 9 / 5 + 32 = 77.
			Assert.True(TestUtil.Wait(() => reported == 77));
			// Likewise 20.5 gives 68.9, compared to nine decimal places.
			Assert.Equal(68.9, sensor.GetTemperature(1), 9);
		}

		[Fact]
		public void WeightPHAndAccelerometerReportChanges()
		{
			PhidgetWeightSensor weight = Open(new PhidgetWeightSensor(), 10, 91);
			PhidgetPHSensor ph = Open(new PhidgetPHSensor(), 11, 92);
			PhidgetAccelerometer accelerometer = Open(new PhidgetAccelerometer(), 12, 93);
			List<string> events = new List<string>();
			weight.SetUseImperial(true);
			// Invariant formats each value with a dot, so the expected strings do not depend on
			// the German culture.
			weight.WeightChange += (s, e) => events.Add(Invariant($"weight {e.getWeight()}"));
			ph.PHChange += (s, e) => events.Add(Invariant($"ph {e.getPH()}"));
			accelerometer.AccelerationChange += (s, e) => events.Add(Invariant($"axis {e.getIndex()} {e.getAcceleration()}"));
			server.Command("data 91 12.5");
			server.Command("data 92 7.5");
			server.Command("data 93 0.5,-0.25");
			// The accelerometer line holds two axis values, so three data lines give four events.
			Assert.True(TestUtil.Wait(() => events.Count == 4));
			// 12.5 is converted to pounds as 12.5 * 2.20462 = 27.55775.
			Assert.Contains("weight 27.55775", events);
			Assert.Contains("ph 7.5", events);
			Assert.Contains("axis 1 -0.25", events);
			Assert.Equal(2, accelerometer.GetNumAxis());
		}

		[Fact]
		public void WrongPasswordOrMissingDeviceRaisesError()
		{
			server.Command("attach 1 101 100");
			PhidgetInterfaceKit kit = new PhidgetInterfaceKit();
			PhidgetInterfaceKit missing = new PhidgetInterfaceKit();
			opened.Add(kit);
			opened.Add(missing);
			List<int> codes = new List<int>();
			kit.Error += (s, e) => codes.Add(e.getCode());
			missing.Error += (s, e) => codes.Add(e.getCode());
			kit.OpenRemoteIP("127.0.0.1", port, 101, "wrong");
			// The test expects error code 1 for the wrong password and code 10 for a serial the
			// server has not attached.
			Assert.True(TestUtil.Wait(() => codes.Contains(1)));
			missing.OpenRemoteIP("127.0.0.1", port, 102, Password);
			Assert.True(TestUtil.Wait(() => codes.Contains(10)));
			Assert.False(kit.IsAttached());
			// With nothing listening on the port, OpenRemoteIP returns 1 right away instead of
			// raising an event.
			Assert.Equal(1, new PhidgetInterfaceKit().OpenRemoteIP("127.0.0.1", TestUtil.FreePort(), 101, Password));
		}

		[Fact]
		public void OpenRemoteFindsTheServerBySerial()
		{
			// Server discovery is aimed at loopback, so the lookup by server id reaches the local
			// server.
			Environment.SetEnvironmentVariable("PHIDGETS_BROADCAST_ADDRESS", "127.0.0.1");
			server.Command("attach 3 111 100");
			PhidgetServo servo = new PhidgetServo();
			opened.Add(servo);
			// The server id 777 matches the one given to the server, and 0 is returned on success.
			Assert.Equal(0, servo.OpenRemote(777, port, 111, Password));
			Assert.True(TestUtil.Wait(() => servo.IsAttached()));
			Assert.Equal("127.0.0.1", servo.GetServerAddress());
			Assert.Equal(777, servo.GetServerID());

			// This socket is bound but never answers, so a lookup sent to its port gets no reply.
			using (UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				int result = -1;
				// Opening runs on a background thread so a lookup that never returns makes the
				// Join fail instead of hanging the test run.
				Thread open = new Thread(() => result = new PhidgetServo().OpenRemote(777, ((IPEndPoint)silent.Client.LocalEndPoint).Port, 111, Password));
				open.IsBackground = true;
				open.Start();
				Assert.True(open.Join(15000));
				Assert.Equal(1, result);
			}
		}
	}
}
