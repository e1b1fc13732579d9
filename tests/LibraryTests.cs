/*
 * Checks two pieces of the smaller programs on their own: the sensor spy's index objects build
 * dictionary paths from a type, a serial and a port, and the startup dialog hands the typed
 * address and the reconnect choice to the object that opened it. The test class itself is that
 * owner, so the values its Connect records show what the dialog passed on.
 */
using System.Windows.Forms;
using SharedDictionaryController;
using SharedPhidgetsSensorSpy;
using Xunit;

namespace Tests
{
	public class LibraryTests : SelectServerCallback
	{
		private string address;
		private bool autoreconnect;

		/// <summary>
		/// Called by the dialog; storing the arguments lets the test assert exactly what was handed
		/// over.
		/// </summary>
		public void Connect(string ip, bool autoreconnect)
		{
			this.address = ip;
			this.autoreconnect = autoreconnect;
		}

		[Fact]
		public void SensorSpyGivesDictionaryPaths()
		{
			// A sensor path puts the serial and then the port under the interface kit prefix; the
			// last argument does not appear in the path.
			Assert.Equal("/sharedphidgets/phidgetinterfacekit/123/sensor/4", new Sensor("123", "4", "lab").getPath());
			Assert.Equal("/sharedphidgets/phidgetservo/555", new PhidgetIndex("phidgetservo", "555", "lab").getPath());
		}

		[Fact]
		public void StartupDialogHandsTheAddressToItsOwner()
		{
			StartupDialog dialog = new StartupDialog(this);
			dialog.Show();
			TextBox address = TestUtil.Field<TextBox>(dialog, "textBoxAddress");
			Button connect = TestUtil.Field<Button>(dialog, "buttonConnect");
			address.Text = "";
			// With an empty address the dialog must neither call Connect nor close.
			connect.PerformClick();
			Assert.Null(this.address);
			Assert.True(dialog.Visible);

			address.Text = "tcp://example:5000";
			TestUtil.Field<CheckBox>(dialog, "checkBoxAutoReconnect").Checked = true;
			connect.PerformClick();
			Assert.Equal("tcp://example:5000", this.address);
			Assert.True(this.autoreconnect);
			// A valid address is handed over together with the checkbox state, and the dialog then
			// hides.
			Assert.False(dialog.Visible);
		}
	}
}
