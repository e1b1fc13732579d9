/*
 * Registers under the alias "null" for NullType, writes an empty "null" element and reads any such
 * node back as a null reference.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters {

    //
    // NullConverter
    //
    public class NullConverter : IConverter {
        private static readonly Type __type = typeof(NullType);

        public void Register(MarshalContext context) {
            context.RegisterConverter(__type, this);
            context.Alias("null", __type);
        }

        // -----------------------------------------------------------------------------

        public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context) {
            // The context's start and end tags are not used here, so no field name or type is
            // recorded.
            xml.WriteElementString("null", string.Empty);
        }

        // -----------------------------------------------------------------------------

        public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context) {
            // The node's content is ignored.
            return null;
        }
    }
}
