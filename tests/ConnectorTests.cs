/*
 * Drives the connector's main form end to end against a dictionary server listening on a local
 * port, a bus file that lists three local boards, and for web services a device server. Each test
 * gets its own temporary folder as current directory, so the bus file and the saved configuration
 * never leak between tests. Start builds the form and waits until all three boards show as
 * attached in the dictionary. Tests then read and write dictionary keys through a second client
 * and check what reaches the boards or their console output. Calling Start again tests what the
 * form reads back from disk.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GroupLab.Networking;
using SharedPhidgetsConnector;
using Xunit;

namespace Tests
{
	/// <summary>
	/// What the connector does, through its form, with the dictionary server stand-in, a bus file of
	/// local boards and, for web services, the device server stand-in.
	/// </summary>
	public class ConnectorTests : IDisposable
	{
		/// <summary>
		/// Dictionary prefix of the local interface kit, whose serial 1234 matches the first line
		/// of the bus file written in the constructor.
		/// </summary>
		private const string Kit = "/sharedphidgets/phidgetinterfacekit/1234/";
		/// <summary>
		/// A fresh folder per test instance, so a configuration saved by one test is never found by
		/// another.
		/// </summary>
		private string folder = Path.Combine(Path.GetTempPath(), "connector-" + Guid.NewGuid().ToString("N"));
		private string url;
		/// <summary>
		/// A second client that stands for any other program on the dictionary, used both to
		/// observe what the form publishes and to send it commands.
		/// </summary>
		private SharedDictionary other = new SharedDictionary();
		private StringWriter console = TestUtil.CaptureConsole();
		private FormSharedPhidgetsGUI form;

		public ConnectorTests()
		{
			Directory.CreateDirectory(folder);
			// The current directory becomes the test folder so the relative paths bus.txt and
			// connector-config.xml resolve inside it.
			Environment.CurrentDirectory = folder;
			Environment.SetEnvironmentVariable("PHIDGETS_BUS", Path.Combine(folder, "bus.txt"));
			File.WriteAllText("bus.txt", "attach PhidgetInterfaceKit 1234 1.5 8 8 8\nattach PhidgetServo 555 2 4\nattach PhidgetTextLCD 77 1 2 20\n");
			// Listening on port 0 lets the system pick a free port, which is then built into the
			// address both the form and the second client use.
			url = "tcp://127.0.0.1:" + new SharedDictionaryServer().Listen(0);
			other.Url = url;
			other.Open();
			// The constructor fails here if the second client cannot reach the server within the
			// wait limit.
			Assert.True(TestUtil.Wait(() => other.Status == ConnectionStatus.Connected));
		}

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
			other.Close();
			// Leaves the temporary folder as current directory so it is no longer held as the
			// working directory.
			Environment.CurrentDirectory = Path.GetTempPath();
		}

		/// <summary>Starts the form as the program does, answering the startup dialog once.</summary>
		private FormSharedPhidgetsGUI Start()
		{
			if (form != null)
				form.Dispose();
			form = new FormSharedPhidgetsGUI();
			// Once a configuration file exists the form is expected to connect from it, so the
			// explicit Connect is only made on the first start in a folder.
			if (!File.Exists("connector-config.xml"))
				form.Connect(url, false);
			form.Show();
			foreach (string board in new string[] { Kit, "/sharedphidgets/phidgetservo/555/", "/sharedphidgets/phidgettextlcd/77/" })
				Assert.True(TestUtil.Wait(() => true.Equals(other[board + "attached"])));
			return form;
		}

		[Fact]
		public void PublishesLocalBoardsAndFollowsTheirSensors()
		{
			Start();
			Assert.Equal(8, other[Kit + "sensorcount"]);
			// A fresh sensor is expected to read 0 until the bus file reports a value for it.
			Assert.Equal(0, other[Kit + "sensor/2"]);
			// The test expects the sensor key to carry the same transient setting as the board's
			// attached key.
			Assert.Equal(other[Kit + "sensor/2.transient"], other["/sharedphidgets/phidgetinterfacekit/1234/attached.transient"]);
			// Appending a line to the bus file is how a sensor reading reaches the form, here
			// sensor 2 of board 1234 with value 500.
			File.AppendAllText("bus.txt", "sensor 1234 2 500\n");
			Assert.True(TestUtil.Wait(() => 500.Equals(other[Kit + "sensor/2"])));
		}

		[Fact]
		public void CommandsFromTheDictionaryReachTheBoards()
		{
			Start();
			// A command for position index 7 is sent before the one for index 0; the test only
			// requires index 0 to arrive, so a command for index 7 must not stop the ones after
			// it.
			other["/sharedphidgets/phidgetservo/555/setservoposition/7"] = 45f;
			other["/sharedphidgets/phidgetservo/555/setservoposition/0"] = 90f;
			Assert.True(TestUtil.Wait(() => 90f.Equals(other["/sharedphidgets/phidgetservo/555/servoposition/0"])));
			// The servo command is checked both in the dictionary, where the new position is
			// published back, and in the console line the board writes.
			Assert.Contains("PhidgetServo 555: position/0 set to 90", console.ToString());

			other[Kit + "output/1"] = true;
			Assert.True(TestUtil.Wait(() => console.ToString().Contains("PhidgetInterfaceKit 1234: output/1 set to True")));

			// Text sent to the set key is expected to be republished under the display key.
			other["/sharedphidgets/phidgettextlcd/77/display/set"] = "hello";
			Assert.True(TestUtil.Wait(() => "hello".Equals(other["/sharedphidgets/phidgettextlcd/77/display"])));
		}

		[Fact]
		public void MetadataIsSavedAndReadBack()
		{
			Start();
			SelectKitOnMetadataPage();
			// The serial label fills in asynchronously after the selection, so it is polled.
			Assert.True(TestUtil.Wait(() => TestUtil.Field<Label>(form, "labelDMserial").Text == "1234"));
			form.AddMetadataEntry("room", "lab 2");
			Assert.True(TestUtil.Wait(() => "lab 2".Equals(other[Kit + "metadata/room"])));

			// A second Start disposes the form and builds a new one in the same folder, so the
			// metadata list must come from what the first form saved.
			Start();
			SelectKitOnMetadataPage();
			ListView pairs = TestUtil.Field<ListView>(form, "listViewMetadata");
			Assert.True(TestUtil.Wait(() => pairs.Items.Count == 1));
			Assert.Equal("room", pairs.Items[0].Text);
			Assert.Equal("lab 2", pairs.Items[0].SubItems[1].Text);
		}

		private void SelectKitOnMetadataPage()
		{
			// Tab index 4 is the metadata page this helper selects; the list of devices is filled
			// only after it is shown.
			TestUtil.Field<TabControl>(form, "tabControl1").SelectedIndex = 4;
			ListView devices = TestUtil.Field<ListView>(form, "listViewMetadataDevices");
			// Waits until the list has been created and holds all three bus boards before any
			// selection is made.
			Assert.True(TestUtil.Wait(() => devices.Created && devices.Items.Count == 3));
			foreach (ListViewItem item in devices.Items)
				item.Selected = item.Text == "phidgetinterfacekit";
		}

		[Fact]
		public void WebServiceListsItsBoardsAndIsSavedInTheConfiguration()
		{
			int port = TestUtil.FreePort();
			// The device server checks the password pw, which the form must enter before it may
			// connect.
			PhidgetWebServer.PhidgetWebServer server = new PhidgetWebServer.PhidgetWebServer("pw", 9);
			server.Listen(port);
			server.Command("attach 1 4321 100");
			Start();
			TabControl tabs = TestUtil.Field<TabControl>(form, "tabControl1");
			tabs.SelectedIndex = 1;
			TestUtil.Field<TextBox>(form, "textBoxAddID").Text = "lab";
			TestUtil.Field<Button>(form, "buttonAdd").PerformClick();
			TestUtil.Field<TextBox>(form, "textBoxIP").Text = "127.0.0.1";
			// An empty port is rejected before connecting, which the test sees as the connect
			// button staying enabled.
			TestUtil.Field<TextBox>(form, "textBoxPort").Text = "";
			TestUtil.Field<TextBox>(form, "textBoxPassword").Text = "pw";
			Button connect = TestUtil.Field<Button>(form, "buttonWSConnect");
			connect.PerformClick();
			Assert.True(connect.Enabled);
			// A free port with nothing listening gives a failed connection and the label reads Not
			// connected.
			TestUtil.Field<TextBox>(form, "textBoxPort").Text = "" + TestUtil.FreePort();
			connect.PerformClick();
			Assert.Equal("Not connected", TestUtil.Field<Label>(form, "labelWSConnected").Text);
			TestUtil.Field<TextBox>(form, "textBoxPort").Text = "" + port;
			connect.PerformClick();
			ListView boards = TestUtil.Field<ListView>(form, "listViewPhidgets");
			Assert.True(TestUtil.Wait(() => boards.Items.Count > 0 && boards.Items[boards.Items.Count - 1].SubItems[1].Text == "4321"));
			// Boards from a web service are published under their type as written with capitals,
			// unlike the lowercase local board keys.
			Assert.True(TestUtil.Wait(() => true.Equals(other["/sharedphidgets/PhidgetInterfaceKit/4321/attached"])));
			connect.PerformClick();
			// Tab index 5 is where the save button lives; saving writes connector-config.xml into
			// the test folder.
			tabs.SelectedIndex = 5;
			TestUtil.Field<Button>(form, "buttonSaveConfig").PerformClick();

			// With the configuration file present, Start skips Connect, so the dictionary address,
			// server list and port shown must all come from the saved file.
			Start();
			Assert.Equal(url, TestUtil.Field<TextBox>(form, "textBoxSharedDictionary").Text);
			Assert.Equal("lab", TestUtil.Field<ListBox>(form, "listBoxServers").Items[0]);
			Assert.Equal("" + port, TestUtil.Field<TextBox>(form, "textBoxPort").Text);
		}
	}
}
