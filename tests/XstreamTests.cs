/*
 * Round-trips objects through XStream's XML and checks what comes back. Metadata for two devices,
 * sharing one pair object, must return with the same keys and values and with the shared pair
 * still a single object. Shared arrays and an XML document with a CDATA section are checked the
 * same way. Malformed input must raise a ConversionException.
 */
using System.Xml;
using SharedPhidgetsConnector;
using Xstream.Core;
using Xunit;

namespace Tests
{
	public class XstreamTests
	{
		private static MetadataPair Pair(string key, string val)
		{
			MetadataPair pair = new MetadataPair();
			pair.key = key;
			pair.val = val;
			return pair;
		}

		[Fact]
		public void MetadataSurvivesXmlWithSharedObjects()
		{
			Metadata metadata = new Metadata();
			MetadataEntry kit = new MetadataEntry("phidgetinterfacekit", "1234");
			// The value holds angle brackets and an ampersand, which must be escaped in the XML
			// and restored on reading.
			MetadataPair room = Pair("room", "lab <2> & hall");
			kit.MetadataEntries.Add(room);
			kit.MetadataEntries.Add(Pair("owner", ""));
			MetadataEntry servo = new MetadataEntry("phidgetservo", "555");
			// The same pair object goes into both entries, so the reader must keep it as one
			// shared object.
			servo.MetadataEntries.Add(room);
			metadata.DeviceEntries.Add(kit.Key, kit);
			metadata.DeviceEntries.Add(servo.Key, servo);

			XStream xstream = new XStream();
			Metadata back = (Metadata)xstream.FromXml(xstream.ToXml(metadata));

			// Entries are keyed by type followed by serial, as the lookups here show.
			MetadataEntry kitBack = (MetadataEntry)back.DeviceEntries["phidgetinterfacekit1234"];
			MetadataEntry servoBack = (MetadataEntry)back.DeviceEntries["phidgetservo555"];
			Assert.Equal(2, back.DeviceEntries.Count);
			Assert.Equal("1234", kitBack.Serial);
			Assert.Equal("lab <2> & hall", ((MetadataPair)kitBack.MetadataEntries[0]).val);
			Assert.Equal("owner", ((MetadataPair)kitBack.MetadataEntries[1]).key);
			// An empty value must come back as an empty string.
			Assert.Equal("", ((MetadataPair)kitBack.MetadataEntries[1]).val);
			// Same checks reference identity, so the shared pair was not read back as two copies.
			Assert.Same(kitBack.MetadataEntries[0], servoBack.MetadataEntries[0]);
		}

		[Fact]
		public void SharedArraysAndDocumentsSurviveXml()
		{
			XStream xstream = new XStream();
			object[] shared = { "a", "b" };
			object[] back = (object[])xstream.FromXml(xstream.ToXml(new object[] { shared, shared, "c" }));
			// Both slots referred to one array before writing, and must refer to one array after
			// reading.
			Assert.Same(back[0], back[1]);
			Assert.Equal("c", back[2]);

			XmlDocument document = new XmlDocument();
			document.LoadXml("<note><![CDATA[a <b> c]]></note>");
			// Comparing OuterXml shows the CDATA section survives as written.
			Assert.Equal(document.OuterXml, ((XmlDocument)xstream.FromXml(xstream.ToXml(document))).OuterXml);
		}

		[Fact]
		public void MalformedXmlGivesConversionException()
		{
			// The input breaks off inside an attribute, so parsing cannot complete.
			Assert.Throws<ConversionException>(() => new XStream().FromXml("<object class="));
		}
	}
}
