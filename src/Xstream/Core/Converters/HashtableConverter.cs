/*
 * Converts a Hashtable to XML and back as a sequence of entry elements. Each entry holds the key
 * element first and the value element second, and reading depends on that order. A table met again
 * is written as a ref to its stack index.
 */
using System;
using System.Collections;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	/// <summary>
	/// Writes each entry of the table as an entry element holding its key and then its value.
	/// </summary>
	public class HashtableConverter : IConverter
	{
		private static readonly Type __type = typeof(Hashtable);

		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("map", __type);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			Type type = value.GetType();
			context.WriteStartTag(type, field, xml);

			int index = context.GetStackIndex(value);
			if(index >= 0)
			{
				xml.WriteAttributeString("ref", index.ToString());
			}
			else
			{
				context.Stack(value);
				foreach(DictionaryEntry entry in (Hashtable)value)
				{
					xml.WriteStartElement("entry");
					// Hashtable keys are never null, so the key's runtime type always picks its
					// converter; a null value goes to the converter for a null type.
					context.GetConverter(entry.Key.GetType()).ToXml(entry.Key, null, xml, context);
					context.GetConverter(entry.Value == null ? null : entry.Value.GetType()).ToXml(entry.Value, null, xml, context);
					xml.WriteEndElement();
				}
			}

			context.WriteEndTag(type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			if(xml.Attributes["ref"] != null)
				return context.GetStackObject(int.Parse(xml.Attributes["ref"].Value));

			Hashtable table = (Hashtable)Activator.CreateInstance(type);
			context.Stack(table);
			foreach(XmlNode entry in xml.ChildNodes)
			{
				Type keyType = null;
				Type valueType = null;
				// The first child of an entry is always taken as the key and the second as the
				// value.
				object key = context.GetConverter(entry.ChildNodes[0], ref keyType).FromXml(null, null, keyType, entry.ChildNodes[0], context);
				// The indexer is used rather than Add, so a repeated key overwrites the earlier
				// value instead of throwing.
				table[key] = context.GetConverter(entry.ChildNodes[1], ref valueType).FromXml(null, null, valueType, entry.ChildNodes[1], context);
			}
			return table;
		}
	}
}
