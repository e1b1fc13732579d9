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
		private delegate void ItemDelegate(ListViewItem item);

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
			if (InvokeRequired)
			{
				BeginInvoke(new ItemDelegate(AddItem), new object[] { item });
				return;
			}
			Items.Add(item);
			Fade(item, addColor);
		}

		public void ChangeItemAttach(ListViewItem item)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ItemDelegate(ChangeItemAttach), new object[] { item });
				return;
			}
			Fade(item, changeColor);
		}

		public void ChangeItemDetach(ListViewItem item)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ItemDelegate(ChangeItemDetach), new object[] { item });
				return;
			}
			Fade(item, deleteColor);
		}

		private void Fade(ListViewItem item, Color color)
		{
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
