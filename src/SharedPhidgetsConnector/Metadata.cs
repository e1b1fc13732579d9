/*
 * Wraps a Hashtable of device entries that callers read, or replace as a whole, through
 * DeviceEntries.
 */
using System.Collections;
using Xstream.Core;
using Xstream.Core.Converters;

namespace SharedPhidgetsConnector
{
	public class Metadata
	{
		private Hashtable entries = new Hashtable();

		public Metadata()
		{
		}

		/// <summary>
		/// The list of entries in the phidget file.
		/// </summary>
		public Hashtable DeviceEntries
		{
			get { return entries; }
			set { entries = value; }
		}
	}
}
