/*
 * Maps Int32 to XML under the alias "int": ToXml writes value.ToString() between context-written
 * tags, and FromXml parses the node's inner text back.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	public class IntConverter: IConverter
	{
		private static readonly Type __type = typeof(Int32);

		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("int", __type);
		}

    public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			context.WriteStartTag(__type, field, xml);
			xml.WriteString(value.ToString());
			context.WriteEndTag(__type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			// Int32.Parse throws on empty, non-numeric or out-of-range text.
			return Int32.Parse(xml.InnerText);
		}
	}
}
