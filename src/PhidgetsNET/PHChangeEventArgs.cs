using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for PHChangeEventArgs.
	/// </summary>
	public class PHChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Carries one new pH reading.
		/// </summary>
		public PHChangeEventArgs(double newVal)
		{
			this.newVal = newVal;
		}
		
		public double getPH()				{ return newVal; }
		private double newVal;
	}
}
