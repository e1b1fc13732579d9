/*
 * Registers itself with the MarshalContext for Int64 under the alias "long", writes a value as its
 * decimal ToString text between the context's start and end tags, and reads it back by parsing the
 * inner text.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters {

    //
    // Int64Converter
    //
    public class LongConverter : IConverter {
        private static readonly Type __type = typeof(Int64);

        public void Register(MarshalContext context) {
            context.RegisterConverter(__type, this);
            context.Alias("long", __type);
        }
        
        // -----------------------------------------------------------------------------

        public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context) {
            context.WriteStartTag(__type, field, xml);
            xml.WriteString(value.ToString());
            context.WriteEndTag(__type, field, xml);
        }

        // -----------------------------------------------------------------------------

        public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context) {
            // Text outside the Int64 range throws OverflowException, and text that is not a number
            // throws FormatException.
            return Int64.Parse(xml.InnerText);
        }
    }
}
