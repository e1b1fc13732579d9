/*
 * Bridges Phidget devices and a shared dictionary, and manages a list of remote Phidget web
 * service connections. On load the form reads its configuration or asks for one through a startup
 * dialog, then opens the dictionary. Once the dictionary reports it is open, OpenedExecute
 * subscribes to every key and starts a local PhidgetManager. From then on, matching key changes
 * either queue servo positions in cacheServoControl or set outputs on attached RFID, InterfaceKit
 * and TextLCD devices directly. ClosedExecute undoes the subscription handler and the manager
 * hookup, and a timer copies counters into status labels.
 */
using System;
using System.Windows.Forms;
using System.IO;
using GroupLab.Networking;
using SharedDictionaryController;
using GroupLab.Phidgets;
using PJControls;


namespace SharedPhidgetsConnector
{
	public partial class FormSharedPhidgetsGUI : System.Windows.Forms.Form
	{
		#region Variables

		#region class ServoControlCommand
		/// <summary>
		/// Holds one requested servo position. Entries are keyed by serial number plus motor index,
		/// so a later request for the same motor replaces the earlier one in cacheServoControl.
		/// </summary>
		private class ServoControlCommand
		{
			public ServoControlCommand(String serialNo, int index, float position)
			{
				this.serialNo = serialNo;
				this.index = index;
				this.position = position;
			}
			public String serialNo;
			public int index;
			public float position;
		}
		#endregion

		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Windows Forms needs the single-threaded apartment marked on Main, and
			// Application.Run blocks until this form closes.
			Application.Run(new FormSharedPhidgetsGUI());
		}

		/// <summary>
		/// When no configuration can be read, the dialog is shown modally with this form as owner
		/// and the configuration is read again. The dictionary is then opened only if connectFlag
		/// is true. A configuration that loads at once opens the dictionary without checking that
		/// flag.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			labelStartup.Text = DateTime.Now.ToString();
			textBoxLocalIP.Text = Util.getLocalIP();

			if (!loadConfigFromXML())
			{
				StartupDialog dlg = new StartupDialog(this);
				dlg.ShowDialog(this);

				loadConfigFromXML();

				if (connectFlag == true)
					openDictionary();
			}
			else
			{
				openDictionary();
			}
			InitializeMetadata();
		}

		/// <summary>
		/// Copies counters into labels. The detached figure is list items minus entries in
		/// localPhidgetDeviceHashtable; for example, 5 items with 3 devices shows "Detached: 2".
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			labelNotifications.Text = "" + counterSensorNotifications;
			labelActuatorControlCalls.Text = "" + counterActuatorControlCalls;
			labelWebServices.Text = "" + WSConnectionHashtable.Count;
			labelConnectedWebServices.Text = "" + counterConnectedWebServices;
			labelStatusSharedDictionary.Text = sharedDictionary.Status.ToString();
			int onPhidgets = localPhidgetDeviceHashtable.Count;

			if (listViewPhidgets != null)
			{
				labelPhidgetsCount.Text = "" + listViewLocalPhidgets.Items.Count;
				statusBarPanelDetached.Text = "Detached: " + (listViewLocalPhidgets.Items.Count - onPhidgets);
			}
			labelConnectedPhidgets.Text = "" + onPhidgets;
			statusBarPanelAttached.Text = "Attached: " + onPhidgets;

			// Any status other than Connected, such as a connection still in progress, is shown as
			// "Disconnected".
			if (sharedDictionary.Status == GroupLab.Networking.ConnectionStatus.Connected)
			{
				statusBarPanelConnection.Text = "Connected";
			}
			else
			{
				statusBarPanelConnection.Text = "Disconnected";
			}
		}

		#region SharedDictionary
		/// <summary>
		/// Lets through only changes to existing keys, and only while connected and initialized.
		/// Add, Remove, ExplicitSet, Clear and ForcedSet notifications and the root path are
		/// ignored. Any exception is passed to message, so a wrong value type or a non-numeric
		/// index is printed only when debug echo is on.
		/// </summary>
		private void subscription_Notified(object sender, GroupLab.Networking.SubscriptionEventArgs e)
		{
			try
			{
				if(IsConnected == false) return; 
                
				if(e.Reason.ToString() == "Remove") return; 
				if(e.Reason.ToString() == "Add") return; 

				if(e.Path == "") return; 

				if(isInitialized == false) return;
			
				if(e.Reason == GroupLab.Networking.SubscriptionNotification.ExplicitSet) return;
				if(e.Reason == GroupLab.Networking.SubscriptionNotification.Clear) return;
				if(e.Reason == GroupLab.Networking.SubscriptionNotification.ForcedSet) return;

				// /Devices/Phidgets/#PhidgetServo#168868/setservoposition/0 = 90
				char [] m_indexSplitSeparator = {'/'};
				// The leading slash makes element 0 empty. For example "/k/T/123/output/0" splits
				// into "", "k", "T", "123", "output", "0": the type is element 2, the serial
				// element 3, the command element 4 and its argument element 5. Shorter paths are
				// dropped.
				string[] pathElements = e.Path.Split(m_indexSplitSeparator);

				if (pathElements.Length < 6) return;
				string phidgetType = pathElements[2];
				string serialNo = pathElements[3];
				string command = pathElements[4];
				string commandExtra = pathElements[5];
		
				switch(phidgetType)
				{
					#region Servo
					case Constants.PHIDGET_SERVO:
						if (command == "setservoposition")
						{
							// The cast unboxes, so a value boxed as another numeric type such as
							// int or double throws and is logged. Positions outside 0 to 180
							// inclusive are ignored.
							float position = (float)e.Value;
							if (position >= 0 && position <= 180)
							{
								// Other code that locks the same cache object is kept out while it
								// is written. The key is string concatenation, so serial "168868"
								// with index 0 gives "1688680".
								lock(cacheServoControl)
								{
									int index = int.Parse(commandExtra);
									// Whether the key is replaced or added, the cache ends up
									// holding only the newest position for that motor.
									if (cacheServoControl.ContainsKey(serialNo+index) == true)
									{
										cacheServoControl[serialNo+index] = new ServoControlCommand(serialNo, index, position);
									}
									else
									{
										cacheServoControl.Add(serialNo+index, new ServoControlCommand(serialNo, index, position));
									}
								}
							}
						}
						break;
					#endregion
						#region RFID
					case Constants.PHIDGET_RFID:
						// Devices are looked up by type plus serial. Commands for devices missing
						// from the local table, or not attached, are dropped without counting.
						if (localPhidgetDeviceHashtable.ContainsKey(phidgetType+serialNo))
						{
							RFID rfid = (RFID)localPhidgetDeviceHashtable[phidgetType+serialNo];
							if (!rfid.Attached) return;
							if (command == "output")
							{
								int index = int.Parse(commandExtra);
								if (index < rfid.Outputs.Count)
								{
									// The value must be a boxed bool; anything else throws and is
									// logged by the catch below.
									rfid.Outputs[index].State = (bool)e.Value;
									counterActuatorControlCalls++;
								}
							}
						}
						break;
						#endregion
						#region InterfaceKit			
					case Constants.PHIDGET_IF:
						if (localPhidgetDeviceHashtable.ContainsKey(phidgetType+serialNo))
						{
							InterfaceKit ifKit = (InterfaceKit)localPhidgetDeviceHashtable[phidgetType+serialNo];
							if (!ifKit.Attached) return;
							if (command == "output")
							{
								int index = int.Parse(commandExtra);
								if (index < ifKit.Outputs.Count)
								{
									message("Set output "+index+" to "+(bool)e.Value);
									ifKit.Outputs[index].State = (bool)e.Value;
									counterActuatorControlCalls++;
								}
							}
						}
						break;
						#endregion
						#region TextLCD
					case Constants.PHIDGET_TEXTLCD:
						if (localPhidgetDeviceHashtable.ContainsKey(phidgetType+serialNo))
						{
							TextLCD lcd = (TextLCD)localPhidgetDeviceHashtable[phidgetType+serialNo];
							if (!lcd.Attached) return;
							if (command == "display")
							{
								if (commandExtra == "set")
								{
									
									// After the text is set, the owner marker (this dictionary's
									// Id) is written to display.transient first. The display key
									// then receives the text read back from the LCD, not the raw
									// requested value.
									lcd.Display = (string)e.Value;
									sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetType+"/"+serialNo+"/display.transient"] = sharedDictionary.Id;
									sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetType+"/"+serialNo+"/display"] = lcd.Display;
									counterActuatorControlCalls++;

								}
							}
							else if (command == "backlight")
							{
								lcd.Backlight = (bool)e.Value;
								counterActuatorControlCalls++;
							}
							else if (command == "cursorblink")
							{
								lcd.CursorBlink = (bool)e.Value;
								counterActuatorControlCalls++;
							}
						}

						break;
						#endregion

				}
								
			}

	
			catch(Exception ex)
			{
				message(ex.ToString());
			}

		}

		/// <summary>
		/// The Opened event is marshalled onto the form's thread with Invoke, which blocks until
		/// OpenedExecute has finished updating the controls.
		/// </summary>
		private delegate void OpenedExecuteDelegate();
		private void sharedDictionary_Opened(object sender, System.EventArgs e)
		{
			this.Invoke(new OpenedExecuteDelegate(OpenedExecute));
		}

		private void OpenedExecute()
		{
			buttonOpenSD.Enabled = true;
			buttonOpenSD.Text = "Disconnect";
			textBoxSharedDictionary.Enabled = false;

			labelSDStatus.BackColor = COLOR_GREEN;
			labelServerColourIndicator.BackColor = COLOR_GREEN;
			labelServerInfo.Text = textBoxSharedDictionary.Text;
			labelSDStatus.Text = "Connected";
			labelServerColourIndicator.Text = "Connected: " + sharedDictionary.ConnectionType;
			IsConnected = true;

			subscription.BeginInit();
			subscription.Dictionary = sharedDictionary;

			subscription.Pattern = "/*";

			subscription.Notified += new GroupLab.Networking.SubscriptionEventHandler(this.subscription_Notified);
			subscription.EndInit();

			
			// Open PhidgetConnector
			localPhidgetManager = new PhidgetManager();
			localPhidgetManager.Attach += new GroupLab.Phidgets.PhidgetManagerEventHandler(localPhidgetManager_Attach);
			localPhidgetManager.Detach += new GroupLab.Phidgets.PhidgetManagerEventHandler(localPhidgetManager_Detach);
			localPhidgetManager.Error += new GroupLab.Phidgets.PhidgetErrorEventHandler(localPhidgetManager_Error);
			localPhidgetManager.Enabled = true;
		}

		private delegate void ClosedExecuteDelegate();
		/// <summary>
		/// Setting IsConnected to false makes subscription_Notified ignore notifications that
		/// arrive before its handler is removed. Removing with a new delegate works because
		/// delegates compare equal when they have the same target and method.
		/// </summary>
		private void ClosedExecute()
		{
			buttonOpenSD.Enabled = true;
			buttonOpenSD.Text = "Connect";
			textBoxSharedDictionary.Enabled = true;
			IsConnected = false;
			
			labelSDStatus.BackColor = COLOR_RED;
			labelSDStatus.Text = "Disconnected";
			labelServerColourIndicator.BackColor = COLOR_RED;
			labelServerColourIndicator.Text = "Disconnected";

			// The manager is null until the first successful open. Its handlers are removed and it
			// is disabled, so that attach events stop after a close.
			if (null != localPhidgetManager)
			{
				localPhidgetManager.Attach -= new GroupLab.Phidgets.PhidgetManagerEventHandler(localPhidgetManager_Attach);
				localPhidgetManager.Detach -= new GroupLab.Phidgets.PhidgetManagerEventHandler(localPhidgetManager_Detach);
				localPhidgetManager.Error -= new GroupLab.Phidgets.PhidgetErrorEventHandler(localPhidgetManager_Error);
				localPhidgetManager.Enabled = false;
			}
			// OpenedExecute adds the handler again on the next open.
			subscription.Notified -= new GroupLab.Networking.SubscriptionEventHandler(this.subscription_Notified);
		}

		private void sharedDictionary_Closed(object sender, System.EventArgs e)
		{
			// Like the open path, this blocks the raising thread until the form's thread has
			// applied the closed state.
			this.Invoke(new ClosedExecuteDelegate(ClosedExecute));
  
		}
		#endregion

		private void buttonOpenSD_Click(object sender, System.EventArgs e)
		{
			openDictionary();
		}

		private void openDictionary()
		{
			if (textBoxSharedDictionary.Text != "")
			{
				if (buttonOpenSD.Text == "Connect")
				{
					buttonOpenSD.Enabled = false;
					if (!textBoxSharedDictionary.Text.StartsWith("tcp://"))
					{
						textBoxSharedDictionary.Text = "tcp://" + textBoxSharedDictionary.Text;
					}
					if (textBoxSharedDictionary.Text != "")
					{
						this.sharedDictionary.Url = this.textBoxSharedDictionary.Text;
						this.sharedDictionary.Open();
					}
					manualDisconnect = false;
				}
				else
				{
					buttonOpenSD.Enabled = false;
					sharedDictionary.Close();
					manualDisconnect = true;
				}
			}
		}

		#region Web Services
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			addNewWSConnection(textBoxAddID.Text);
		}

		/// <summary>
		/// A duplicate ID only clears the input. A new connection gets its three handlers hooked to
		/// its PhidgetsNET manager before it is stored. The list is then rebuilt and the new ID is
		/// selected.
		/// </summary>
		private void addNewWSConnection(string id)
		{
			WSConnections newWS = new WSConnections();
			newWS.ServerID = id;
			
			if (WSConnectionHashtable.ContainsKey(id))
			{
				textBoxAddID.Text = "";
				buttonAdd.Enabled = false;
			}
			else
			{
				PhidgetsNET.PhidgetManager phidgetManager = newWS.getPhidgetManager();
				phidgetManager.Attach += new PhidgetsNET.AttachEventHandler(phidgetManager_Attach);
				phidgetManager.Detach += new PhidgetsNET.DetachEventHandler(phidgetManager_Detach);
				phidgetManager.Error += new PhidgetsNET.ErrorEventHandler(phidgetManager_Error);
                        
				WSConnectionHashtable.Add(id, newWS);
				updateServerList();
				listBoxServers.SelectedIndex = listBoxServers.Items.IndexOf(id);
                
				textBoxAddID.Text = "";
				buttonAdd.Enabled = false;
			}
		}

		/// <summary>
		/// Rebuilds the list from the hashtable keys and restores the previous index, or 0 when
		/// nothing was selected. Hashtable enumeration order is not insertion order, so the
		/// restored index may point at a different ID.
		/// </summary>
		private void updateServerList()
		{
			int index = listBoxServers.SelectedIndex;
			if (index == -1) index = 0;
			if (listBoxServers.Items.Count > 0)
			{
				listBoxServers.Items.Clear();
			}
			if (WSConnectionHashtable.Count > 0)
			{
				foreach(string key in WSConnectionHashtable.Keys)
				{
					listBoxServers.Items.Add(key);
				}
			}
			if (listBoxServers.Items.Count > 0)
			{
				listBoxServers.SelectedIndex = index;
			}
		}

		private void textBoxAddID_TextChanged(object sender, System.EventArgs e)
		{
			// Adding is allowed only for a non-empty ID not already in the table.
			if (WSConnectionHashtable.ContainsKey(textBoxAddID.Text) || textBoxAddID.Text == "")
			{
				buttonAdd.Enabled = false;
			}
			else
			{
				buttonAdd.Enabled = true;
			}
		}
	
		#endregion

		private void message(string message)
		{
			if (echoDebugMessages == true)
			{
				Console.WriteLine("PhidgetSDConnector: "+message);
			}
		}
		
		#region Web Services UI
		private void listBoxServers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updateWSConfigPanel();
		}
		
		/// <summary>
		/// Assigning SelectedIndex raises SelectedIndexChanged, which runs this method again before
		/// the rest of this call continues. With no items, the panel is blanked and both option
		/// groups are disabled.
		/// </summary>
		private void updateWSConfigPanel()
		{
			if (listBoxServers.SelectedIndex == -1 && listBoxServers.Items.Count > 0)
			{
				listBoxServers.SelectedIndex = 0;
			}
			if (listBoxServers.SelectedIndex == -1)
			{
				textBoxID.Text = "";
				textBoxIP.Text = "";
				textBoxLocation.Text = "";
				textBoxOwner.Text = "";
				textBoxPassword.Text = "";
				textBoxPort.Text = "";
				textBoxKeywords.Text = "";

				labelWSConnected.BackColor = COLOR_GREY;
				labelWSConnected.Text = "Not connected";

				buttonWSConnect.Text = "Connect";

				groupBoxServerOptions.Enabled = false;
				groupBoxServerMetadata.Enabled = false;
			}
			else
			{
				string key = (string)listBoxServers.SelectedItem;
				if (WSConnectionHashtable.Contains(key))
				{
					WSConnections ws = (WSConnections)WSConnectionHashtable[key];
					textBoxID.Text = key;
					textBoxIP.Text = ws.ServerIP;
					textBoxLocation.Text = ws.ServerLocation;
					textBoxOwner.Text = ws.ServerOwner;
					textBoxPassword.Text = ws.ServerPassword;
					textBoxPort.Text = "" + ws.ServerPort;
					textBoxKeywords.Text ="" + ws.ServerKeywords;

					groupBoxServerOptions.Enabled = true;
					groupBoxServerMetadata.Enabled = true;

					if (ws.IsConnected)
					{
						labelWSConnected.BackColor = COLOR_GREEN;
						labelWSConnected.Text = "Connected";
						buttonWSConnect.Text = "Disconnect";
					}
					else
					{
						labelWSConnected.BackColor = COLOR_RED;
						labelWSConnected.Text = "Not connected";
						buttonWSConnect.Text = "Connect";
					}
				}
			}

			// The count is rebuilt from scratch each time. The timer label therefore changes only
			// after this method runs, not when a connection drops on its own.
			counterConnectedWebServices = 0; // Lets recount this everytime this function is called.
            
			if (WSConnectionHashtable.Count > 0)
			{
				foreach(string key in WSConnectionHashtable.Keys)
				{
					WSConnections ws = (WSConnections)WSConnectionHashtable[key];
					if (ws.IsConnected)
					{
						counterConnectedWebServices++;
					}
				}
			}
		}


		private void buttonUpdateValues_Click(object sender, System.EventArgs e)
		{
			applyValues();
		}

		/// <summary>
		/// Copies the edited panel fields into the selected connection. An ID that is no longer in
		/// the table leaves everything unchanged.
		/// </summary>
		private void applyValues()
		{
			string key = (string)listBoxServers.SelectedItem;
			if (WSConnectionHashtable.Contains(key))
			{
				WSConnections ws = (WSConnections)WSConnectionHashtable[key];
				ws.ServerIP = textBoxIP.Text;
				ws.ServerLocation = textBoxLocation.Text;
				ws.ServerOwner = textBoxOwner.Text;
				ws.ServerPassword = textBoxPassword.Text;
				// A port that is not an integer leaves the stored port as it was.
				int port;
				if (int.TryParse(textBoxPort.Text, out port))
					ws.ServerPort = port;
				ws.ServerKeywords = textBoxKeywords.Text;
			}
		}


		private void textBoxAddID_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				addNewWSConnection(textBoxAddID.Text);
			}
		}

		/// <summary>
		/// The action is chosen by the caption, which updateWSConfigPanel sets from the
		/// connection's IsConnected. The button is re-enabled only after connect or disconnect
		/// returns.
		/// </summary>
		private void buttonWSConnect_Click(object sender, System.EventArgs e)
		{
			buttonWSConnect.Enabled = false;
			labelWSConnected.Text = "Open connection...";

			if (buttonWSConnect.Text == "Connect")
			{
				connectToWS(textBoxID.Text);
			}
			else
			{
				disconnectFromWS(textBoxID.Text);
			}
			buttonWSConnect.Enabled = true;
		}

		/// <summary>
		/// Edits are applied first, so the connection uses the IP and port currently on screen. A
		/// connection that is already open is not reconnected.
		/// </summary>
		private void connectToWS(string key)
		{
			applyValues();

			if (WSConnectionHashtable.Contains(key))
			{
				WSConnections ws = (WSConnections)WSConnectionHashtable[key];
				if (ws.IsConnected == false)
				{
					ws.connect();
				}
			}
			updateWSConfigPanel();
		}

		private void disconnectFromWS(string key)
		{
			applyValues();

			if (WSConnectionHashtable.Contains(key))
			{
				WSConnections ws = (WSConnections)WSConnectionHashtable[key];
				if (ws.IsConnected)
				{
					ws.disconnect();
					// After the link closes, every row that came from this server's IP and port is
					// marked as detached.
					updatePhidgetConnections(ws.ServerIP, ws.ServerPort);
				}
			}
			updateWSConfigPanel();
		}

		/// <summary>
		/// Rows match on column 3 (IP) and column 4 (port as text). The type, serial and version
		/// are taken from columns 0, 1 and 5, the layout built in updatePhidgetStatus.
		/// </summary>
		private void updatePhidgetConnections(string ip, int port)
		{
			foreach(ListViewItem li in listViewPhidgets.Items)
			{
				if (li.SubItems[3].Text == ip && li.SubItems[4].Text == ""+port)
				{
					updatePhidgetStatus(li.SubItems[0].Text, int.Parse(li.SubItems[1].Text), false, ip, port, int.Parse(li.SubItems[5].Text));
				}
			}
		}
		#endregion

		// This function gets called when a new Phidget device has attached to the Phidget Web Services API;
		private void phidgetManager_Attach(object sender, PhidgetsNET.AttachEventArgs e)
		{
			PhidgetsNET.Phidget phidget = e.getPhidget();
			int serialNo = phidget.GetSerialNumber();
			lock(cachePhidgetDevices)
			{
				// Entries are keyed by device type plus serial, under the same lock that other
				// users of cachePhidgetDevices take.
				cachePhidgetDevices[phidget.GetDeviceType()+serialNo] = phidget;
			}
		}


		// This function is called when any phidget device detaches from the Phidget Web Services API:
		private void phidgetManager_Detach(object sender, PhidgetsNET.DetachEventArgs e)
		{
			PhidgetsNET.Phidget phidget = e.getPhidget();
			int serialNo = phidget.GetSerialNumber();
			lock(cachePhidgetDevices)
			{
				// This writes the same key as the attach handler, so the cache keeps the latest
				// object reported for each device.
				cachePhidgetDevices[phidget.GetDeviceType()+serialNo] = phidget;
			}
		}
		private void phidgetManager_Error(object sender, PhidgetsNET.ErrorEventArgs e)
		{
			// The code and text reach the console only when echoDebugMessages is true.
			message("Error: "+ e.getCode()+", "+e.getError());
		}

		/// <summary>
		/// Create new list and new SharedDictionary keys if the passed device does
		/// not already exist. If it does exist, update the attached/detached status.
		/// </summary>
		/// <param name="serial">Unique Serial number given by the Phidgets (if ==0 then it has no unique serial no).</param>
		/// <param name="attached">Attached or Detached.</param>
		private void updatePhidgetStatus(string type, int serial, bool attached, string ip, int port, int version )
		{
			// Serials of 0 or -1 are treated as having no unique number and are ignored entirely,
			// so no row and no dictionary key is created.
			if (serial == -1 || serial == 0) return;

			bool foundLVI = false;
			bool addedNewDevice = false;

			if (listViewPhidgets.Items.Count > 0)
			{
				foreach(object item in listViewPhidgets.Items)
				{
					ListViewItem li = (ListViewItem)item;
					// Rows match on serial alone, and every matching row is updated. Each update
					// writes attached.transient with this dictionary's Id before writing the
					// attached flag.
					if (li.SubItems[1].Text == ""+serial)
					{
						if (attached)
						{
							li.SubItems[2].Text = ""+true;
							li.ImageIndex = 1;
							listViewPhidgets.ChangeItemAttach(li);
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+type+"/"+serial+"/attached.transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+type+"/"+serial+"/attached"] = true;
						} 
						else
						{
							li.SubItems[2].Text = ""+false;
							li.ImageIndex = 0;
							listViewPhidgets.ChangeItemDetach(li);
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+type+"/"+serial+"/attached.transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+type+"/"+serial+"/attached"] = false;
						}
						foundLVI = true;
					}
				}
			}
			if (!foundLVI)
			{
				// The columns are type, serial, attached, IP, port and version. Image 1 marks an
				// attached device and image 0 a detached one, as in the update branch above.
				ListViewItem lvi = new ListViewItem(type, attached ? 1 : 0);
				lvi.SubItems.Add(""+serial);
				lvi.SubItems.Add(""+attached);
				lvi.SubItems.Add(ip);
				lvi.SubItems.Add(""+port);
				lvi.SubItems.Add(""+version);
				listViewPhidgets.AddItem(lvi);
				sharedDictionary[SHAREDDICTIONARY_BASEKEY+type+"/"+serial+"/attached.transient"] = sharedDictionary.Id;
				sharedDictionary[SHAREDDICTIONARY_BASEKEY+type+"/"+serial+"/attached"] = attached;
				addedNewDevice = true;
			}

			if (addedNewDevice)
			{
				message("Create new phidget "+serial);

				// Only a device whose row was created in this call reaches the switch. Type names
				// without a case pass through with no effect.
				switch(type)
				{
					#region Accelerometer
					case "PhidgetAccelerometer":
					{
						
						break;
					}
						#endregion
						#region Encoder
					case "PhidgetEncoder":
					{
						
						break;
					}
						#endregion
						#region InterfaceKit
					case "PhidgetInterfaceKit":
					{
						
						break;
					}
						#endregion
						#region Led
					case "PhidgetLED":
					{
						
						break;
					}
						#endregion
						#region MotorControl
					case "PhidgetMotorControl":
					{
						
						break;
					}
						#endregion
						#region Ph Sensor
					case "PhidgetPHSensor":
					{
						
						break;
					}
						#endregion
						#region RFID
					case "PhidgetRFID":
					{
						
						break;
					}
						#endregion
						#region Servo
					case "PhidgetServo":
					{
						
						break;
					}
						#endregion
						#region Temperature
					case "PhidgetTemperatureSensor":
					{
						
						break;
					}
						#endregion
						#region TextLCD
					case "PhidgetTextLCD":
					{
						
						break;
					}
						#endregion
						#region TextLED
					case "PhidgetTextLED":
					{
						
						break;
					}
						#endregion
						#region Weight
					case "PhidgetWeightSensor":
					{
						
						break;
					}
						#endregion
				}
			}
		}
	}
}
