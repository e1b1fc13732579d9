/*
 * Carries a temperature input's index and the value PhidgetTemperatureSensor reported, already
 * converted to Fahrenheit if imperial mode was on at that time.
 */
using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for TemperatureChangeEventArgs.
	/// </summary>
	public class TemperatureChangeEventArgs : EventArgs
	{
		public TemperatureChangeEventArgs(int Index, double newVal)
		{
			this.newVal = newVal;
			this.Index = Index;
		}
		public double getTemperature()			{ return newVal; }
		public int getIndex()			{ return Index; }
		
		private int Index;
		private double newVal;
	}
}
