/*
 * Stores a DateTime as the text of its tick count and rebuilds it from those ticks.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	public class DateTimeConverter : IConverter
	{
		private static readonly Type __type = typeof(DateTime);
		
		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("datetime", __type);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			context.WriteStartTag(__type, field, xml);
			// Writing ticks keeps full precision and avoids culture-specific date formats. The
			// DateTime Kind is not written, so values read back come out as Unspecified.
			xml.WriteString( ((DateTime)value).Ticks.ToString() );
			context.WriteEndTag(__type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			return new DateTime( Int64.Parse( xml.InnerText ) );
		}
	}
}
