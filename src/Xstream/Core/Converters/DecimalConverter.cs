/*
 * Writes a decimal as its ToString text and parses it back with Decimal.Parse.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	public class DecimalConverter : IConverter
	{
		private static readonly Type __type = typeof(decimal);
		
		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("decimal", __type);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			context.WriteStartTag(__type, field, xml);
			// Both ToString and Decimal.Parse use the current culture, so the text reads back
			// correctly only under a culture with the same number format.
			xml.WriteString(value.ToString());
			context.WriteEndTag(__type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			return Decimal.Parse(xml.InnerText);
		}
	}
}
