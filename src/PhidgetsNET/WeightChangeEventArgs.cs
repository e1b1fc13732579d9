using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for WeightChangeEventArgs.
	/// </summary>
	public class WeightChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Carries a weight already converted to the requested units.
		/// </summary>
		public WeightChangeEventArgs(double newVal)
		{
			this.newVal = newVal;
		}
		public double getWeight()			{ return newVal; }
		private double newVal;
	}
}
