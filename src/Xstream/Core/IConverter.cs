/*
 * Contract for converters that register with a MarshalContext, write a field value to XML, and
 * read it back.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core
{
	public interface IConverter
	{
		void Register(MarshalContext context);
		void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context);
		object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context);
	}
}
