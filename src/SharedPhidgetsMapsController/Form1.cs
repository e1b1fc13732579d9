/*
 * Shows a floor plan on which markers for sensors and boards are placed, drawn with fading
 * circles, and saved. On load, a modal startup dialog may call Connect to open the shared
 * dictionary. LoadLayout then reads the XML layout through XStream into drawing settings, markers
 * and named regions. Each marker is built with the shared dictionary and this form, and
 * UpdatePicturebox lets other threads ask for a repaint. A 100 ms timer also repaints so the
 * circles fade. A right click opens a menu that acts at the recorded mouse position, a left drag
 * outlines a new named region, and the layout is written only from the Save item.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GroupLab.Networking;
using SharedDictionaryController;
using Xstream.Core;

namespace SharedPhidgetsMapsController
{
	/// <summary>
	/// The map: a floor plan with a marker for each sensor and board, whose circle lights up when
	/// its keys change in the shared dictionary and fades as it is drawn.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form, SelectServerCallback
	{
		/// <summary>
		/// The saved layout, in the working directory.
		/// </summary>
		private const string LAYOUT_FILE = "maps-layout.xml";

		/// <summary>
		/// Drawing settings that are saved with the layout; these defaults stay when no layout file
		/// loads.
		/// </summary>
		public int configFadingTime = 10;
		public int configMaxCircleRadius = 50;
		public int configAlphaPermanentValue = 255;
		/// <summary>
		/// Radius of the fixed dot drawn at every marker; it also sets how near a right click must
		/// be to remove a marker.
		/// </summary>
		public int staticPointSizeRadius = 4;
		/// <summary>
		/// Path of the map image; it is kept even when the file does not exist, so saving writes it
		/// back.
		/// </summary>
		public string bitmapPath = "";

		private SharedDictionary sharedDictionary = new SharedDictionary();
		private bool autoReconnect;
		private SensorLocatorCollection sensorLocators = new SensorLocatorCollection();
		private PhidgetLocatorCollection phidgetLocators = new PhidgetLocatorCollection();
		private ArrayList regions = new ArrayList();
		/// <summary>
		/// Where the last mouse button went down: the start of a drag, and the position used by
		/// markers added or removed from the context menu.
		/// </summary>
		private SharedPhidgetsMapsController.MousePosition mousePosition = new SharedPhidgetsMapsController.MousePosition();
		private Image map;
		/// <summary>
		/// Rectangle.Empty means no drag is in progress; MouseMove and Paint both check for it.
		/// </summary>
		private Rectangle dragRectangle = Rectangle.Empty;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemAddSensor;
		private System.Windows.Forms.MenuItem menuItemAddPhidget;
		private System.Windows.Forms.MenuItem menuItemRemove;
		private System.Windows.Forms.MenuItem menuItemOpenMap;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.Timer timerFading;

		public Form1()
		{
			InitializeComponent();
			// Subscribed before the startup dialog can connect, so every close of the connection
			// reaches the handler.
			this.sharedDictionary.Closed += new EventHandler(this.sharedDictionary_Closed);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemAddSensor = new System.Windows.Forms.MenuItem();
			this.menuItemAddPhidget = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.menuItemOpenMap = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.timerFading = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemAddSensor, this.menuItemAddPhidget, this.menuItemRemove, this.menuItemOpenMap, this.menuItemSave});
			this.menuItemAddSensor.Text = "Add sensor marker...";
			this.menuItemAddSensor.Click += new System.EventHandler(this.menuItemAddSensor_Click);
			this.menuItemAddPhidget.Text = "Add phidget marker...";
			this.menuItemAddPhidget.Click += new System.EventHandler(this.menuItemAddPhidget_Click);
			this.menuItemRemove.Text = "Remove marker";
			this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
			this.menuItemOpenMap.Text = "Open map image...";
			this.menuItemOpenMap.Click += new System.EventHandler(this.menuItemOpenMap_Click);
			this.menuItemSave.Text = "Save layout";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// timerFading
			// 
			this.timerFading.Enabled = true;
			this.timerFading.Interval = 100;
			this.timerFading.Tick += new System.EventHandler(this.timerFading_Tick);
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.pictureBox1);
			this.Name = "Form1";
			this.Text = "Shared Phidgets Maps Controller";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}
		#endregion

		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// The dialog is modal and is given this form, so any Connect call it makes runs before
			// the layout loads and its markers are built.
			new StartupDialog(this).ShowDialog(this);
			LoadLayout();
		}

		#region Shared dictionary
		/// <summary>
		/// Called by the StartupDialog with the chosen server.
		/// </summary>
		public void Connect(string ip, bool autoreconnect)
		{
			this.autoReconnect = autoreconnect;
			this.sharedDictionary.Url = ip.StartsWith("tcp://") ? ip : "tcp://" + ip;
			this.sharedDictionary.Open();
		}

		private void sharedDictionary_Closed(object sender, System.EventArgs e)
		{
			// Reconnects only when auto-reconnect was chosen at startup and the window still
			// exists; the two-second pause blocks whatever thread raised Closed.
			if (autoReconnect && !this.IsDisposed)
			{
				Thread.Sleep(2000);
				this.sharedDictionary.Open();
			}
		}

		/// <summary>
		/// Called by the markers on the dictionary's thread: redraws on the window's.
		/// </summary>
		public void UpdatePicturebox()
		{
			// BeginInvoke posts the call to the window's thread and returns at once, so the caller
			// never waits for the repaint.
			if (this.InvokeRequired)
				this.BeginInvoke(new MethodInvoker(UpdatePicturebox));
			else
				this.pictureBox1.Invalidate();
		}
		#endregion

		#region Layout
		private void LoadLayout()
		{
			ConfigurationXML config;
			// A missing or unreadable file, or XML that fails to convert, leaves the defaults and
			// an empty map in place and shows no message.
			try
			{
				string xml = File.ReadAllText(System.IO.Directory.GetCurrentDirectory() + "\\" + LAYOUT_FILE);
				config = new XStream().FromXml(xml) as ConfigurationXML;
			}
			catch (Exception)
			{
				return;
			}
			if (config == null)
				return;

			configFadingTime = config.configFadingTime;
			configMaxCircleRadius = config.configMaxCircleRadius;
			configAlphaPermanentValue = config.configAlphaPermanentValue;
			staticPointSizeRadius = config.staticPointSizeRadius;
			OpenMap(config.bitmapPath);
			// Loaded markers keep their saved ids instead of taking new ones from NewId.
			foreach (StoreSensorLocator s in config.sensorLocations)
				sensorLocators.Add(new SensorLocator(s.x, s.y, s.serial, s.port, sharedDictionary, this, s.id));
			foreach (StorePhidgetLocator p in config.phidgetLocations)
				phidgetLocators.Add(new PhidgetLocator(p.x, p.y, p.type, p.serial, sharedDictionary, this, p.id));
			// Replaces the whole region list with the one read from the file.
			regions = config.regions;
		}

		private void SaveLayout()
		{
			ConfigurationXML config = new ConfigurationXML();
			config.bitmapPath = bitmapPath;
			config.staticPointSizeRadius = staticPointSizeRadius;
			config.configMaxCircleRadius = configMaxCircleRadius;
			config.configFadingTime = configFadingTime;
			config.configAlphaPermanentValue = configAlphaPermanentValue;
			foreach (SensorLocator locator in sensorLocators)
			{
				StoreSensorLocator s = new StoreSensorLocator();
				s.x = locator.x;
				s.y = locator.y;
				s.id = locator.id;
				s.serial = locator.serial;
				s.port = locator.port;
				config.sensorLocations.Add(s);
			}
			foreach (PhidgetLocator locator in phidgetLocators)
			{
				StorePhidgetLocator p = new StorePhidgetLocator();
				p.x = locator.x;
				p.y = locator.y;
				p.id = locator.id;
				p.serial = locator.serial;
				p.type = locator.type;
				config.phidgetLocations.Add(p);
			}
			config.regions = regions;
			// Overwrites the file in the working directory. Unlike LoadLayout, this method catches
			// no write errors, so they reach the Save menu handler.
			File.WriteAllText(System.IO.Directory.GetCurrentDirectory() + "\\" + LAYOUT_FILE, new XStream().ToXml(config));
		}

		private void OpenMap(string path)
		{
			bitmapPath = path;
			// A null or missing path leaves no image, so only the regions and markers are drawn on
			// the white background.
			map = (path != null && File.Exists(path)) ? Image.FromFile(path) : null;
			pictureBox1.Invalidate();
		}

		/// <summary>
		/// The first number not yet an id of a marker.
		/// </summary>
		private string NewId()
		{
			int id = 1;
			// Counts up from 1 until neither collection returns a marker for the id: with ids 1, 2
			// and 4 in use, it returns "3".
			while (sensorLocators.Get("" + id) != null || phidgetLocators.Get("" + id) != null)
				id++;
			return "" + id;
		}

		private void AddSensorLocator(int x, int y, string serial, string port)
		{
			sensorLocators.Add(new SensorLocator(x, y, serial, port, sharedDictionary, this, NewId()));
			pictureBox1.Invalidate();
		}

		private void AddPhidgetLocator(int x, int y, string type, string serial)
		{
			phidgetLocators.Add(new PhidgetLocator(x, y, type, serial, sharedDictionary, this, NewId()));
			pictureBox1.Invalidate();
		}

		private void AddRegion(Rectangle rectangle, string id)
		{
			Region region = new Region();
			region.x1 = rectangle.Left;
			region.y1 = rectangle.Top;
			region.x2 = rectangle.Right;
			region.y2 = rectangle.Bottom;
			region.id = id;
			regions.Add(region);
			pictureBox1.Invalidate();
		}
		#endregion

		#region Drawing
		private void timerFading_Tick(object sender, System.EventArgs e)
		{
			// Repaints on every 100 ms tick, so each marker's circle is redrawn at its current
			// size and alpha while it fades.
			pictureBox1.Invalidate();
		}

		private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The drawing order sets what lies on top: map, regions with their names, drag
			// outline, red sensor markers, then green phidget markers.
			if (map != null)
				g.DrawImage(map, 0, 0, map.Width, map.Height);
			foreach (Region region in regions)
			{
				g.DrawRectangle(Pens.DarkBlue, region.x1, region.y1, region.x2 - region.x1, region.y2 - region.y1);
				g.DrawString(region.id, this.Font, Brushes.DarkBlue, region.x1 + 2, region.y1 + 2);
			}
			if (dragRectangle != Rectangle.Empty)
				g.DrawRectangle(Pens.Gray, dragRectangle);
			foreach (SensorLocator locator in sensorLocators)
				DrawMarker(g, locator.x, locator.y, locator.getSize(), locator.getAlpha(), Color.Red);
			foreach (PhidgetLocator locator in phidgetLocators)
				DrawMarker(g, locator.x, locator.y, locator.getSize(), locator.getAlpha(), Color.Green);
		}

		private void DrawMarker(Graphics g, int x, int y, int size, int alpha, Color color)
		{
			// The circle is centred on the marker: size 10 at (100, 50) fills the square that
			// starts at (90, 40) and is 20 pixels wide. Color.FromArgb throws if alpha lies
			// outside 0 to 255.
			using (Brush circle = new SolidBrush(Color.FromArgb(alpha, color)))
				g.FillEllipse(circle, x - size, y - size, 2 * size, 2 * size);
			int r = staticPointSizeRadius;
			// The dot always uses the permanent alpha, so a marker stays visible after its circle
			// has faded.
			using (Brush dot = new SolidBrush(Color.FromArgb(configAlphaPermanentValue, color)))
				g.FillEllipse(dot, x - r, y - r, 2 * r, 2 * r);
		}
		#endregion

		#region Mouse and context menu
		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mousePosition.x = e.X;
			mousePosition.y = e.Y;
			// Both buttons record the position first. The right button's menu items use it later,
			// and the left button starts a zero-sized drag from it.
			if (e.Button == MouseButtons.Right)
				contextMenu1.Show(pictureBox1, new Point(e.X, e.Y));
			else if (e.Button == MouseButtons.Left)
				dragRectangle = new Rectangle(e.X, e.Y, 0, 0);
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (dragRectangle == Rectangle.Empty)
				return;
			// Orders the corners so a drag up or to the left still gives a positive size: from
			// (50, 40) to (20, 60) gives left 20, top 40, width 30 and height 20.
			dragRectangle = Rectangle.FromLTRB(Math.Min(mousePosition.x, e.X), Math.Min(mousePosition.y, e.Y), Math.Max(mousePosition.x, e.X), Math.Max(mousePosition.y, e.Y));
			pictureBox1.Invalidate();
		}

		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Rectangle rectangle = dragRectangle;
			dragRectangle = Rectangle.Empty;
			// A drag under 5 pixels in either direction counts as a click and makes no region.
			if (rectangle.Width < 5 || rectangle.Height < 5)
				return;
			string[] answer = Ask("New region", "Name:", null);
			if (answer != null)
				AddRegion(rectangle, answer[0]);
		}

		private void menuItemAddSensor_Click(object sender, System.EventArgs e)
		{
			string[] answer = Ask("Add sensor marker", "Serial:", "Port:");
			if (answer != null)
				AddSensorLocator(mousePosition.x, mousePosition.y, answer[0], answer[1]);
		}

		private void menuItemAddPhidget_Click(object sender, System.EventArgs e)
		{
			string[] answer = Ask("Add phidget marker", "Type:", "Serial:");
			if (answer != null)
				AddPhidgetLocator(mousePosition.x, mousePosition.y, answer[0].ToLower(), answer[1]);
		}

		/// <summary>
		/// Removes a marker within a few pixels of the right click.
		/// </summary>
		private void menuItemRemove_Click(object sender, System.EventArgs e)
		{
			// Loops over a copy so removing from the collection does not break the loop; every
			// marker within reach is removed, not just the first one.
			foreach (SensorLocator locator in new ArrayList(sensorLocators))
			{
				if (IsUnderMouse(locator.x, locator.y))
					sensorLocators.Remove(locator.id);
			}
			foreach (PhidgetLocator locator in new ArrayList(phidgetLocators))
			{
				if (IsUnderMouse(locator.x, locator.y))
					phidgetLocators.Remove(locator.id);
			}
			pictureBox1.Invalidate();
		}

		private bool IsUnderMouse(int x, int y)
		{
			// The hit area is a square reaching at least 6 pixels each way from the click: with
			// the default dot radius of 4, a marker 6 pixels off in both directions is still hit.
			int reach = Math.Max(staticPointSizeRadius, 6);
			return Math.Abs(x - mousePosition.x) <= reach && Math.Abs(y - mousePosition.y) <= reach;
		}

		private void menuItemOpenMap_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files|*.*";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				OpenMap(dialog.FileName);
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			SaveLayout();
		}

		/// <summary>
		/// Asks for one or two values; null when cancelled or left empty.
		/// </summary>
		private string[] Ask(string title, string first, string second)
		{
			Form dialog = new Form();
			dialog.Text = title;
			dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
			// The dialog has one row per caption, and each row sits 28 pixels below the one
			// before; the OK button goes under the last row.
			dialog.ClientSize = new Size(272, second == null ? 72 : 100);
			TextBox[] boxes = new TextBox[second == null ? 1 : 2];
			string[] captions = { first, second };
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.SetBounds(8, 12 + i * 28, 56, 16);
				boxes[i] = new TextBox();
				boxes[i].SetBounds(64, 10 + i * 28, 200, 20);
				dialog.Controls.Add(label);
				dialog.Controls.Add(boxes[i]);
			}
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(189, 12 + boxes.Length * 28, 75, 23);
			dialog.Controls.Add(ok);
			dialog.AcceptButton = ok;
			// The dialog has no cancel button, so closing its window is the only way to get a
			// result other than OK.
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return null;
			string[] answer = new string[boxes.Length];
			for (int i = 0; i < boxes.Length; i++)
			{
				answer[i] = boxes[i].Text.Trim();
				// Any field that is blank after trimming makes the whole answer null, the same as
				// cancelling.
				if (answer[i] == "")
					return null;
			}
			return answer;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
