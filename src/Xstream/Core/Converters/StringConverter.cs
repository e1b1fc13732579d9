/*
 * Writes a string as the text of one element and reads it back from the element's inner text,
 * ignoring the requested type.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	public class StringConverter : IConverter
	{
		private static readonly Type __type = typeof(string);

		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("string", __type);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			context.WriteStartTag(__type, field, xml);
			xml.WriteString((string)value);
			context.WriteEndTag(__type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			// An empty element reads back as an empty string.
			return xml.InnerText;
		}
	}
}
