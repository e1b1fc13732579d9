using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for AttachEventArgs.
	/// </summary>
	public class AttachEventArgs: EventArgs
	{
		/// <summary>
		/// Carries the device that was attached.
		/// </summary>
		public AttachEventArgs(Phidget phidget)
		{
			PHIDGET = phidget;
		}
		public Phidget getPhidget()			{ return PHIDGET; }

		private Phidget PHIDGET;
	}
}
