using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for TagEventArgs.
	/// </summary>
	public class TagEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the tag string that was read.
		/// </summary>
		public TagEventArgs(String tag)
		{
			this.tag = tag;
		}
		public String getTag()			{ return tag; }
		private String tag;
	}
}
