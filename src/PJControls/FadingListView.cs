using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PJControls
{
	/// <summary>
	/// A ListView whose added and changed items light up in AddColor, ChangeColor or DeleteColor
	/// and fade back to the list's own back colour in FadingTime steps. The item methods may be
	/// called from any thread: they run on the list's own.
	/// </summary>
	public class FadingListView : ListView
	{
		private delegate void MarkDelegate(ListViewItem item, Color color, bool add);

		private Color addColor = Color.Green;
		private Color changeColor = Color.Green;
		private Color deleteColor = Color.Red;
		private int fadingTime = 10;
		private Hashtable fading = new Hashtable();
		private Timer timer = new Timer();

		public FadingListView()
		{
			timer.Interval = 100;
			timer.Tick += new System.EventHandler(timer_Tick);
		}

		public Color AddColor
		{
			get { return addColor; }
			set { addColor = value; }
		}

		public Color ChangeColor
		{
			get { return changeColor; }
			set { changeColor = value; }
		}

		public Color DeleteColor
		{
			get { return deleteColor; }
			set { deleteColor = value; }
		}

		/// <summary>The number of steps, a tenth of a second each, that an item takes to fade.</summary>
		public int FadingTime
		{
			get { return fadingTime; }
			set { fadingTime = value; }
		}

		public void AddItem(ListViewItem item)
		{
			Mark(item, addColor, true);
		}

		public void ChangeItemAttach(ListViewItem item)
		{
			Mark(item, changeColor, false);
		}

		public void ChangeItemDetach(ListViewItem item)
		{
			Mark(item, deleteColor, false);
		}

		/// <summary>
		/// Adds the item where asked and starts its fade from the colour, on the list's thread.
		/// </summary>
		private void Mark(ListViewItem item, Color color, bool add)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MarkDelegate(Mark), new object[] { item, color, add });
				return;
			}
			if (add)
				Items.Add(item);
			fading[item] = new ColorTransform(color, BackColor, fadingTime);
			item.BackColor = color;
			timer.Enabled = true;
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in new ArrayList(fading.Keys))
			{
				ColorTransform transform = (ColorTransform)fading[item];
				if (!transform.Transform())
					fading.Remove(item);
				item.BackColor = transform.Color;
			}
			if (fading.Count == 0)
				timer.Enabled = false;
		}
	}
}
