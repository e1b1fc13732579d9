/*
 * Converts an ArrayList to XML and back, writing each item with the converter for its own runtime
 * type. A list met again during the same conversion is written as a back-reference to its index in
 * the context's stack.
 */
using System;
using System.Collections;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	/// <summary>
	/// Writes each item of the list as a child element, in order.
	/// </summary>
	public class ArrayListConverter : IConverter
	{
		private static readonly Type __type = typeof(ArrayList);

		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("list", __type);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			Type type = value.GetType();
			context.WriteStartTag(type, field, xml);

			// A list already written gets only a ref attribute, so a list that is shared or
			// contains itself is written once.
			int index = context.GetStackIndex(value);
			if(index >= 0)
			{
				xml.WriteAttributeString("ref", index.ToString());
			}
			else
			{
				// The list is stacked before its items, so an item that refers back to it finds
				// its index.
				context.Stack(value);
				foreach(object item in (ArrayList)value)
				{
					context.GetConverter(item == null ? null : item.GetType()).ToXml(item, null, xml, context);
				}
			}

			context.WriteEndTag(type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			if(xml.Attributes["ref"] != null)
				return context.GetStackObject(int.Parse(xml.Attributes["ref"].Value));

			ArrayList list = (ArrayList)Activator.CreateInstance(type);
			// The list is stacked before its children are read, so ref indices line up with the
			// order in which the writer stacked objects.
			context.Stack(list);
			foreach(XmlNode node in xml.ChildNodes)
			{
				Type childType = null;
				IConverter childConverter = context.GetConverter(node, ref childType);
				list.Add(childConverter.FromXml(null, null, childType, node, context));
			}
			return list;
		}
	}
}
