namespace SharedPhidgetsConnector
{
	public partial class FormSharedPhidgetsGUI
	{
		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode fuer die Designerunterstuetzung.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxSharedDictionary = new System.Windows.Forms.TextBox();
			this.buttonOpenSD = new System.Windows.Forms.Button();
			this.labelSDStatus = new System.Windows.Forms.Label();
			this.checkBoxAutoReconnect = new System.Windows.Forms.CheckBox();
			this.label22 = new System.Windows.Forms.Label();
			this.labelServerInfo = new System.Windows.Forms.Label();
			this.labelServerColourIndicator = new System.Windows.Forms.Label();
			this.groupBoxStatistic = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.labelStartup = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.labelStatusSharedDictionary = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.labelNotifications = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.labelActuatorControlCalls = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.labelWebServices = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.labelConnectedWebServices = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.labelPhidgetsCount = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.labelConnectedPhidgets = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.listBoxServers = new System.Windows.Forms.ListBox();
			this.textBoxAddID = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.groupBoxServerOptions = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxID = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxIP = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.buttonUpdateValues = new System.Windows.Forms.Button();
			this.buttonWSConnect = new System.Windows.Forms.Button();
			this.labelWSConnected = new System.Windows.Forms.Label();
			this.groupBoxServerMetadata = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxLocation = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textBoxOwner = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.textBoxKeywords = new System.Windows.Forms.TextBox();
			this.listViewMetadataDevices = new System.Windows.Forms.ListView();
			this.label41 = new System.Windows.Forms.Label();
			this.labelDMdevice = new System.Windows.Forms.Label();
			this.label42 = new System.Windows.Forms.Label();
			this.labelDMserial = new System.Windows.Forms.Label();
			this.listViewMetadata = new System.Windows.Forms.ListView();
			this.buttonMetadataAdd = new System.Windows.Forms.Button();
			this.buttonMetadataDelete = new System.Windows.Forms.Button();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxRemoveEntries = new System.Windows.Forms.CheckBox();
			this.checkBoxConsoleLogging = new System.Windows.Forms.CheckBox();
			this.groupBoxMetdata = new System.Windows.Forms.GroupBox();
			this.checkBoxAddMetadata = new System.Windows.Forms.CheckBox();
			this.label15 = new System.Windows.Forms.Label();
			this.textBoxLocalLocation = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.textBoxLocalOwner = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.textBoxLocalKeywords = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.textBoxLocalIP = new System.Windows.Forms.TextBox();
			this.buttonSaveConfig = new System.Windows.Forms.Button();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocal3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocal4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocal5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocal8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.statusBarPanelConnection = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelAttached = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelDetached = new System.Windows.Forms.StatusBarPanel();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.timerReconnect = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage7.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBoxStatistic.SuspendLayout();
			this.groupBoxServerOptions.SuspendLayout();
			this.groupBoxServerMetadata.SuspendLayout();
			this.groupBoxOptions.SuspendLayout();
			this.groupBoxMetdata.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelAttached)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelDetached)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage7);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Size = new System.Drawing.Size(696, 388);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Controls.Add(this.groupBoxStatistic);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Size = new System.Drawing.Size(688, 362);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Text = "Shared Dictionary";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.label2);
			this.tabPage2.Controls.Add(this.listBoxServers);
			this.tabPage2.Controls.Add(this.textBoxAddID);
			this.tabPage2.Controls.Add(this.buttonAdd);
			this.tabPage2.Controls.Add(this.groupBoxServerOptions);
			this.tabPage2.Controls.Add(this.groupBoxServerMetadata);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Size = new System.Drawing.Size(688, 362);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Text = "Web Services";
			// 
			// tabPage3
			// 
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Size = new System.Drawing.Size(688, 362);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Text = "Web Service Phidgets";
			// 
			// tabPage5
			// 
			this.tabPage5.Location = new System.Drawing.Point(4, 22);
			this.tabPage5.Size = new System.Drawing.Size(688, 362);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Text = "Local Phidgets";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.listViewMetadataDevices);
			this.tabPage4.Controls.Add(this.label41);
			this.tabPage4.Controls.Add(this.labelDMdevice);
			this.tabPage4.Controls.Add(this.label42);
			this.tabPage4.Controls.Add(this.labelDMserial);
			this.tabPage4.Controls.Add(this.listViewMetadata);
			this.tabPage4.Controls.Add(this.buttonMetadataAdd);
			this.tabPage4.Controls.Add(this.buttonMetadataDelete);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Size = new System.Drawing.Size(688, 362);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Text = "Device Metadata";
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.groupBoxOptions);
			this.tabPage7.Controls.Add(this.groupBoxMetdata);
			this.tabPage7.Controls.Add(this.buttonSaveConfig);
			this.tabPage7.Location = new System.Drawing.Point(4, 22);
			this.tabPage7.Size = new System.Drawing.Size(688, 362);
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.Text = "Options";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.textBoxSharedDictionary);
			this.groupBox1.Controls.Add(this.buttonOpenSD);
			this.groupBox1.Controls.Add(this.labelSDStatus);
			this.groupBox1.Controls.Add(this.checkBoxAutoReconnect);
			this.groupBox1.Controls.Add(this.label22);
			this.groupBox1.Controls.Add(this.labelServerInfo);
			this.groupBox1.Controls.Add(this.labelServerColourIndicator);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Size = new System.Drawing.Size(672, 112);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Text = "Shared dictionary server";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Name = "label1";
			this.label1.Text = "Address:";
			// 
			// textBoxSharedDictionary
			// 
			this.textBoxSharedDictionary.Location = new System.Drawing.Point(80, 22);
			this.textBoxSharedDictionary.Size = new System.Drawing.Size(360, 20);
			this.textBoxSharedDictionary.Name = "textBoxSharedDictionary";
			this.textBoxSharedDictionary.Text = "";
			this.textBoxSharedDictionary.TabIndex = 1;
			// 
			// buttonOpenSD
			// 
			this.buttonOpenSD.Location = new System.Drawing.Point(448, 20);
			this.buttonOpenSD.Size = new System.Drawing.Size(96, 23);
			this.buttonOpenSD.Name = "buttonOpenSD";
			this.buttonOpenSD.Text = "Connect";
			this.buttonOpenSD.Click += new System.EventHandler(this.buttonOpenSD_Click);
			this.buttonOpenSD.TabIndex = 2;
			// 
			// labelSDStatus
			// 
			this.labelSDStatus.Location = new System.Drawing.Point(552, 22);
			this.labelSDStatus.Size = new System.Drawing.Size(112, 20);
			this.labelSDStatus.Name = "labelSDStatus";
			this.labelSDStatus.Text = "Disconnected";
			this.labelSDStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// checkBoxAutoReconnect
			// 
			this.checkBoxAutoReconnect.Location = new System.Drawing.Point(80, 50);
			this.checkBoxAutoReconnect.Size = new System.Drawing.Size(300, 20);
			this.checkBoxAutoReconnect.Name = "checkBoxAutoReconnect";
			this.checkBoxAutoReconnect.Text = "Reconnect automatically when the connection is lost";
			this.checkBoxAutoReconnect.TabIndex = 3;
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(8, 80);
			this.label22.Size = new System.Drawing.Size(64, 16);
			this.label22.Name = "label22";
			this.label22.Text = "Server:";
			// 
			// labelServerInfo
			// 
			this.labelServerInfo.Location = new System.Drawing.Point(80, 80);
			this.labelServerInfo.Size = new System.Drawing.Size(240, 16);
			this.labelServerInfo.Name = "labelServerInfo";
			this.labelServerInfo.Text = "";
			// 
			// labelServerColourIndicator
			// 
			this.labelServerColourIndicator.Location = new System.Drawing.Point(328, 78);
			this.labelServerColourIndicator.Size = new System.Drawing.Size(216, 20);
			this.labelServerColourIndicator.Name = "labelServerColourIndicator";
			this.labelServerColourIndicator.Text = "Disconnected";
			this.labelServerColourIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBoxStatistic
			// 
			this.groupBoxStatistic.Controls.Add(this.label16);
			this.groupBoxStatistic.Controls.Add(this.labelStartup);
			this.groupBoxStatistic.Controls.Add(this.label23);
			this.groupBoxStatistic.Controls.Add(this.labelStatusSharedDictionary);
			this.groupBoxStatistic.Controls.Add(this.label11);
			this.groupBoxStatistic.Controls.Add(this.labelNotifications);
			this.groupBoxStatistic.Controls.Add(this.label14);
			this.groupBoxStatistic.Controls.Add(this.labelActuatorControlCalls);
			this.groupBoxStatistic.Controls.Add(this.label8);
			this.groupBoxStatistic.Controls.Add(this.labelWebServices);
			this.groupBoxStatistic.Controls.Add(this.label13);
			this.groupBoxStatistic.Controls.Add(this.labelConnectedWebServices);
			this.groupBoxStatistic.Controls.Add(this.label10);
			this.groupBoxStatistic.Controls.Add(this.labelPhidgetsCount);
			this.groupBoxStatistic.Controls.Add(this.label9);
			this.groupBoxStatistic.Controls.Add(this.labelConnectedPhidgets);
			this.groupBoxStatistic.Location = new System.Drawing.Point(8, 128);
			this.groupBoxStatistic.Size = new System.Drawing.Size(672, 200);
			this.groupBoxStatistic.Name = "groupBoxStatistic";
			this.groupBoxStatistic.Text = "Statistics";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(8, 24);
			this.label16.Size = new System.Drawing.Size(160, 16);
			this.label16.Name = "label16";
			this.label16.Text = "Started:";
			// 
			// labelStartup
			// 
			this.labelStartup.Location = new System.Drawing.Point(176, 24);
			this.labelStartup.Size = new System.Drawing.Size(240, 16);
			this.labelStartup.Name = "labelStartup";
			this.labelStartup.Text = "";
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(8, 44);
			this.label23.Size = new System.Drawing.Size(160, 16);
			this.label23.Name = "label23";
			this.label23.Text = "Dictionary status:";
			// 
			// labelStatusSharedDictionary
			// 
			this.labelStatusSharedDictionary.Location = new System.Drawing.Point(176, 44);
			this.labelStatusSharedDictionary.Size = new System.Drawing.Size(240, 16);
			this.labelStatusSharedDictionary.Name = "labelStatusSharedDictionary";
			this.labelStatusSharedDictionary.Text = "";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(8, 64);
			this.label11.Size = new System.Drawing.Size(160, 16);
			this.label11.Name = "label11";
			this.label11.Text = "Sensor notifications:";
			// 
			// labelNotifications
			// 
			this.labelNotifications.Location = new System.Drawing.Point(176, 64);
			this.labelNotifications.Size = new System.Drawing.Size(240, 16);
			this.labelNotifications.Name = "labelNotifications";
			this.labelNotifications.Text = "0";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(8, 84);
			this.label14.Size = new System.Drawing.Size(160, 16);
			this.label14.Name = "label14";
			this.label14.Text = "Actuator control calls:";
			// 
			// labelActuatorControlCalls
			// 
			this.labelActuatorControlCalls.Location = new System.Drawing.Point(176, 84);
			this.labelActuatorControlCalls.Size = new System.Drawing.Size(240, 16);
			this.labelActuatorControlCalls.Name = "labelActuatorControlCalls";
			this.labelActuatorControlCalls.Text = "0";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 104);
			this.label8.Size = new System.Drawing.Size(160, 16);
			this.label8.Name = "label8";
			this.label8.Text = "Web services:";
			// 
			// labelWebServices
			// 
			this.labelWebServices.Location = new System.Drawing.Point(176, 104);
			this.labelWebServices.Size = new System.Drawing.Size(240, 16);
			this.labelWebServices.Name = "labelWebServices";
			this.labelWebServices.Text = "0";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(8, 124);
			this.label13.Size = new System.Drawing.Size(160, 16);
			this.label13.Name = "label13";
			this.label13.Text = "Connected web services:";
			// 
			// labelConnectedWebServices
			// 
			this.labelConnectedWebServices.Location = new System.Drawing.Point(176, 124);
			this.labelConnectedWebServices.Size = new System.Drawing.Size(240, 16);
			this.labelConnectedWebServices.Name = "labelConnectedWebServices";
			this.labelConnectedWebServices.Text = "0";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 144);
			this.label10.Size = new System.Drawing.Size(160, 16);
			this.label10.Name = "label10";
			this.label10.Text = "Local phidgets:";
			// 
			// labelPhidgetsCount
			// 
			this.labelPhidgetsCount.Location = new System.Drawing.Point(176, 144);
			this.labelPhidgetsCount.Size = new System.Drawing.Size(240, 16);
			this.labelPhidgetsCount.Name = "labelPhidgetsCount";
			this.labelPhidgetsCount.Text = "0";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 164);
			this.label9.Size = new System.Drawing.Size(160, 16);
			this.label9.Name = "label9";
			this.label9.Text = "Attached local phidgets:";
			// 
			// labelConnectedPhidgets
			// 
			this.labelConnectedPhidgets.Location = new System.Drawing.Point(176, 164);
			this.labelConnectedPhidgets.Size = new System.Drawing.Size(240, 16);
			this.labelConnectedPhidgets.Name = "labelConnectedPhidgets";
			this.labelConnectedPhidgets.Text = "0";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Size = new System.Drawing.Size(152, 16);
			this.label2.Name = "label2";
			this.label2.Text = "Web services:";
			// 
			// listBoxServers
			// 
			this.listBoxServers.Location = new System.Drawing.Point(8, 28);
			this.listBoxServers.Size = new System.Drawing.Size(152, 264);
			this.listBoxServers.Name = "listBoxServers";
			this.listBoxServers.SelectedIndexChanged += new System.EventHandler(this.listBoxServers_SelectedIndexChanged);
			this.listBoxServers.TabIndex = 4;
			// 
			// textBoxAddID
			// 
			this.textBoxAddID.Location = new System.Drawing.Point(8, 300);
			this.textBoxAddID.Size = new System.Drawing.Size(96, 20);
			this.textBoxAddID.Name = "textBoxAddID";
			this.textBoxAddID.Text = "";
			this.textBoxAddID.TextChanged += new System.EventHandler(this.textBoxAddID_TextChanged);
			this.textBoxAddID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxAddID_KeyPress);
			this.textBoxAddID.TabIndex = 5;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(112, 298);
			this.buttonAdd.Size = new System.Drawing.Size(48, 23);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Enabled = false;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			this.buttonAdd.TabIndex = 6;
			// 
			// groupBoxServerOptions
			// 
			this.groupBoxServerOptions.Controls.Add(this.label3);
			this.groupBoxServerOptions.Controls.Add(this.textBoxID);
			this.groupBoxServerOptions.Controls.Add(this.label4);
			this.groupBoxServerOptions.Controls.Add(this.textBoxIP);
			this.groupBoxServerOptions.Controls.Add(this.label5);
			this.groupBoxServerOptions.Controls.Add(this.textBoxPort);
			this.groupBoxServerOptions.Controls.Add(this.label6);
			this.groupBoxServerOptions.Controls.Add(this.textBoxPassword);
			this.groupBoxServerOptions.Controls.Add(this.buttonUpdateValues);
			this.groupBoxServerOptions.Controls.Add(this.buttonWSConnect);
			this.groupBoxServerOptions.Controls.Add(this.labelWSConnected);
			this.groupBoxServerOptions.Location = new System.Drawing.Point(168, 8);
			this.groupBoxServerOptions.Size = new System.Drawing.Size(512, 160);
			this.groupBoxServerOptions.Name = "groupBoxServerOptions";
			this.groupBoxServerOptions.Text = "Server";
			this.groupBoxServerOptions.Enabled = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.Name = "label3";
			this.label3.Text = "ID:";
			// 
			// textBoxID
			// 
			this.textBoxID.Location = new System.Drawing.Point(104, 22);
			this.textBoxID.Size = new System.Drawing.Size(200, 20);
			this.textBoxID.Name = "textBoxID";
			this.textBoxID.Text = "";
			this.textBoxID.ReadOnly = true;
			this.textBoxID.TabIndex = 7;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 52);
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.Name = "label4";
			this.label4.Text = "IP address:";
			// 
			// textBoxIP
			// 
			this.textBoxIP.Location = new System.Drawing.Point(104, 50);
			this.textBoxIP.Size = new System.Drawing.Size(200, 20);
			this.textBoxIP.Name = "textBoxIP";
			this.textBoxIP.Text = "";
			this.textBoxIP.TabIndex = 8;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 80);
			this.label5.Size = new System.Drawing.Size(88, 16);
			this.label5.Name = "label5";
			this.label5.Text = "Port:";
			// 
			// textBoxPort
			// 
			this.textBoxPort.Location = new System.Drawing.Point(104, 78);
			this.textBoxPort.Size = new System.Drawing.Size(200, 20);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Text = "";
			this.textBoxPort.TabIndex = 9;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 108);
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.Name = "label6";
			this.label6.Text = "Password:";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(104, 106);
			this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Text = "";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.TabIndex = 10;
			// 
			// buttonUpdateValues
			// 
			this.buttonUpdateValues.Location = new System.Drawing.Point(320, 20);
			this.buttonUpdateValues.Size = new System.Drawing.Size(120, 23);
			this.buttonUpdateValues.Name = "buttonUpdateValues";
			this.buttonUpdateValues.Text = "Apply values";
			this.buttonUpdateValues.Click += new System.EventHandler(this.buttonUpdateValues_Click);
			this.buttonUpdateValues.TabIndex = 11;
			// 
			// buttonWSConnect
			// 
			this.buttonWSConnect.Location = new System.Drawing.Point(320, 48);
			this.buttonWSConnect.Size = new System.Drawing.Size(120, 23);
			this.buttonWSConnect.Name = "buttonWSConnect";
			this.buttonWSConnect.Text = "Connect";
			this.buttonWSConnect.Click += new System.EventHandler(this.buttonWSConnect_Click);
			this.buttonWSConnect.TabIndex = 12;
			// 
			// labelWSConnected
			// 
			this.labelWSConnected.Location = new System.Drawing.Point(320, 80);
			this.labelWSConnected.Size = new System.Drawing.Size(120, 20);
			this.labelWSConnected.Name = "labelWSConnected";
			this.labelWSConnected.Text = "Not connected";
			this.labelWSConnected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBoxServerMetadata
			// 
			this.groupBoxServerMetadata.Controls.Add(this.label7);
			this.groupBoxServerMetadata.Controls.Add(this.textBoxLocation);
			this.groupBoxServerMetadata.Controls.Add(this.label12);
			this.groupBoxServerMetadata.Controls.Add(this.textBoxOwner);
			this.groupBoxServerMetadata.Controls.Add(this.label19);
			this.groupBoxServerMetadata.Controls.Add(this.textBoxKeywords);
			this.groupBoxServerMetadata.Location = new System.Drawing.Point(168, 176);
			this.groupBoxServerMetadata.Size = new System.Drawing.Size(512, 116);
			this.groupBoxServerMetadata.Name = "groupBoxServerMetadata";
			this.groupBoxServerMetadata.Text = "Server metadata";
			this.groupBoxServerMetadata.Enabled = false;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 24);
			this.label7.Size = new System.Drawing.Size(88, 16);
			this.label7.Name = "label7";
			this.label7.Text = "Location:";
			// 
			// textBoxLocation
			// 
			this.textBoxLocation.Location = new System.Drawing.Point(104, 22);
			this.textBoxLocation.Size = new System.Drawing.Size(336, 20);
			this.textBoxLocation.Name = "textBoxLocation";
			this.textBoxLocation.Text = "";
			this.textBoxLocation.TabIndex = 13;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(8, 52);
			this.label12.Size = new System.Drawing.Size(88, 16);
			this.label12.Name = "label12";
			this.label12.Text = "Owner:";
			// 
			// textBoxOwner
			// 
			this.textBoxOwner.Location = new System.Drawing.Point(104, 50);
			this.textBoxOwner.Size = new System.Drawing.Size(336, 20);
			this.textBoxOwner.Name = "textBoxOwner";
			this.textBoxOwner.Text = "";
			this.textBoxOwner.TabIndex = 14;
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(8, 80);
			this.label19.Size = new System.Drawing.Size(88, 16);
			this.label19.Name = "label19";
			this.label19.Text = "Keywords:";
			// 
			// textBoxKeywords
			// 
			this.textBoxKeywords.Location = new System.Drawing.Point(104, 78);
			this.textBoxKeywords.Size = new System.Drawing.Size(336, 20);
			this.textBoxKeywords.Name = "textBoxKeywords";
			this.textBoxKeywords.Text = "";
			this.textBoxKeywords.TabIndex = 15;
			// 
			// listViewMetadataDevices
			// 
			this.listViewMetadataDevices.Location = new System.Drawing.Point(8, 8);
			this.listViewMetadataDevices.Size = new System.Drawing.Size(240, 320);
			this.listViewMetadataDevices.Name = "listViewMetadataDevices";
			this.listViewMetadataDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader9, this.columnHeader10});
			this.listViewMetadataDevices.FullRowSelect = true;
			this.listViewMetadataDevices.HideSelection = false;
			this.listViewMetadataDevices.MultiSelect = false;
			this.listViewMetadataDevices.View = System.Windows.Forms.View.Details;
			this.listViewMetadataDevices.SelectedIndexChanged += new System.EventHandler(this.listViewMetadataDevices_SelectedIndexChanged);
			this.listViewMetadataDevices.TabIndex = 16;
			// 
			// label41
			// 
			this.label41.Location = new System.Drawing.Point(256, 8);
			this.label41.Size = new System.Drawing.Size(56, 16);
			this.label41.Name = "label41";
			this.label41.Text = "Device:";
			// 
			// labelDMdevice
			// 
			this.labelDMdevice.Location = new System.Drawing.Point(312, 8);
			this.labelDMdevice.Size = new System.Drawing.Size(168, 16);
			this.labelDMdevice.Name = "labelDMdevice";
			this.labelDMdevice.Text = "";
			// 
			// label42
			// 
			this.label42.Location = new System.Drawing.Point(488, 8);
			this.label42.Size = new System.Drawing.Size(48, 16);
			this.label42.Name = "label42";
			this.label42.Text = "Serial:";
			// 
			// labelDMserial
			// 
			this.labelDMserial.Location = new System.Drawing.Point(536, 8);
			this.labelDMserial.Size = new System.Drawing.Size(144, 16);
			this.labelDMserial.Name = "labelDMserial";
			this.labelDMserial.Text = "";
			// 
			// listViewMetadata
			// 
			this.listViewMetadata.Location = new System.Drawing.Point(256, 32);
			this.listViewMetadata.Size = new System.Drawing.Size(424, 264);
			this.listViewMetadata.Name = "listViewMetadata";
			this.listViewMetadata.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader12, this.columnHeader13});
			this.listViewMetadata.FullRowSelect = true;
			this.listViewMetadata.HideSelection = false;
			this.listViewMetadata.MultiSelect = false;
			this.listViewMetadata.View = System.Windows.Forms.View.Details;
			this.listViewMetadata.TabIndex = 17;
			// 
			// buttonMetadataAdd
			// 
			this.buttonMetadataAdd.Location = new System.Drawing.Point(256, 304);
			this.buttonMetadataAdd.Size = new System.Drawing.Size(96, 23);
			this.buttonMetadataAdd.Name = "buttonMetadataAdd";
			this.buttonMetadataAdd.Text = "Add...";
			this.buttonMetadataAdd.Click += new System.EventHandler(this.buttonMetadataAdd_Click);
			this.buttonMetadataAdd.TabIndex = 18;
			// 
			// buttonMetadataDelete
			// 
			this.buttonMetadataDelete.Location = new System.Drawing.Point(360, 304);
			this.buttonMetadataDelete.Size = new System.Drawing.Size(96, 23);
			this.buttonMetadataDelete.Name = "buttonMetadataDelete";
			this.buttonMetadataDelete.Text = "Delete";
			this.buttonMetadataDelete.Click += new System.EventHandler(this.buttonMetadataDelete_Click);
			this.buttonMetadataDelete.TabIndex = 19;
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.Add(this.checkBoxRemoveEntries);
			this.groupBoxOptions.Controls.Add(this.checkBoxConsoleLogging);
			this.groupBoxOptions.Location = new System.Drawing.Point(8, 8);
			this.groupBoxOptions.Size = new System.Drawing.Size(672, 72);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Text = "Options";
			// 
			// checkBoxRemoveEntries
			// 
			this.checkBoxRemoveEntries.Location = new System.Drawing.Point(8, 20);
			this.checkBoxRemoveEntries.Size = new System.Drawing.Size(400, 20);
			this.checkBoxRemoveEntries.Name = "checkBoxRemoveEntries";
			this.checkBoxRemoveEntries.Text = "Remove a phidget's entries from the dictionary when it detaches";
			this.checkBoxRemoveEntries.TabIndex = 20;
			// 
			// checkBoxConsoleLogging
			// 
			this.checkBoxConsoleLogging.Location = new System.Drawing.Point(8, 44);
			this.checkBoxConsoleLogging.Size = new System.Drawing.Size(400, 20);
			this.checkBoxConsoleLogging.Name = "checkBoxConsoleLogging";
			this.checkBoxConsoleLogging.Text = "Write debug messages to the console";
			this.checkBoxConsoleLogging.CheckedChanged += new System.EventHandler(this.checkBoxConsoleLogging_CheckedChanged);
			this.checkBoxConsoleLogging.TabIndex = 21;
			// 
			// groupBoxMetdata
			// 
			this.groupBoxMetdata.Controls.Add(this.checkBoxAddMetadata);
			this.groupBoxMetdata.Controls.Add(this.label15);
			this.groupBoxMetdata.Controls.Add(this.textBoxLocalLocation);
			this.groupBoxMetdata.Controls.Add(this.label17);
			this.groupBoxMetdata.Controls.Add(this.textBoxLocalOwner);
			this.groupBoxMetdata.Controls.Add(this.label18);
			this.groupBoxMetdata.Controls.Add(this.textBoxLocalKeywords);
			this.groupBoxMetdata.Controls.Add(this.label21);
			this.groupBoxMetdata.Controls.Add(this.textBoxLocalIP);
			this.groupBoxMetdata.Location = new System.Drawing.Point(8, 88);
			this.groupBoxMetdata.Size = new System.Drawing.Size(672, 160);
			this.groupBoxMetdata.Name = "groupBoxMetdata";
			this.groupBoxMetdata.Text = "Metadata of local phidgets";
			// 
			// checkBoxAddMetadata
			// 
			this.checkBoxAddMetadata.Location = new System.Drawing.Point(8, 20);
			this.checkBoxAddMetadata.Size = new System.Drawing.Size(400, 20);
			this.checkBoxAddMetadata.Name = "checkBoxAddMetadata";
			this.checkBoxAddMetadata.Text = "Publish this metadata with each local phidget";
			this.checkBoxAddMetadata.Checked = true;
			this.checkBoxAddMetadata.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAddMetadata.TabIndex = 22;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(8, 48);
			this.label15.Size = new System.Drawing.Size(88, 16);
			this.label15.Name = "label15";
			this.label15.Text = "Location:";
			// 
			// textBoxLocalLocation
			// 
			this.textBoxLocalLocation.Location = new System.Drawing.Point(104, 46);
			this.textBoxLocalLocation.Size = new System.Drawing.Size(336, 20);
			this.textBoxLocalLocation.Name = "textBoxLocalLocation";
			this.textBoxLocalLocation.Text = "";
			this.textBoxLocalLocation.TabIndex = 23;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(8, 74);
			this.label17.Size = new System.Drawing.Size(88, 16);
			this.label17.Name = "label17";
			this.label17.Text = "Owner:";
			// 
			// textBoxLocalOwner
			// 
			this.textBoxLocalOwner.Location = new System.Drawing.Point(104, 72);
			this.textBoxLocalOwner.Size = new System.Drawing.Size(336, 20);
			this.textBoxLocalOwner.Name = "textBoxLocalOwner";
			this.textBoxLocalOwner.Text = "";
			this.textBoxLocalOwner.TabIndex = 24;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(8, 100);
			this.label18.Size = new System.Drawing.Size(88, 16);
			this.label18.Name = "label18";
			this.label18.Text = "Keywords:";
			// 
			// textBoxLocalKeywords
			// 
			this.textBoxLocalKeywords.Location = new System.Drawing.Point(104, 98);
			this.textBoxLocalKeywords.Size = new System.Drawing.Size(336, 20);
			this.textBoxLocalKeywords.Name = "textBoxLocalKeywords";
			this.textBoxLocalKeywords.Text = "";
			this.textBoxLocalKeywords.TabIndex = 25;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(8, 126);
			this.label21.Size = new System.Drawing.Size(88, 16);
			this.label21.Name = "label21";
			this.label21.Text = "IP address:";
			// 
			// textBoxLocalIP
			// 
			this.textBoxLocalIP.Location = new System.Drawing.Point(104, 124);
			this.textBoxLocalIP.Size = new System.Drawing.Size(336, 20);
			this.textBoxLocalIP.Name = "textBoxLocalIP";
			this.textBoxLocalIP.Text = "";
			this.textBoxLocalIP.TabIndex = 26;
			// 
			// buttonSaveConfig
			// 
			this.buttonSaveConfig.Location = new System.Drawing.Point(8, 256);
			this.buttonSaveConfig.Size = new System.Drawing.Size(160, 23);
			this.buttonSaveConfig.Name = "buttonSaveConfig";
			this.buttonSaveConfig.Text = "Save configuration";
			this.buttonSaveConfig.Click += new System.EventHandler(this.buttonSaveConfig_Click);
			this.buttonSaveConfig.TabIndex = 27;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 388);
			this.statusBar1.Size = new System.Drawing.Size(696, 22);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {this.statusBarPanelConnection, this.statusBarPanelAttached, this.statusBarPanelDetached});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.TabIndex = 28;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Type";
			this.columnHeader3.Width = 120;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Serial";
			this.columnHeader4.Width = 80;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Attached";
			this.columnHeader5.Width = 70;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Address";
			this.columnHeader6.Width = 140;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Port";
			this.columnHeader7.Width = 60;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Version";
			this.columnHeader8.Width = 60;
			// 
			// columnHeaderLocal3
			// 
			this.columnHeaderLocal3.Text = "Name";
			this.columnHeaderLocal3.Width = 200;
			// 
			// columnHeaderLocal4
			// 
			this.columnHeaderLocal4.Text = "Serial";
			this.columnHeaderLocal4.Width = 120;
			// 
			// columnHeaderLocal5
			// 
			this.columnHeaderLocal5.Text = "Attached";
			this.columnHeaderLocal5.Width = 100;
			// 
			// columnHeaderLocal8
			// 
			this.columnHeaderLocal8.Text = "Version";
			this.columnHeaderLocal8.Width = 100;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Type";
			this.columnHeader9.Width = 140;
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Serial";
			this.columnHeader10.Width = 80;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Key";
			this.columnHeader12.Width = 160;
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Value";
			this.columnHeader13.Width = 240;
			// 
			// statusBarPanelConnection
			// 
			this.statusBarPanelConnection.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelConnection.Text = "Disconnected";
			// 
			// statusBarPanelAttached
			// 
			this.statusBarPanelAttached.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelAttached.Text = "Attached: 0";
			// 
			// statusBarPanelDetached
			// 
			this.statusBarPanelDetached.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelDetached.Text = "Detached: 0";
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// timerReconnect
			// 
			this.timerReconnect.Enabled = true;
			this.timerReconnect.Interval = 5000;
			this.timerReconnect.Tick += new System.EventHandler(this.timerReconnect_Tick);
			// 
			// notifyIcon
			// 
			this.notifyIcon.Text = "Shared Phidgets Connector";
			// 
			// FormSharedPhidgetsGUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 410);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.statusBar1);
			this.Name = "FormSharedPhidgetsGUI";
			this.Text = "Shared Phidgets Connector";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelAttached)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelDetached)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBoxStatistic.ResumeLayout(false);
			this.groupBoxServerOptions.ResumeLayout(false);
			this.groupBoxServerMetadata.ResumeLayout(false);
			this.groupBoxOptions.ResumeLayout(false);
			this.groupBoxMetdata.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
