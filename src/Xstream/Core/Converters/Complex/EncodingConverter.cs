/*
 * Converts System.Text.Encoding values to and from XML under the alias "encoding": the element
 * text is the encoding's WebName, and reading looks that name up again.
 */
namespace Xstream.Core.Converters.Complex
{
	using System;
	using System.Text;
	using System.Reflection;
	using System.Xml;

    public class EncodingConverter : IConverter {
        private static readonly Type __type = typeof(System.Text.Encoding);

        public void Register(MarshalContext context) {
            context.RegisterConverter(__type, this);
            context.Alias("encoding", __type);
        }

        public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context) {
            context.WriteStartTag(__type, field, xml);

            // For example, a UTF-8 encoding is written as "utf-8", a name GetEncoding accepts on
            // the way back.
            xml.WriteString((value as System.Text.Encoding).WebName);

            context.WriteEndTag(__type, field, xml);
        }                                                            

        public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context) {
            // A name GetEncoding does not know throws ArgumentException, which reaches the caller
            // as ConversionException.
            return System.Text.Encoding.GetEncoding(xml.InnerText);
        }
    }
}
