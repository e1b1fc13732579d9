/*
 * Event handlers for the connector form. They save and restore its settings (shared dictionary
 * address, auto-reconnect, web-service connections) as an XML file in the working directory, and
 * reopen the dictionary on a timer. They also turn every local phidget event into a write to the
 * shared dictionary, under a path built from device name, serial number and channel. The metadata
 * handlers take the selected device from a list and collect a key/value pair through a dialog
 * built in code. saveConfigToXML reads the same text box and check box that Connect and
 * loadConfigFromXML fill, so the file reflects what the form shows when it is saved.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GroupLab.Phidgets;

namespace SharedPhidgetsConnector
{
	public partial class FormSharedPhidgetsGUI : SharedDictionaryController.SelectServerCallback
	{
		/// <summary>
		/// The prefix of every key the connector publishes, and that the maps program and the
		/// sensor spy read.
		/// </summary>
		public const string SHAREDDICTIONARY_BASEKEY = "/sharedphidgets/";

		private static readonly Color COLOR_GREEN = Color.LightGreen;
		private static readonly Color COLOR_RED = Color.Salmon;
		private static readonly Color COLOR_GREY = Color.LightGray;

		/// <summary>
		/// The configuration file, in the working directory as connector-metadata.xml is.
		/// </summary>
		private const string CONFIG_FILE = "connector-config.xml";

		/// <summary>
		/// Sequential layout keeps the four ints in declared order, Left, Top, Right, Bottom,
		/// matching a native rectangle passed through interop.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		#region Configuration
		/// <summary>
		/// Called by the StartupDialog with the chosen server; saved so that the next start
		/// connects without asking.
		/// </summary>
		public void Connect(string ip, bool autoreconnect)
		{
			// The controls are set before saving because saveConfigToXML takes its values from the
			// controls, not from these parameters.
			textBoxSharedDictionary.Text = ip;
			checkBoxAutoReconnect.Checked = autoreconnect;
			connectFlag = true;
			saveConfigToXML();
		}

		/// <summary>
		/// Reads the configuration file; false when it is missing or unreadable.
		/// </summary>
		private bool loadConfigFromXML()
		{
			ConnectorConfiguration config;
			try
			{
				// The path depends on the current directory, so changing the working directory
				// changes which file is read and written.
				string file = System.IO.Directory.GetCurrentDirectory() + "\\" + CONFIG_FILE;
				// The "as" cast yields null when the XML holds another type; that case returns
				// false below without the message a read or parse failure logs.
				config = new Xstream.Core.XStream().FromXml(File.ReadAllText(file)) as ConnectorConfiguration;
			}
			catch (Exception ex)
			{
				this.message("Configuration not loaded. " + ex.Message);
				return false;
			}
			if (config == null)
				return false;

			textBoxSharedDictionary.Text = config.sharedDictionaryUrl;
			checkBoxAutoReconnect.Checked = config.autoReconnect;
			foreach (WSDescription description in config.webServices)
			{
				// The lookup on the next line depends on addNewWSConnection storing the new entry
				// in WSConnectionHashtable under this same ServerID.
				addNewWSConnection(description.ServerID);
				WSConnections ws = (WSConnections)WSConnectionHashtable[description.ServerID];
				ws.ServerIP = description.ServerIP;
				ws.ServerPort = description.ServerPort;
				ws.ServerPassword = description.ServerPassword;
				ws.ServerLocation = description.ServerLocation;
				ws.ServerOwner = description.ServerOwner;
				ws.ServerKeywords = description.ServerKeywords;
			}
			// The panel is refreshed once, after every saved connection has been added.
			updateWSConfigPanel();
			return true;
		}

		private void saveConfigToXML()
		{
			ConnectorConfiguration config = new ConnectorConfiguration();
			config.sharedDictionaryUrl = textBoxSharedDictionary.Text;
			config.autoReconnect = checkBoxAutoReconnect.Checked;
			// Hashtable enumeration order is unspecified, so the saved servers may come out in a
			// different order than they were loaded.
			foreach (WSConnections ws in WSConnectionHashtable.Values)
			{
				WSDescription description = new WSDescription();
				description.ServerID = ws.ServerID;
				description.ServerIP = ws.ServerIP;
				description.ServerPort = ws.ServerPort;
				description.ServerPassword = ws.ServerPassword;
				description.ServerLocation = ws.ServerLocation;
				description.ServerOwner = ws.ServerOwner;
				description.ServerKeywords = ws.ServerKeywords;
				config.webServices.Add(description);
			}
			string file = System.IO.Directory.GetCurrentDirectory() + "\\" + CONFIG_FILE;
			// WriteAllText replaces any existing file, and its exceptions are not caught here, so
			// they reach Connect or the button handler.
			File.WriteAllText(file, new Xstream.Core.XStream().ToXml(config));
		}

		private void buttonSaveConfig_Click(object sender, System.EventArgs e)
		{
			saveConfigToXML();
		}

		private void checkBoxConsoleLogging_CheckedChanged(object sender, System.EventArgs e)
		{
			echoDebugMessages = checkBoxConsoleLogging.Checked;
		}

		/// <summary>
		/// Opens the dictionary again when it is closed, the user did not close it and
		/// auto-reconnect is chosen.
		/// </summary>
		private void timerReconnect_Tick(object sender, System.EventArgs e)
		{
			// The open button's state decides the connection state here: enabled with the caption
			// "Connect" counts as closed, so changing that caption stops auto-reconnect.
			if (checkBoxAutoReconnect.Checked && !manualDisconnect && buttonOpenSD.Enabled && buttonOpenSD.Text == "Connect")
			{
				openDictionary();
			}
		}
		#endregion

		#region Local phidgets
		private void localPhidgetManager_Attach(object sender, PhidgetManagerEventArgs e)
		{
			// Attach and detach both just refresh the status shown for the device.
			updateLocalPhidgetStatus(e.Device);
		}

		private void localPhidgetManager_Detach(object sender, PhidgetManagerEventArgs e)
		{
			updateLocalPhidgetStatus(e.Device);
		}

		private void localPhidgetManager_Error(object sender, PhidgetErrorEventArgs e)
		{
			message("Local phidget error: " + e.Description);
		}

		private void localPhidget_Attach(object sender, System.EventArgs e)
		{
			message("Local phidget attached: " + sender);
		}

		/// <summary>
		/// Writes a board's new value under its key, after the key's ".transient" sibling.
		/// </summary>
		private void publishLocalValue(GroupLab.Phidgets.PhidgetDevice device, string key, object value)
		{
			// For example, device name "InterfaceKit", serial 12345 and key "sensor/3" give
			// "/sharedphidgets/interfacekit/12345/sensor/3"; only the name is lowercased.
			string path = SHAREDDICTIONARY_BASEKEY + device.Name.ToLower() + "/" + device.SerialNumber + "/" + key;
			// The sibling is written before the value, so when the value key changes its
			// ".transient" sibling already holds this dictionary's Id.
			sharedDictionary[path + ".transient"] = sharedDictionary.Id;
			sharedDictionary[path] = value;
			// Counts one per key written, so one encoder position change adds two.
			counterSensorNotifications++;
		}

		private void localInterfaceKit_InputChange(object sender, BitStateChangeEventArgs e)
		{
			publishLocalValue(((InterfaceKit)sender).PhidgetDevice, "input/" + e.Index, e.Value);
		}

		private void localInterfaceKit_OutputChange(object sender, BitStateChangeEventArgs e)
		{
			publishLocalValue(((InterfaceKit)sender).PhidgetDevice, "output/" + e.Index, e.Value);
		}

		private void localInterfaceKit_SensorChange(object sender, IndexSensorChangeEventArgs e)
		{
			publishLocalValue(((InterfaceKit)sender).PhidgetDevice, "sensor/" + e.Index, e.Value);
		}

		private void localRFID_Tag(object sender, RFIDTagEventArgs e)
		{
			publishLocalValue(((RFID)sender).PhidgetDevice, "tag", e.Tag);
		}

		private void localRFID_OutputChange(object sender, BitStateChangeEventArgs e)
		{
			publishLocalValue(((RFID)sender).PhidgetDevice, "output/" + e.Index, e.Value);
		}

		private void localServo_PositionChange(object sender, ServoEventArgs e)
		{
			publishLocalValue(((Servo)sender).PhidgetDevice, "servoposition/" + e.Index, e.Position);
		}

		private void localEncoder_InputChange(object sender, BitStateChangeEventArgs e)
		{
			publishLocalValue(((Encoder)sender).PhidgetDevice, "input/" + e.Index, e.Value);
		}

		private void localEncoder_PositionChange(object sender, EncoderPositionChangeEventArgs e)
		{
			// Displacement and time are published as separate keys, each with its own transient
			// write.
			publishLocalValue(((Encoder)sender).PhidgetDevice, "encoder/" + e.Index + "/displacement", e.Position);
			publishLocalValue(((Encoder)sender).PhidgetDevice, "encoder/" + e.Index + "/time", e.Time);
		}

		private void localMotor_InputChange(object sender, BitStateChangeEventArgs e)
		{
			publishLocalValue(((MotorControl)sender).PhidgetDevice, "input/" + e.Index, e.Value);
		}

		private void localMotor_MotorChange(object sender, IndexSensorChangeEventArgs e)
		{
			// Speed and torque both arrive as IndexSensorChangeEventArgs.Value and differ only in
			// the key suffix.
			publishLocalValue(((MotorControl)sender).PhidgetDevice, "motor/" + e.Index + "/speed", e.Value);
		}

		private void localMotor_TorqueChange(object sender, IndexSensorChangeEventArgs e)
		{
			publishLocalValue(((MotorControl)sender).PhidgetDevice, "motor/" + e.Index + "/torque", e.Value);
		}
		#endregion

		#region Device metadata
		private void listViewMetadataDevices_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndexChanged also fires when the selection is cleared, which leaves nothing
			// to show.
			if (listViewMetadataDevices.SelectedItems.Count == 0)
				return;
			ListViewItem item = listViewMetadataDevices.SelectedItems[0];
			labelDMdevice.Text = item.Text;
			// The second column of the device list holds the serial number.
			labelDMserial.Text = item.SubItems[1].Text;
			UpdateMetadataList();
		}

		private void buttonMetadataAdd_Click(object sender, System.EventArgs e)
		{
			// The dialog is built in code. AcceptButton lets Enter press Add, and the button's
			// DialogResult closes the dialog with OK.
			Form dialog = new Form();
			TextBox textBoxKey = new TextBox();
			TextBox textBoxValue = new TextBox();
			Button buttonOK = new Button();
			Label labelKey = new Label();
			Label labelValue = new Label();
			labelKey.Text = "Key:";
			labelKey.SetBounds(8, 12, 48, 16);
			textBoxKey.SetBounds(64, 10, 200, 20);
			labelValue.Text = "Value:";
			labelValue.SetBounds(8, 40, 48, 16);
			textBoxValue.SetBounds(64, 38, 200, 20);
			buttonOK.Text = "Add";
			buttonOK.SetBounds(189, 68, 75, 23);
			buttonOK.DialogResult = DialogResult.OK;
			dialog.Text = "Add metadata";
			dialog.ClientSize = new Size(272, 100);
			dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
			dialog.AcceptButton = buttonOK;
			dialog.Controls.AddRange(new Control[] { labelKey, textBoxKey, labelValue, textBoxValue, buttonOK });
			// An empty key adds nothing; an empty value is allowed.
			if (dialog.ShowDialog(this) == DialogResult.OK && textBoxKey.Text != "")
			{
				AddMetadataEntry(textBoxKey.Text, textBoxValue.Text);
			}
		}

		private void buttonMetadataDelete_Click(object sender, System.EventArgs e)
		{
			if (listViewMetadata.SelectedItems.Count == 0)
				return;
			ListViewItem item = listViewMetadata.SelectedItems[0];
			// The key and value are taken from the first two columns of the selected metadata row.
			DeleteMetadataEntry(item.Text, item.SubItems[1].Text);
		}
		#endregion
	}
}
