/*
 * Writes a double as text and parses it back with Double.Parse.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	public class DoubleConverter : IConverter
	{
		private static readonly Type __type = typeof(double);
		
		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("double", __type);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			context.WriteStartTag(__type, field, xml);
			// The r format keeps enough digits that parsing returns the identical double. Both the
			// writing and the parsing use the current culture.
			xml.WriteString( ((double)value).ToString("r") );
			context.WriteEndTag(__type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			return Double.Parse( xml.InnerText );
		}
	}
}
