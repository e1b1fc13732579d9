/*
 * Registers itself with the MarshalContext for Int16 under the alias "short", writes a value as
 * its ToString text between the context's start and end tags, and parses the inner text back into
 * an Int16.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters {

    //
    // ShortConverter
    //
    public class ShortConverter : IConverter {
        private static readonly Type __type = typeof(Int16);

        public void Register(MarshalContext context) {
            context.RegisterConverter(__type, this);
            context.Alias("short", __type);
        }
        
        // -----------------------------------------------------------------------------

        public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context) {
            context.WriteStartTag(__type, field, xml);
            xml.WriteString(value.ToString());
            context.WriteEndTag(__type, field, xml);
        }

        // -----------------------------------------------------------------------------

        public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context) {
            // Values outside -32768 to 32767 throw OverflowException, and non-numeric text throws
            // FormatException.
            return Int16.Parse(xml.InnerText);
        }
    }
}
