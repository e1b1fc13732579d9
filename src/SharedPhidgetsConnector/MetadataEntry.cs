/*
 * Holds a device type, a serial and a list of metadata entries, with a key made by joining type
 * and serial, so type "A" and serial "12" give key "A12". Each property reads or replaces one
 * field, so Key is not rebuilt when Type or Serial change later.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

namespace SharedPhidgetsConnector
{
	/// <summary>
	/// Summary description for MetadataEntry.
	/// </summary>
	public class MetadataEntry
	{
        ArrayList metadataEntries = new ArrayList();
        string entryType, entrySerial, entryKey;

        public MetadataEntry(string type, string serial)
        {
            entryType = type;
            entrySerial = serial;
            // There is no separator, so "AB" with "1" and "A" with "B1" give the same key.
            entryKey = type + serial;
        }

        public MetadataEntry()
        {
            entryType = "";
            entrySerial = "";
            entryKey = "";
        }

        public ArrayList MetadataEntries
        {
            get { return metadataEntries; }
            set { metadataEntries = value; }
        }

        public string Key
        {
            get { return entryKey; }
            set { entryKey = value; }
        }

        public string Serial
        {
            get { return entrySerial; }
            set { entrySerial = value; }
        }
        public string Type
        {
            get { return entryType; }
            set { entryType = value; }
        }
	}
}
