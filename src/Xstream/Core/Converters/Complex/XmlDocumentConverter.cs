namespace Xstream.Core.Converters.Complex
{
	using System;
	using System.Reflection;
	using System.Xml;

    public class XmlDocumentConverter : IConverter {
        private static readonly Type __type = typeof(XmlDocument);

        public void Register(MarshalContext context) {
            context.RegisterConverter(__type, this);
            context.Alias("XmlDocument", __type);
        }

        public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context) {
            context.WriteStartTag(__type, field, xml);

            XmlDocument document = value as XmlDocument;
            // The whole document is written as the escaped text of its OuterXml, which may hold
            // CDATA sections of its own.
            xml.WriteString(document.OuterXml);

            context.WriteEndTag(__type, field, xml);
        }                                                            

        public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context) {
            XmlDocument document = new XmlDocument();
            // With no resolver, external resources are not fetched on load.
            document.XmlResolver = null;
            // InnerText returns the unescaped text that ToXml wrote, or a CDATA section's contents.
            document.LoadXml(xml.InnerText);
            return document;
        }
    }
}
