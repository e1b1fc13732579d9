/*
 * Holds one digital input's index and its new on/off state; PhidgetMotorControl builds it when a
 * reported input differs from its cached state.
 */
using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for InputChangeEventArgs.
	/// </summary>
	public class InputChangeEventArgs : EventArgs
	{
		public InputChangeEventArgs(int Index, bool newState)
		{
			this.Index = Index;
			this.newState = newState;
		}
		
		public int getIndex()			{ return Index; }
		public bool getState()			{ return newState; }

		private int Index;
		private bool newState;
	}
}
