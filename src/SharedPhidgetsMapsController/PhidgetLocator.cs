/*
 * PhidgetLocator places a marker at x,y and subscribes to every shared-dictionary key under
 * /sharedphidgets/type/serial/. When a key is created or changed, it resets the marker's opacity
 * to 150 and its size to the form's maximum radius, then asks the form to redraw. Later getAlpha
 * calls fade the marker. PhidgetLocatorCollection finds and removes locators by id.
 */
using System.Collections;
using GroupLab.Networking;
using System.Collections.Generic;

namespace SharedPhidgetsMapsController
{
	public class PhidgetLocator 
	{
		public  int x,y;
		private int size;
		private int alpha;
		public string serial;
		public string type;
		public string id;
		// Form parent
		private Form1 parent;
		internal Subscription subscription;

		public PhidgetLocator(int x, int y, string type, string serial, SharedDictionary dictionary, Form1 parent, string id)
		{
			this.x = x;
			this.y = y;
			this.parent=parent;
			this.serial = serial;
			this.type = type;
			this.id = id;

			subscription = new Subscription();
			subscription.BeginInit();
			subscription.Dictionary = dictionary;
			subscription.Enabled = true;
			subscription.Pattern = "/sharedphidgets/" + type + "/" + serial + "/*";
			subscription.Notified += new SubscriptionEventHandler(subscription_Notified);
			subscription.EndInit();
		}

		/// <summary>
		/// Each call fades the marker by one step, so the fade speed depends on how often the
		/// caller polls. With configFadingTime 10, alpha goes from 150 to 0 in 15 calls and then
		/// stays clamped at 0.
		/// </summary>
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
			if (e.Reason == SubscriptionNotification.Removed)
				return;

			// Other reasons skip the reset but still fall through to the redraw.
			if (e.Reason == SubscriptionNotification.Created || e.Reason == SubscriptionNotification.Changed)
			{
				alpha = 150;
				size = parent.configMaxCircleRadius;
				if (size < 0)
					size = 0;
			}
			parent.UpdatePicturebox();
		}
	}
	public class PhidgetLocatorCollection : System.Collections.CollectionBase
	{
		internal PhidgetLocatorCollection()
		{
		}

		internal void Add(PhidgetLocator locator)
		{
			lock (this.List)
			{
				this.List.Add(locator);
			}
		}

		internal void Remove(PhidgetLocator locator)
		{
			this.List.Remove(locator);
		}

		internal void Remove(string id)
		{
			lock (this.List)
			{
				PhidgetLocator locatorRemove = null;

				// The scan runs to the end, so with duplicate ids the last match is removed. If
				// nothing matches, the list is left unchanged.
				foreach (object obj in this.List)
				{
					PhidgetLocator locator = (PhidgetLocator)obj;

					if (locator.getID() == id)
						locatorRemove = locator;
				}

				if (locatorRemove != null)
				{
					this.List.Remove(locatorRemove);
					// A removed marker no longer follows its keys.
					locatorRemove.subscription.Enabled = false;
				}
			}
		}
		public PhidgetLocator Get(string id)
		{
			lock (this.List)
			{
				// Returns the first locator whose id matches, or null if none does.
				foreach (object obj in this.List)
				{
					PhidgetLocator locator = (PhidgetLocator)obj;

					if (locator.getID() == id)
						return locator;
				}
			}

			return null;
		}
		public PhidgetLocator this[int index]
		{
			get
			{
				return (PhidgetLocator)this.List[index];
			}
		}
	}
	public class StoreSensorLocator
	{
		public int x, y;
		public string id, serial, port;
	}
	public class StorePhidgetLocator
	{
		public int x, y;
		public string id, serial, type;
	}
}
