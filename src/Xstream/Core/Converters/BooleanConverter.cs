/*
 * Registers itself with the MarshalContext for Boolean under the alias "bool", writes a value as
 * its ToString text between the context's start and end tags, and reads it back by parsing the
 * node's inner text.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters {

    //
    // BooleanConverter
    //
    public class BooleanConverter : IConverter {
        private static readonly Type __type = typeof(Boolean);

        public void Register(MarshalContext context) {
            context.RegisterConverter(__type, this);
            context.Alias("bool", __type);
        }
        
        // -----------------------------------------------------------------------------

        public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context) {
            context.WriteStartTag(__type, field, xml);
            xml.WriteString(value.ToString());
            context.WriteEndTag(__type, field, xml);
        }

        // -----------------------------------------------------------------------------

        public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context) {
            // Boolean.Parse accepts "True" or "False" in any case, which covers what ToString
            // writes; other text throws FormatException.
            return Boolean.Parse(xml.InnerText);
        }
    }
}
