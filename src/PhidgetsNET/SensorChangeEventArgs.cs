/*
 * Pairs a sensor index with an integer reading; the constructor stores both, and getIndex and
 * getSensorValue return them exactly as passed.
 */
using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for SensorChangeEventArgs.
	/// </summary>
	public class SensorChangeEventArgs : EventArgs
	{
		public SensorChangeEventArgs(int Index, int SensorValue)
		{
			this.Index = Index;
			this.SensorValue = SensorValue;
		}

		public int getIndex()			{ return Index; }
		public int getSensorValue()		{ return SensorValue;	}
		
		private int Index;
		private int SensorValue;
	}
}
