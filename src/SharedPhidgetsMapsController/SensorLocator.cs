/*
 * SensorLocator subscribes to one interface-kit sensor key,
 * /sharedphidgets/phidgetinterfacekit/serial/sensor/port. Each created or changed value is turned
 * into a marker size scaled to the form's maximum radius, with opacity reset to 150 and a redraw
 * requested. getAlpha then fades the marker by configFadingTime per call, down to 0.
 * SensorLocatorCollection stores locators and looks them up or removes them by id. Removing one by
 * id also disables its subscription. Region holds two corner points and an id.
 */
using System.Drawing;
using System.Collections;
using GroupLab.Networking;
using System.Collections.Generic;

namespace SharedPhidgetsMapsController
{
	public class Region
	{
		public int x1, y1, x2, y2;
		public string id;
	}
	public class SensorLocator 
	{
		public  int x,y;
		private int size;
		private int alpha;
		public string serial;
		public string port;
		public string id;
		// Form parent
		private Form1 parent;
		internal Subscription subscription;

		public SensorLocator(int x, int y, string serial, string port, SharedDictionary dictionary, Form1 parent, string id)
		{
			this.x = x;
			this.y = y;
			this.parent=parent;
			this.serial = serial;
			this.port = port;
			this.id = id;

			subscription = new Subscription();
			subscription.BeginInit();
			subscription.Dictionary = dictionary;
			subscription.Enabled = true;
			subscription.Pattern = "/sharedphidgets/phidgetinterfacekit/" + serial + "/sensor/" + port;
			subscription.Notified += new SubscriptionEventHandler(subscription_Notified);
			subscription.EndInit();
		}

		public int getAlpha()
		{
			if(alpha>0)
				alpha -=  parent.configFadingTime;
			if (alpha < 0)
				alpha = 0;
			return alpha;
		}
		public int getSize()
		{
			return size;
		}
		public string getID()
		{
			return id;
		}
		private void subscription_Notified(object sender, SubscriptionEventArgs e)
		{
			// Removed keys, errors and null values return early without causing a redraw.
			if (e.Reason == SubscriptionNotification.Removed || e.Reason == SubscriptionNotification.Error || e.Value == null)
				return;

			if (e.Reason == SubscriptionNotification.Created || e.Reason == SubscriptionNotification.Changed)
			{
				alpha = 150;
				// The reading is divided by 1000/maxRadius using integer division. With
				// configMaxCircleRadius 50 the divisor is 20, so a value of 500 gives size 25.
				size = (int)e.Value / (1000/parent.configMaxCircleRadius);
				if (size < 0)
					size = 0;
			}
			parent.UpdatePicturebox();
		}
	}
	public class SensorLocatorCollection : System.Collections.CollectionBase
	{
		internal SensorLocatorCollection()
		{
		}

		internal void Add(SensorLocator locator)
		{
			lock (this.List)
			{
				this.List.Add(locator);
			}
		}

		internal void Remove(SensorLocator locator)
		{
			this.List.Remove(locator);
		}

		internal void Remove(string id)
		{
			lock (this.List)
			{
				SensorLocator locatorRemove = null;

				foreach (object obj in this.List)
				{
					SensorLocator locator = (SensorLocator)obj;

					// The scan keeps going after a hit, so with duplicate ids the last one found
					// is the one removed.
					if (locator.getID() == id)
						locatorRemove = locator;
				}

				if (locatorRemove != null)
				{
					this.List.Remove(locatorRemove);
					// A removed marker no longer follows its key.
					locatorRemove.subscription.Enabled = false;
				}
			}
		}
		public SensorLocator Get(string id)
		{
			lock (this.List)
			{
				foreach (object obj in this.List)
				{
					SensorLocator locator = (SensorLocator)obj;

					// Returns the first matching locator, or null when no id matches.
					if (locator.getID() == id)
						return locator;
				}
			}

			return null;
		}
		public SensorLocator this[int index]
		{
			get
			{
				return (SensorLocator)this.List[index];
			}
		}
	}
}
