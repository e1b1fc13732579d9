/*
 * Bundles an index, a time value and an encoder displacement, all integers, stored by the
 * constructor and returned unchanged by the three getters; nothing here computes or checks them.
 */
using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for PositionChangeEventArgs.
	/// </summary>
	public class PositionChangeEventArgs : EventArgs
	{
		public PositionChangeEventArgs(int Index, int Time, int EncoderDisplacement)
		{
			this.Index = Index;
			this.Time = Time;
			this.EncoderDisplacement = EncoderDisplacement;
		}
		public int getIndex()			{ return Index; }
		public int getEncoderDisplacement()	{ return EncoderDisplacement; }
		public int getTime()				{ return Time; }
		private int Index;
		private int EncoderDisplacement;
		private int Time;
	}
}
