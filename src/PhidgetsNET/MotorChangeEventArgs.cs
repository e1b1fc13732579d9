/*
 * Holds a motor index and its newly reported integer value, which getPWM returns;
 * PhidgetMotorControl raises it only when that value changes.
 */
using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for MotorChangeEventArgs.
	/// </summary>
	public class MotorChangeEventArgs : EventArgs
	{
		public MotorChangeEventArgs(int Index, int newVal)
		{
			this.Index = Index;
			this.newVal = newVal;
		}
		public int getIndex()			{ return Index; }
		public int getPWM()				{ return newVal; }
		private int Index;
		private int newVal;
	}
}
