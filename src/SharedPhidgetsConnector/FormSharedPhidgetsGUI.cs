/*
 * Bridges locally attached Phidget hardware to a GroupLab SharedDictionary and keeps per-device
 * metadata in an XML file in the current directory. Construction runs the designer setup, then
 * InitializeClass, which wraps two hashtables as synchronized and creates the dictionary, a
 * subscription, two fading list views and the status icons. It also decides whether caption
 * animation is available and starts two background threads. One thread drains cachePhidgetDevices
 * once a second and reports each device's status; the other drains cacheServoControl every 200 ms
 * and moves local servos. The metadata methods all dereference metadataConfig, so
 * InitializeMetadata must run before any of them. Metadata edits are keyed by the device type
 * label plus the serial label; each edit updates the in-memory config, mirrors it to the
 * dictionary when the device is attached, refreshes the list and rewrites the file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;
using System.Text;

using PhidgetsNET;
using GroupLab.Networking;
using GroupLab.Phidgets;
using Xstream.Core;

namespace SharedPhidgetsConnector
{
	
	/// <summary>
	/// Diese Klasse stellt das GUI da. Man kann der Anwendung damit IP Adresse, Port und Password des Servers angeben.
	/// Man kann Phidget Devices hinzufügen.
	/// </summary>
	public partial class FormSharedPhidgetsGUI : System.Windows.Forms.Form
	{

		#region GUI-FIELDS

		/// <summary>
		/// Win32 imports for finding windows and animating the caption; CharSet.Auto with LPTStr
		/// marshals the strings as Unicode on NT-based Windows.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		private static extern IntPtr FindWindowEx(IntPtr hwndParent, 
			IntPtr hwndChildAfter, 
			[MarshalAs(UnmanagedType.LPTStr)]
			string lpszClass, 
			[MarshalAs(UnmanagedType.LPTStr)]
			string lpszWindow);

		// Window Messages
		private const int WM_QUERYENDSESSION = 0x0011;

		/// <summary>
		/// Animates a rectangle from lprcFrom to lprcTo; idAni selects the kind of animation, such
		/// as IDANI_CAPTION below, and both RECTs are passed by reference.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		private static extern bool DrawAnimatedRects(IntPtr hwnd,int idAni,ref RECT lprcFrom, ref RECT lprcTo);

		/// <summary>
		/// Fills lpRect with the window's bounds in screen coordinates, which can serve as the
		/// start or end rectangle of DrawAnimatedRects.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		private static extern bool GetWindowRect(IntPtr hwnd, ref RECT lpRect);
		
		/// <summary>
		/// Win32 animation id passed as idAni to DrawAnimatedRects to request the title-bar style
		/// animation.
		/// </summary>
		private const int IDANI_CAPTION        = 0x00000003;     

		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.GroupBox groupBoxOptions;
		private System.Windows.Forms.Button buttonSaveConfig;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonLoadConfig;
		private System.Windows.Forms.GroupBox groupBoxMetdata;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox textBoxLocalKeywords;
		private System.Windows.Forms.TextBox textBoxLocalOwner;
		private System.Windows.Forms.TextBox textBoxLocalLocation;
		private System.Windows.Forms.CheckBox checkBoxAddMetadata;
		private System.Windows.Forms.CheckBox checkBoxRemoveEntriesOnExit;
		private System.Windows.Forms.Button buttonDeserializeSD;
		private System.Windows.Forms.Button buttonSerializeSD;
		private System.Windows.Forms.CheckBox checkBoxRemoveEntries;
		private System.Windows.Forms.CheckBox checkBoxLocalPhidgetManager;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelSDStatus;
        private System.Windows.Forms.TextBox textBoxSharedDictionary;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelServerInfo;
        private System.Windows.Forms.Label labelServerColourIndicator;
        private System.Windows.Forms.Button buttonApplyMetadataChanges;
        private System.Windows.Forms.TextBox textBoxKeywords;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBoxLocalIP;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Button buttonOpenSD;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label labelStatusSharedDictionary;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
    	private System.Windows.Forms.StatusBarPanel statusBarPanelActivity;
    	private System.Windows.Forms.StatusBarPanel statusBarPanelAttached;
        private System.Windows.Forms.StatusBarPanel statusBarPanelDetached;
    	private System.Windows.Forms.StatusBarPanel statusBarPanel1;
    	private System.Windows.Forms.StatusBarPanel statusBarPanelConnection;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Timer timerReconnect;
        private System.Windows.Forms.CheckBox checkBoxAutoReconnect;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.Button buttonMetadataDelete;
        private System.Windows.Forms.Button buttonMetadataAdd;
        private System.Windows.Forms.ListView listViewMetadata;
        private System.Windows.Forms.ListView listViewMetadataDevices;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Label labelDMlocation;
        private System.Windows.Forms.Label labelDMowner;
        private System.Windows.Forms.Label labelDMkeywords;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.GroupBox groupBoxDefaultMetadata;
		private System.Windows.Forms.GroupBox groupBoxUserMetadata;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Label labelDMserial;
		private System.Windows.Forms.Label labelDMdevice;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button buttonMetadataLoad;
        private System.Windows.Forms.Button buttonMetadataSave;
        private System.Windows.Forms.TextBox textBoxDebug;
        private System.Windows.Forms.Button buttonMetadataEdit;
        private System.Windows.Forms.Button buttonEditMetadataXML;
        private System.Windows.Forms.Button buttonEditXMLconfigFile;
        private System.Windows.Forms.CheckBox checkBoxConsoleLogging;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.TextBox textBoxAddID;
		private System.Windows.Forms.GroupBox groupBoxServerOptions;
		private System.Windows.Forms.GroupBox groupBoxServerMetadata;
		private System.Windows.Forms.Button buttonUpdateValues;
		private System.Windows.Forms.Label labelWSConnected;
		private System.Windows.Forms.Button buttonWSConnect;
		private System.Windows.Forms.Button buttonConnectToAllWS;
		private System.Windows.Forms.Button buttonDisconnectFromAllWS;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labelWebServices;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label labelConnectedWebServices;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private GroupLab.Networking.DictionaryInspector dictionaryInspector1;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label labelPhidgetsCount;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenu contextMenuTray;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemShow;
		private System.Windows.Forms.MenuItem menuItemHide;
		private System.Windows.Forms.TabPage tabPage5;
        #endregion

		public bool connectFlag;
		/// <summary>
		/// Synchronized wrapper around localPhidgetDeviceHashtableUnsafe, assigned in
		/// InitializeClass and null before it; the servo worker looks servos up here by servo type
		/// constant plus serial.
		/// </summary>
		private Hashtable localPhidgetDeviceHashtable;

		private GroupLab.Phidgets.PhidgetManager localPhidgetManager;
		private Thread workerThread;
		private Thread workerThreadServoControl;
		private bool echoDebugMessages = false;

		/// <summary>
		/// Null until InitializeMetadata assigns it; the add, delete, list, transmit and save
		/// methods all dereference it.
		/// </summary>
		private Metadata metadataConfig;
		private bool manualDisconnect;
		
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox listBoxServers;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TextBox textBoxIP;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxID;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.TextBox textBoxOwner;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		/// <summary>
		/// Created in InitializeClass rather than in the designer setup, and placed on tabPage3
		/// there.
		/// </summary>
		private PJControls.FadingListView listViewPhidgets;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal1;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal2;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal3;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal4;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal5;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal6;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal7;
		private System.Windows.Forms.ColumnHeader columnHeaderLocal8;
		private PJControls.FadingListView listViewLocalPhidgets;
		private System.Windows.Forms.Label label12;
		
		/// <summary>
		/// Pending Phidget objects keyed by string; threadExecution reports and then clears all of
		/// them under a lock on this table, so other code that fills it has to take the same lock.
		/// </summary>
		private System.Collections.Hashtable cachePhidgetDevices = new Hashtable();
		private Hashtable phidgetDeviceHashtable = new Hashtable();
		private SharedDictionary sharedDictionary;
		private System.Collections.Hashtable WSConnectionHashtable = new Hashtable();



		/// <summary>
		/// Backing store only; all access goes through the synchronized wrapper cacheServoControl.
		/// </summary>
		private System.Collections.Hashtable cacheServoControlUnsafe = new Hashtable();
		/// <summary>
		/// Synchronized wrapper holding ServoControlCommand values by key; a key holds a single
		/// command, so within one 200 ms drain at most one command per key is applied.
		/// </summary>
		private System.Collections.Hashtable cacheServoControl = null;
		private System.Collections.Hashtable localPhidgetDeviceHashtableUnsafe = new Hashtable();
		
		private GroupLab.Networking.Subscription subscription;
		private System.Windows.Forms.GroupBox groupBoxStatistic;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label labelConnectedPhidgets;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label labelNotifications;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label labelActuatorControlCalls;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label labelStartup;
	
		private bool IsConnected = false;
		private bool systemShutdown = false;
		/// <summary>
		/// Set in InitializeClass from the Windows version and the MinAnimate registry value; true
		/// means no caption animation.
		/// </summary>
		private bool animationDisabled = false;
		/// <summary>
		/// Becomes true only after both worker threads are running.
		/// </summary>
		private bool isInitialized = false;

		/// <summary>
		/// counterActuatorControlCalls grows on the servo worker thread, once per position set that
		/// did not throw.
		/// </summary>
		private long counterSensorNotifications = 0;
		private int counterConnectedWebServices = 0;
		private long counterActuatorControlCalls = 0;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Enabled and started at the end of InitializeClass, after the workers are running.
		/// </summary>
		private System.Windows.Forms.Timer timer;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public FormSharedPhidgetsGUI()
		{
			//
			// Benoetigt fuer Windows Form-Designer-Unterstuetzung
			//
			InitializeComponent();
			// Must follow InitializeComponent, because it attaches to designer-created controls
			// such as tabPage3, tabPage5, the column headers, listViewMetadataDevices and timer.
			InitializeClass();
		}

		private void InitializeClass() 
		{
			// Synchronized wrappers make single reads and writes safe between the form thread and
			// the workers; enumeration is still unsafe, which is why the workers also lock while
			// iterating.
			this.localPhidgetDeviceHashtable = System.Collections.Hashtable.Synchronized(localPhidgetDeviceHashtableUnsafe);
			this.cacheServoControl = System.Collections.Hashtable.Synchronized(this.cacheServoControlUnsafe);			
			this.sharedDictionary = new SharedDictionary();
			// Handlers are attached here, before anything can open the dictionary, so no Opened or
			// Closed event is missed.
			this.sharedDictionary.Opened += new EventHandler(this.sharedDictionary_Opened);
			this.sharedDictionary.Closed += new EventHandler(this.sharedDictionary_Closed);
			this.subscription = new Subscription();

			this.listViewPhidgets = new PJControls.FadingListView();
			this.tabPage3.Controls.Add(listViewPhidgets);
			
			// Reuses six designer column headers for the shared device view; the local view below
			// gets four.
			this.listViewPhidgets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[6] {
																								 this.columnHeader3,
																								 this.columnHeader4,
																								 this.columnHeader5,
																								 this.columnHeader6,
																								 this.columnHeader7,
																								 this.columnHeader8});
			this.listViewPhidgets.FullRowSelect = true;
			this.listViewPhidgets.GridLines = true;
			this.listViewPhidgets.Location = new System.Drawing.Point(8, 16);
			this.listViewPhidgets.Name = "listViewPhidgets";
			this.listViewPhidgets.Size = new System.Drawing.Size(656, 328);
			this.listViewPhidgets.TabIndex = 0;
			this.listViewPhidgets.View = System.Windows.Forms.View.Details;
			// New and changed rows fade in green and removed rows fade in red, over FadingTime.
			this.listViewPhidgets.AddColor = System.Drawing.Color.Green;
			this.listViewPhidgets.ChangeColor = System.Drawing.Color.Green;
			this.listViewPhidgets.DeleteColor = System.Drawing.Color.Red;
			this.listViewPhidgets.FadingTime = 10;
			this.listViewPhidgets.ForeColor = System.Drawing.Color.Black;


			// Same setup as the shared view, but placed on tabPage5 for locally attached devices.
			this.listViewLocalPhidgets = new PJControls.FadingListView();
			this.tabPage5.Controls.Add(listViewLocalPhidgets);
			
			this.listViewLocalPhidgets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[4] {
																								  this.columnHeaderLocal3,
																								  this.columnHeaderLocal4,
																								  this.columnHeaderLocal5,
																								  this.columnHeaderLocal8});
			this.listViewLocalPhidgets.FullRowSelect = true;
			this.listViewLocalPhidgets.GridLines = true;
			this.listViewLocalPhidgets.Location = new System.Drawing.Point(8, 16);
			this.listViewLocalPhidgets.Name = "listViewLocalPhidgets";
			this.listViewLocalPhidgets.Size = new System.Drawing.Size(656, 328);
			this.listViewLocalPhidgets.TabIndex = 0;
			this.listViewLocalPhidgets.View = System.Windows.Forms.View.Details;
			this.listViewLocalPhidgets.AddColor = System.Drawing.Color.Green;
			this.listViewLocalPhidgets.ChangeColor = System.Drawing.Color.Green;
			this.listViewLocalPhidgets.DeleteColor = System.Drawing.Color.Red;
			this.listViewLocalPhidgets.FadingTime = 10;
			this.listViewLocalPhidgets.ForeColor = System.Drawing.Color.Black;
        


			Assembly thisExe = Assembly.GetExecutingAssembly();
			// Resource names are the default namespace plus the file name;
			// GetManifestResourceStream returns null when a name does not match an embedded
			// resource.
			Stream greenGif = thisExe.GetManifestResourceStream("SharedPhidgetsConnector.green.gif");
			Stream redGif  = thisExe.GetManifestResourceStream("SharedPhidgetsConnector.red.gif");
			Stream orangeGif = thisExe.GetManifestResourceStream("SharedPhidgetsConnector.orange.gif");
			Bitmap green = new Bitmap(greenGif);
			Bitmap red  = new Bitmap(redGif);
			Bitmap orange = new Bitmap(orangeGif);

			// create an imagelist and load the built in icon into it. 
			ImageList iconList = new ImageList();           
			// The insertion order fixes the image indices used elsewhere: 0 is red for detached, 1
			// is green for attached, and 2 is the orange image, used for devices
			// known only from metadata.
			iconList.Images.Add(red);	        
			iconList.Images.Add(green);
			iconList.Images.Add(orange);

			// and make the listview control use this list.       
			this.listViewPhidgets.SmallImageList = iconList;
            // One image list serves all three views, so an image index means the same state in
            // each of them.
            this.listViewLocalPhidgets.SmallImageList = iconList;
            this.listViewMetadataDevices.SmallImageList = iconList;



			OperatingSystem osInfo = Environment.OSVersion;

			Version verInfo = osInfo.Version;
			int majorVersion = verInfo.Major; 
			int minorVersion = verInfo.Minor; 
			// Default that the branch below always overwrites.
			animationDisabled = false;

			if(majorVersion == 5 && minorVersion > 0) // We are running on Windows XP or Server 2003
			{
				// OpenSubKey returns null if the key is missing, and GetValue returns null if the
				// value is missing. Either way the animation stays on.
				Microsoft.Win32.RegistryKey regKeyWindowsControl=Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop\\WindowMetrics",true);
				object regValue= regKeyWindowsControl == null ? null : regKeyWindowsControl.GetValue("MinAnimate");
				// MinAnimate is stored as a string; a value of "0" means the user turned window
				// animation off, so it is disabled here as well.
				if(regValue != null && Convert.ToInt32(regValue.ToString()) == 0) animationDisabled = true;
				else animationDisabled = false;
			}
			else
			{
				// Animation is not supported on other Windows versions.
				animationDisabled = true;
			}




			/*
			 * Start Thread to listen for changes in phidget devices. Because phidget library uses apartment-threaded
			 * controls, we cannot use events. Because at this time, phidget dll files are included in 
			 * SharedPhidgetsConnector.exe, so we are using a background thread to monitor changes.
			 */
			workerThread = new Thread(new ThreadStart(threadExecution));
			// Background threads do not keep the process alive, so the endless loops end when the
			// application exits.
			workerThread.IsBackground = true;
			workerThread.Start();			
			workerThreadServoControl = new Thread(new ThreadStart(threadExecutionServoControl));
			workerThreadServoControl.IsBackground = true;
			workerThreadServoControl.Start();
			

			isInitialized = true;

			timer.Enabled = true;
			timer.Start();

            // Fixed start width of 704 pixels, set after the designer layout.
            this.Width = 704;
		}

		/// <summary>
		/// Loads connector-metadata.xml with XStream and lists each described device. A missing
		/// file or a parse error leaves an empty Metadata object, so later methods can still
		/// dereference metadataConfig. Other I/O errors are not caught and propagate to the caller.
		/// </summary>
		private void InitializeMetadata() 
		{
			/**
			 * Open XML file
			 */			
			string metadataXml = "";
			// Resolved against the current working directory, which may differ from the
			// executable's folder; SaveMetadata writes to the same path.
			string file = System.IO.Directory.GetCurrentDirectory() + "\\connector-metadata.xml";
			try 
			{
				System.IO.TextReader tr = new System.IO.StreamReader(file);
				metadataXml = tr.ReadToEnd();
				tr.Close();
			} 
			catch (System.IO.FileNotFoundException) 
			{
				this.message("Metadata file not found.");
				this.metadataConfig = new Metadata();
				return;
			}
      
			/**
			 * Initialize content of metadata XML file
			 */
			try 
			{
				Xstream.Core.XStream xstream = new Xstream.Core.XStream();
				this.metadataConfig = xstream.FromXml(metadataXml) as Metadata;
			} 
			catch (Exception ex) 
			{
				this.message("Metadata XML parse error. " + ex);
				this.metadataConfig = new Metadata();
				return;
			}
      
			/**
			 * ListView
			 */			
			foreach(string key in this.metadataConfig.DeviceEntries.Keys) 
			{
				// Each entry becomes a row with its type as the text and its serial in column 1,
				// using orange image 2. A row already matching both type and serial is not added
				// again.
				MetadataEntry entry = (MetadataEntry)this.metadataConfig.DeviceEntries[key];

				bool found = false;
				foreach(ListViewItem li in this.listViewMetadataDevices.Items) 
				{
					if (li.Text.Equals(entry.Type) && li.SubItems[1].Text.Equals(entry.Serial))
					{
						found = true;
					}
				}
				if (!found) 
				{
					ListViewItem item = new ListViewItem(entry.Type, 2);
					item.SubItems.Add(entry.Serial);
					this.listViewMetadataDevices.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Serializes metadataConfig with XStream, then reloads it into an XmlDocument only so it
		/// can be written out UTF-8 encoded with four-space indentation, replacing the whole file.
		/// </summary>
		private void SaveMetadata() 
		{
			Xstream.Core.XStream xstream = new Xstream.Core.XStream();
			string metadataXml = xstream.ToXml(this.metadataConfig);  
      
			string file = System.IO.Directory.GetCurrentDirectory() + "\\connector-metadata.xml";                   
			XmlTextWriter xtw = new XmlTextWriter(file, System.Text.Encoding.UTF8);
			xtw.Formatting = Formatting.Indented;
			xtw.Indentation = 4;            
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(metadataXml);      
			doc.WriteTo(xtw);
			xtw.Close();		
		}

		/// <summary>
		/// Sets one key/value pair for the device shown in the labels. The device key is the type
		/// label followed by the serial label, e.g. "PhidgetServo" and "1234" give
		/// "PhidgetServo1234"; if both are blank the call does nothing. Every existing pair with
		/// the same key is overwritten; otherwise a pair is appended, and an unknown device gets a
		/// new entry.
		/// </summary>
		public void AddMetadataEntry(string valuekey, string val) 
		{
			string key = this.labelDMdevice.Text + this.labelDMserial.Text;
			if (key == "") return;

			if (this.metadataConfig.DeviceEntries.ContainsKey(key)) 
			{
				MetadataEntry metadataEntry = ((MetadataEntry)this.metadataConfig.DeviceEntries[key]);

				bool found = false;
				foreach (MetadataPair mp in metadataEntry.MetadataEntries) 
				{
					if (mp.key.Equals(valuekey)) 
					{
						mp.val = val;
						found = true;
					}
				}

				if (!found) 
				{
					MetadataPair mP = new MetadataPair();
					mP.key = valuekey;
					mP.val = val;
					metadataEntry.MetadataEntries.Add(mP);
				}
			} 
			else 
			{
				MetadataEntry metadataEntry = new MetadataEntry(this.labelDMdevice.Text, this.labelDMserial.Text);
				MetadataPair metadataPair = new MetadataPair();
				metadataPair.key = valuekey;
				metadataPair.val = val;
				metadataEntry.MetadataEntries.Add(metadataPair);
				this.metadataConfig.DeviceEntries.Add(key, metadataEntry);
			}
        
			/** 
			 * Update SharedDictionary
			 */
			string type = labelDMdevice.Text;
			string serial = labelDMserial.Text;
			if (this.IsDeviceAttached(type, serial)) 
			{
				// The ".transient" companion key holds this dictionary's Id and is written before
				// the value itself.
				sharedDictionary[FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey + ".transient"] = sharedDictionary.Id;					
				sharedDictionary[FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey] = val;		
			}
			/**
			 * Update listviewMetadata
			 */
			this.UpdateMetadataList();
			// Every edit rewrites the whole file, so the file on disk matches memory after each
			// call.
			this.SaveMetadata();
		}

		/// <summary>
		/// Removes a pair for the device shown in the labels; val is not used to choose it. If
		/// several pairs share the key, only the last one found is removed. The list is refreshed
		/// and the file saved even when nothing was removed.
		/// </summary>
		public void DeleteMetadataEntry(string valuekey, string val) 
		{
			string key = this.labelDMdevice.Text + this.labelDMserial.Text;
			if (key == "") return;

			/**
			 * Remove Entry in metadata configuration file. connector-metadata.xml
			 */			
			if (this.metadataConfig.DeviceEntries.ContainsKey(key)) 
			{
				MetadataEntry metadataEntry = ((MetadataEntry)this.metadataConfig.DeviceEntries[key]);

				MetadataPair entryRemove = null;
				foreach (MetadataPair mp in metadataEntry.MetadataEntries) 
				{
					if (mp.key.Equals(valuekey)) 
					{
						entryRemove = mp;
					}
				}
				if (entryRemove != null) 
				{
					metadataEntry.MetadataEntries.Remove(entryRemove);
				}
			}
      
			/** 
			 * Remove Entry in SharedDictionary
			 */
			string type = labelDMdevice.Text;
			string serial = labelDMserial.Text;
			if (this.IsDeviceAttached(type, serial)) 
			{
				// The value key is removed with the matching ".transient" key written by
				// AddMetadataEntry.
				if (sharedDictionary.Contains(FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey))
				{
					sharedDictionary.Remove(FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey);			
					sharedDictionary.Remove(FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + valuekey + ".transient");
				}
			}
			/**
			 * Update listviewMetadata
			 */
			this.UpdateMetadataList();
			this.SaveMetadata();
		}

		/// <summary>
		/// Clears the view first, so a blank device key or an unknown device leaves the list empty.
		/// </summary>
		private void UpdateMetadataList() 
		{
			string key = labelDMdevice.Text + labelDMserial.Text;
			listViewMetadata.Items.Clear();

			if (key == "") return;

			if (this.metadataConfig.DeviceEntries.ContainsKey(key)) 
			{
				MetadataEntry metadataEntry = ((MetadataEntry)this.metadataConfig.DeviceEntries[key]);
				// Capacity is the allocated size, not the count, so an empty list can pass this
				// test; the loop then adds nothing.
				if (metadataEntry.MetadataEntries.Capacity > 0) 
				{
					foreach (MetadataPair mp in metadataEntry.MetadataEntries) 
					{
						ListViewItem item = new ListViewItem(mp.key);
						item.SubItems.Add(mp.val);
						this.listViewMetadata.Items.Add(item);							
					}
				}
			}
		}
		/// <summary>
		/// Updates the icon of rows matching type and serial: image 1 if attached, 0 if not. The
		/// int serial is compared as text, e.g. 1234 becomes "1234". Every matching row is updated,
		/// and a row is added only when none matched.
		/// </summary>
		private void UpdateMetadataDeviceList(string type, int serial, bool attached) 
		{
			ListViewItem item;
			bool found = false;
			if (this.listViewMetadataDevices.Items.Count > 0) 
			{
				foreach (ListViewItem li in this.listViewMetadataDevices.Items) 
				{
					if (li.SubItems[1].Text == "" + serial  && li.SubItems[0].Text == type) 
					{
						if (attached) 
						{
							li.ImageIndex = 1;
						} 
						else 
						{
							li.ImageIndex = 0;
						}
						found = true;
					}
				}
			}
			if (!found) 
			{
				// A device not yet listed is added with the icon of its attached state.
				item = new ListViewItem(type, attached ? 1 : 0);
				item.SubItems.Add("" + serial);				
				this.listViewMetadataDevices.Items.Add(item);
			}
		}

		/// <summary>
		/// Pushes all stored pairs of one device to the dictionary, transient key first, using the
		/// same type+serial key as AddMetadataEntry. Unlike the add path, it does not check whether
		/// the device is attached.
		/// </summary>
		private void TransmitMetadata(string type, string serial) 
		{         
			string key = type + serial;
			if (this.metadataConfig.DeviceEntries.ContainsKey(key)) 
			{
				MetadataEntry metadataEntry = ((MetadataEntry)this.metadataConfig.DeviceEntries[key]);
				if (metadataEntry.MetadataEntries.Capacity > 0) 
				{
					foreach (MetadataPair mp in metadataEntry.MetadataEntries) 
					{
						sharedDictionary[FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + mp.key + ".transient"] = sharedDictionary.Id;					
						sharedDictionary[FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/metadata/" + mp.key] = mp.val;											
					}
				}
			}
		}


		/// <summary>
		/// Reads the "&lt;base&gt;&lt;type&gt;/&lt;serial&gt;/attached" key; a missing key counts
		/// as detached, and a stored value that is not a bool makes the cast throw.
		/// </summary>
		private bool IsDeviceAttached(string type, string serial) 
		{
			if (this.sharedDictionary.Contains(FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/attached")) 
			{
				return (bool)this.sharedDictionary[FormSharedPhidgetsGUI.SHAREDDICTIONARY_BASEKEY + type + "/" + serial + "/attached"];
			} 
			else 
			{
				return false;
			}
		}

		#region HELPER_FUNCTIONS

		
		/// <summary>
		/// Once a second, under the cache lock, reports every cached Phidget through
		/// updatePhidgetStatus on this worker thread and then empties the cache.
		/// </summary>
		public void threadExecution() 
		{
			while (true) 
			{
				// The lock is released before Thread.Sleep(1000), so the producers, which take
				// this lock on the form's thread, are not kept waiting while the thread sleeps.
				lock (cachePhidgetDevices)
				{
					if (cachePhidgetDevices.Count > 0) 
					{               
						foreach(string key in cachePhidgetDevices.Keys) 
						{
							this.message("Thread working...");
							PhidgetsNET.Phidget p = (PhidgetsNET.Phidget)cachePhidgetDevices[key];
							// Devices whose serial reads 0 or -1 are not reported, and the Clear
							// below drops them as well.
							if (p.GetSerialNumber() != 0 && p.GetSerialNumber() != -1) 
							{
								this.updatePhidgetStatus(p.GetDeviceType(), p.GetSerialNumber(), p.IsAttached(), p.GetServerAddress(), p.GetServerPort(), p.GetDeviceVersion());                                                                     
							}
						}    
						this.message("Thread removing everything");
						// Cleared after the loop, because changing a Hashtable while enumerating
						// it throws.
						cachePhidgetDevices.Clear();                  
						this.message("Thread finished!");
                  
					}    
				}
				Thread.Sleep(1000);
			} 
		}

		/// <summary>
		/// Every 200 ms, under a lock on the synchronized wrapper, applies each queued command to
		/// the matching local servo. Commands for servos that are unknown or detached are dropped
		/// by the Clear that follows.
		/// </summary>
		public void threadExecutionServoControl() 
		{
			while (true) 
			{
				lock (cacheServoControl)
				{
					if (cacheServoControl.Count > 0) 
					{               
						foreach(string key in cacheServoControl.Keys) 
						{
							ServoControlCommand scc = (ServoControlCommand)cacheServoControl[key];

							// The lookup key is the servo type constant followed by the serial
							// number, the form expected for servos in the local device table.
							string bigkey = SharedDictionaryController.Constants.PHIDGET_SERVO + scc.serialNo;
							if (localPhidgetDeviceHashtable.ContainsKey(bigkey))
							{

								GroupLab.Phidgets.Servo servo = (GroupLab.Phidgets.Servo)localPhidgetDeviceHashtable[bigkey];
								if (servo.Attached) 
								{ 
									// A motor index outside the servo's motor range, or a device
									// error, only drops this command; the worker thread goes on.
									try
									{
										// Moves one motor of the servo; the index is used
										// unchecked, so a bad index only throws inside the try.
										servo.Motors[scc.index].Position = scc.position;
										counterActuatorControlCalls++;
									}
									catch (Exception ex)
									{
										message(ex.ToString());
									}
								}
							}
						}    					
					}    
					// Runs on every pass, so a command gets one chance and is never retried.
					cacheServoControl.Clear();
				}
				Thread.Sleep(200);
			} 
		}

		#endregion

		#region DISPOSE
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// NotifyIcon is disposed explicitly so its icon leaves the tray; this happens only
			// when components exists.
			if( disposing )
			{
				if (components != null) 
				{
                    this.notifyIcon.Dispose();
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion


		
	}
}
