// Stand-in, not this project's code: subscriptions of the stand-in shared dictionary client.
using System;

namespace GroupLab.Networking
{
	public enum SubscriptionNotification
	{
		Created,
		Changed,
		Removed,
		Error,
		ExplicitSet,
		Clear,
		ForcedSet
	}

	public class SubscriptionEventArgs : EventArgs
	{
		private SubscriptionNotification reason;
		private string path;
		private object value;

		public SubscriptionEventArgs(SubscriptionNotification reason, string path, object value)
		{
			this.reason = reason;
			this.path = path;
			this.value = value;
		}

		public SubscriptionNotification Reason { get { return reason; } }
		public string Path { get { return path; } }
		public object Value { get { return value; } }
	}

	public delegate void SubscriptionEventHandler(object sender, SubscriptionEventArgs e);

	/// <summary>
	/// Notified of every change whose path its Pattern matches, while Enabled, from EndInit on.
	/// </summary>
	public class Subscription
	{
		private SharedDictionary dictionary;
		private bool enabled = true;
		private string pattern = "";

		public event SubscriptionEventHandler Notified;

		public SharedDictionary Dictionary
		{
			get { return dictionary; }
			set { dictionary = value; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public string Pattern
		{
			get { return pattern; }
			set { pattern = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			if (dictionary != null)
				dictionary.AddSubscription(this);
		}

		internal void Notify(SubscriptionNotification reason, string path, object value)
		{
			SubscriptionEventHandler handler = Notified;
			if (enabled && handler != null && DictionaryProtocol.Matches(pattern, path))
				handler(this, new SubscriptionEventArgs(reason, path, value));
		}
	}
}
