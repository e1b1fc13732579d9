/*
 * Mirrors one locally connected Phidget board into a list view row and into keys of the shared
 * dictionary under SHAREDDICTIONARY_BASEKEY + name + "/" + serial. The row for a board is found by
 * its lower-cased name and serial text. A detach updates that row, writes attached = false and
 * drops the board's wrapper from localPhidgetDeviceHashtable. An attach, or the first sighting of
 * an attached board, builds a typed wrapper around the device, subscribes its change handlers,
 * seeds its state keys and stores the wrapper in localPhidgetDeviceHashtable. Every value key
 * written here is preceded by a companion ".transient" key holding sharedDictionary.Id.
 */
using System;
using System.Windows.Forms;

using GroupLab.Networking;
using SharedDictionaryController;
using GroupLab.Phidgets;
using GroupLab.Phidgets.Interop;

namespace SharedPhidgetsConnector
{
	public partial class FormSharedPhidgetsGUI : System.Windows.Forms.Form
	{
		/// <summary>
		/// Called with a device whose Attached flag gives the new state. The same method handles
		/// both attach and detach, and the create flag decides whether the attach setup runs. Any
		/// exception is caught and logged, so a failure midway leaves the row and keys written so
		/// far in place.
		/// </summary>
		private void updateLocalPhidgetStatus(GroupLab.Phidgets.PhidgetDevice phidgetDevice)
		{
			try
			{
				// While disconnected the call returns before anything is recorded, so no row and
				// no keys exist for devices seen during that time.
				if (!IsConnected)
					return;
				
				// The name is lower-cased before use. List column 0, the comparisons with the
				// Constants names, the dictionary keys and the hashtable key all use this
				// lower-case form.
				String phidgetName = phidgetDevice.Name.ToLower();
				int serialNumber = phidgetDevice.SerialNumber;
				bool attached = phidgetDevice.Attached;
				float version = phidgetDevice.Version;
				// A serial of -1 or 0 ends the call before any row, metadata list or dictionary
				// update.
				if (serialNumber == -1 || serialNumber == 0)
					return;
				
				bool match = false;
				bool create = false;
				// This runs for every valid call, detaches included, before the list view is
				// consulted.
				UpdateMetadataDeviceList(phidgetName, serialNumber, attached);
				if (listViewLocalPhidgets.Items.Count > 0)
				{
					foreach (ListViewItem listViewItem in listViewLocalPhidgets.Items)
					{
						// The serial column holds the number as text, so serial 12345 matches only
						// the string "12345" together with the same name. The loop does not stop
						// at the first hit, so duplicate rows would all be updated.
						if (listViewItem.SubItems[1].Text == ""+serialNumber && listViewItem.SubItems[0].Text == phidgetName)
						{
							if (attached)
							{
								message("Finding item in list, set to attached "+serialNumber);
								listViewItem.ImageIndex = 1;
								// ""+true produces "True". New rows use the same form, so this
								// column reads the same whichever path set it.
								listViewItem.SubItems[2].Text = ""+true;
								listViewLocalPhidgets.ChangeItemAttach(listViewItem);
								// A listed board coming back attached goes through the full
								// creation path again, with a new wrapper and freshly seeded keys.
								create = true;
							}
							else
							{
								message("Finding item in list, set to detached "+serialNumber);
								listViewItem.ImageIndex = 0;
								listViewItem.SubItems[2].Text = ""+false;
								listViewLocalPhidgets.ChangeItemDetach(listViewItem);

								if (checkBoxRemoveEntries.Checked)
								{
									// With the option checked, the board's subtree is removed
									// before attached is written below. The attached = false value
									// is therefore present after removal and is not wiped by it.
									sharedDictionary.Remove(SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/*");
								}
								sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/attached.transient"] = sharedDictionary.Id;
								sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/attached"] = false;
								
								// Dropping the wrapper lets a later re-attach store its new
								// wrapper. The adds below skip a key that already exists, so a
								// stale entry would otherwise stay.
								if (localPhidgetDeviceHashtable.ContainsKey(phidgetName+serialNumber))
								{
									message("Remove device from local hashtable "+phidgetName+"-"+serialNumber);
									localPhidgetDeviceHashtable.Remove(phidgetName+serialNumber);
								}
							}
							// match is set for attach and detach alike, so a listed board never
							// gets a second row.
							match = true;
						}
					}
				}
				
				if (!match)
				{
					// A first sighting of a detached board gets the detached icon and does not run
					// the creation path.
					ListViewItem listViewItem = new ListViewItem(phidgetName, attached ? 1 : 0);
					listViewItem.SubItems.Add(""+serialNumber);
					listViewItem.SubItems.Add(""+attached);
					// Column 3 holds the device version. Matching rows above never update it.
					listViewItem.SubItems.Add(""+version);
					listViewLocalPhidgets.AddItem(listViewItem);
					create = attached;
				}
				
				// create is true for a re-attach of a listed board or for a new row of an attached
				// board. It is never true for a detach.
				if (create)
				{
					// The name picks the typed branch. A name that matches none of the constants
					// skips wrapper creation, but still gets the attacheddate, version, metadata
					// and attached keys below.
					message("Create new local phidget "+serialNumber);
					if (phidgetName == Constants.PHIDGET_IF)
					{
						message("Add Local InterfaceKit:");
						// The wrapper wraps the device passed in. Handlers are subscribed before
						// the keys are seeded, so changes reported during seeding reach the
						// handlers.
						InterfaceKit localInterfaceKit = new InterfaceKit();
						localInterfaceKit.PhidgetDevice = phidgetDevice;
						localInterfaceKit.Attach += new System.EventHandler(localPhidget_Attach);
						localInterfaceKit.InputChange += new BitStateChangeEventHandler(localInterfaceKit_InputChange);
						localInterfaceKit.OutputChange += new BitStateChangeEventHandler(localInterfaceKit_OutputChange);
						localInterfaceKit.SensorChange += new IndexSensorChangeEventHandler(localInterfaceKit_SensorChange);
						
						// One key pair is written per index. For board 12345, input 0 is stored at
						// SHAREDDICTIONARY_BASEKEY + name + "/12345/input/0" with its current
						// state.
						for (int i = 0; i < localInterfaceKit.Inputs.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/input/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/input/" + i] = localInterfaceKit.Inputs[i].State;
						}

						for (int i = 0; i < localInterfaceKit.Outputs.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/output/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/output/" + i] = localInterfaceKit.Outputs[i].State;
						}

						for (int i = 0; i < localInterfaceKit.Sensors.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/sensor/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/sensor/" + i] = localInterfaceKit.Sensors[i].Value;
						}

						// The count keys give the number of indexed entries under input, output
						// and sensor for this board.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/inputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/inputcount"] = localInterfaceKit.Inputs.Count;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/outputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/outputcount"] = localInterfaceKit.Outputs.Count;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/sensorcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/sensorcount"] = localInterfaceKit.Sensors.Count;
						
						// Adds happen under a lock and only when the key is absent. If an entry
						// for name+serial already exists, it stays and the wrapper just built is
						// not stored.
						lock (localPhidgetDeviceHashtable)
						{
							if (!localPhidgetDeviceHashtable.ContainsKey(phidgetName+serialNumber))
							{
								localPhidgetDeviceHashtable.Add(phidgetName+serialNumber, localInterfaceKit);
							}
						}
						
						message("Local InterfaceKit ready initialized.");
					}
					else if (phidgetName == Constants.PHIDGET_RFID)
					{
						message("Add Local RFID:");
						RFID localRFID = new RFID();
						localRFID.PhidgetDevice = phidgetDevice;
						localRFID.Attach += new System.EventHandler(localPhidget_Attach);
						localRFID.Tag += new RFIDTagEventHandler(localRFID_Tag);
						localRFID.OutputChange += new BitStateChangeEventHandler(localRFID_OutputChange);
						// RFID boards publish only their outputs and a tag key. No input or sensor
						// keys are written for them.
						for (int i = 0; i < localRFID.Outputs.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/output/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/output/" + i] = localRFID.Outputs[i].State;
						}
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/outputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/outputcount"] = localRFID.Outputs.Count;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/tag.transient"] = sharedDictionary.Id;
						// The tag starts as an empty string on each attach, replacing any value
						// left from before.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/tag"] = "";
						
						lock (localPhidgetDeviceHashtable)
						{
							if (!localPhidgetDeviceHashtable.ContainsKey(phidgetName+serialNumber))
							{
								localPhidgetDeviceHashtable.Add(phidgetName+serialNumber, localRFID);
							}
						}
						
						message("Local RFID ready initialized.");
					}
					else if (phidgetName == Constants.PHIDGET_SERVO)
					{
						message("Add Local Servo:");
						Servo localServo = new Servo();
						localServo.PhidgetDevice = phidgetDevice;
						localServo.Attach += new System.EventHandler(localPhidget_Attach);
						localServo.PositionChange += new ServoEventHandler(localServo_PositionChange);
						
						for (int i = 0; i < localServo.Motors.Count; i++)
						{
							// Both the position key and the setservoposition key start from the
							// motor's current position, so they are equal right after attach.
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/servoposition/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/servoposition/" + i] = localServo.Motors[i].Position;
							
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/setservoposition/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/setservoposition/" + i] = localServo.Motors[i].Position;
						}
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motorscount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motorscount"] = localServo.Motors.Count;
						
						lock (localPhidgetDeviceHashtable)
						{
							if (!localPhidgetDeviceHashtable.ContainsKey(phidgetName+serialNumber))
							{
								localPhidgetDeviceHashtable.Add(phidgetName+serialNumber, localServo);
							}
						}
						
						message("Local Servo ready initialized.");
					}
					else if (phidgetName == Constants.PHIDGET_TEXTLCD)
					{
						message("Add Local TextLCD:");
						TextLCD localTextLCD = new TextLCD();
						localTextLCD.PhidgetDevice = phidgetDevice;
						localTextLCD.Attach += new System.EventHandler(localPhidget_Attach);
						
						// display and display/set are both seeded with the current display text,
						// so the two start out equal.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/display.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/display"] = localTextLCD.Display;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/display/set.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/display/set"] = localTextLCD.Display;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/scrolling.transient"] = sharedDictionary.Id;
						// scrolling is seeded as false. It is not read from the board, unlike the
						// other LCD keys.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/scrolling"] = false;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/backlight.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/backlight"] = localTextLCD.Backlight;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/cursorblink.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/cursorblink"] = localTextLCD.CursorBlink;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/columncount.transient"] = sharedDictionary.Id;
						// Column and row counts give the dimensions of the display.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/columncount"] = localTextLCD.NumColumns;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/rowcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/rowcount"] = localTextLCD.NumRows;
						
						lock (localPhidgetDeviceHashtable)
						{
							if (!localPhidgetDeviceHashtable.ContainsKey(phidgetName+serialNumber))
							{
								localPhidgetDeviceHashtable.Add(phidgetName+serialNumber, localTextLCD);
							}
						}
						
						message("Local TextLCD ready initialized.");
					}
					else if (phidgetName == Constants.PHIDGET_ENCODER)
					{
						message("Add Local Encoder:");
						Encoder localEncoder = new Encoder();
						localEncoder.PhidgetDevice = phidgetDevice;
						localEncoder.Attach += new System.EventHandler(localPhidget_Attach);
						localEncoder.InputChange += new BitStateChangeEventHandler(localEncoder_InputChange);
						localEncoder.PositionChange += new EncoderPositionChangeEventHandler(localEncoder_PositionChange);
						
						// Encoder boards get counts for encoders and inputs, followed by per-index
						// input states and per-encoder keys.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/encoderscount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/encoderscount"] = localEncoder.Encoders.Count;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/inputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/inputcount"] = localEncoder.Inputs.Count;
						
						for (int i = 0; i < localEncoder.Inputs.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/input/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/input/" + i] = localEncoder.Inputs[i].State;
						}

						for (int i = 0; i < localEncoder.Encoders.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/encoder/" + i + "/displacement.transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/encoder/" + i + "/displacement"] = localEncoder.Encoders[i].Position;
							
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/encoder/" + i + "/time.transient"] = sharedDictionary.Id;
							// time starts at 0 for each encoder on every attach. It is not read
							// from the board.
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/encoder/" + i + "/time"] = 0;
							
						}
						
						lock (localPhidgetDeviceHashtable)
						{
							if (!localPhidgetDeviceHashtable.ContainsKey(phidgetName+serialNumber))
							{
								localPhidgetDeviceHashtable.Add(phidgetName+serialNumber, localEncoder);
							}
						}
						
						message("Local Encoder ready initialized.");
					}
					else if (phidgetName == Constants.PHIDGET_MOTORCONTROL)
					{
						message("Add Local Motorcontrol:");
						MotorControl localMotorControl = new MotorControl();
						localMotorControl.PhidgetDevice = phidgetDevice;
						localMotorControl.Attach += new System.EventHandler(localPhidget_Attach);

						// Three handlers are subscribed: inputs, motor changes and torque changes.
						// The seeded keys cover inputs, speed and acceleration.
						localMotorControl.InputChange += new BitStateChangeEventHandler(localMotor_InputChange);
						localMotorControl.MotorChange += new IndexSensorChangeEventHandler(localMotor_MotorChange);
						localMotorControl.TorqueChange += new IndexSensorChangeEventHandler(localMotor_TorqueChange);
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motorscount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motorscount"] = localMotorControl.Motors.Count;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/inputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/inputcount"] = localMotorControl.Inputs.Count;
						
						for (int i = 0; i < localMotorControl.Inputs.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/input/" + i + ".transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/input/" + i] = localMotorControl.Inputs[i].State;
						}

						for (int i = 0; i < localMotorControl.Motors.Count; i++)
						{
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motor/" + i + "/speed.transient"] = sharedDictionary.Id;
							// Speed and acceleration are seeded per motor index from the wrapper's
							// current values.
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motor/" + i + "/speed"] = localMotorControl.Motors[i].Speed;
							
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motor/" + i + "/acceleration.transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/motor/" + i + "/acceleration"] = localMotorControl.Motors[i].Acceleration;
							
						}
						
						lock (localPhidgetDeviceHashtable)
						{
							if (!localPhidgetDeviceHashtable.ContainsKey(phidgetName+serialNumber))
							{
								localPhidgetDeviceHashtable.Add(phidgetName+serialNumber, localMotorControl);
							}
						}
						message("Local motor control ready initialized.");
					}
					
					// These keys are written for every created board, whatever its type.
					// attacheddate is the local time of this call.
					sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/attacheddate.transient"] = sharedDictionary.Id;
					sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/attacheddate"] = DateTime.Now;

					sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/version.transient"] = sharedDictionary.Id;
					sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/version"] = version;
					
					// Metadata is copied from the text boxes only at attach time. Later edits to
					// those boxes are not pushed by this method.
					if (checkBoxAddMetadata.Checked)
					{
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/location.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/location"] = textBoxLocalLocation.Text;

						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/owner.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/owner"] = textBoxLocalOwner.Text;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/keywords.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/keywords"] = textBoxLocalKeywords.Text;
						
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/ip.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/ip"] = textBoxLocalIP.Text;
						
						// Transmission happens after the four metadata keys are written, with the
						// serial passed as text.
						TransmitMetadata(phidgetName, serialNumber.ToString());
					}
					
					// attached = true is written last, after all other keys for this board.
					sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/attached.transient"] = sharedDictionary.Id;
					sharedDictionary[SHAREDDICTIONARY_BASEKEY + phidgetName + "/" + serialNumber + "/attached"] = true;
				}
			}
			catch (Exception e)
			{
				// The full exception text, including the stack trace, goes to the message log. The
				// exception is not rethrown.
				message(e.ToString());
			}
		}
	}
}
