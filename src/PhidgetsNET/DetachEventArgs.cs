using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for DetachEventArgs.
	/// </summary>
	public class DetachEventArgs: EventArgs
	{
		/// <summary>
		/// Carries the device that was detached.
		/// </summary>
		public DetachEventArgs(Phidget phidget)
		{
			PHIDGET = phidget;
		}
		public Phidget getPhidget(){ return PHIDGET;}

		private Phidget PHIDGET;
	}
}
