/*
 * Carries an error's text and integer code from the constructor to getError and getCode, which
 * return them exactly as given.
 */
using System;

namespace PhidgetsNET
{
	/// <summary>
	/// Summary description for ErrorEventArgs.
	/// </summary>
	public class ErrorEventArgs: EventArgs
	{
		public ErrorEventArgs(String description, int ECode)
		{
			desc = description;
			code = ECode;
		}
		public string getError()	{ return desc; }
		public int getCode()		{ return code; }
		private string desc;
		private int code;
	}
}
