/*
 * Converts both single chars and char arrays: an array's characters are written directly as
 * element text, and a single char is written as its string form.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	public class CharConverter : IConverter
	{
		private static readonly Type __type = typeof(char);
		private static readonly Type __arrayType = typeof(char[]);
		
		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.RegisterConverter(__arrayType, this);
			context.Alias("char", __type);
			context.Alias("chars", __arrayType);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			Type type = value.GetType();

			if(value is char[])
			{
				char[] chars = value as char[];
				context.WriteStartTag(__arrayType, field, xml);
				xml.WriteChars(chars, 0, chars.Length);
				context.WriteEndTag(__arrayType, field, xml);
			}
			else
			{
				context.WriteStartTag(__type, field, xml);
				xml.WriteString( value.ToString() );
				context.WriteEndTag(__type, field, xml);
			}
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			// The requested type picks the form. For char[] the whole text is returned as
			// characters; any other type goes through Char.Parse, which throws unless the text is
			// exactly one character.
			if(type == __arrayType)
				return xml.InnerText.ToCharArray();
			return Char.Parse( xml.InnerText );
		}
	}
}
