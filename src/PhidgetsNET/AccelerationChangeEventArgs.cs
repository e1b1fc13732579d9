/*
 * Immutable event data pairing an index with a double acceleration value; the constructor stores
 * both and the two getters return them unchanged.
 */
using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for AccelerationChangeEventArgs.
	/// </summary>
	public class AccelerationChangeEventArgs : EventArgs
	{
		public AccelerationChangeEventArgs(int Index, double Acceleration)
		{
			this.Index = Index;
			this.Acceleration = Acceleration;
		}
		public int getIndex()				{ return Index; }
		public double getAcceleration()		{ return Acceleration;	}
		
		private int Index;
		private double Acceleration;
	}
}
