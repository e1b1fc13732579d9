/*
 * Writes any array as a start tag followed by each element, using the converter registered for
 * that element's runtime type. Reads it back into an array sized to the child node count. An array
 * already on the context stack is written and read as a ref index instead, so repeated references
 * resolve to a single instance.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Xstream.Core.Converters
{
	public class ArrayConverter : IConverter
	{
		private static readonly Type __type = typeof( Array );
		
		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
			context.Alias("array", __type);
		}

		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			Array array = value as Array;

			Type type = array.GetType();
			context.WriteStartTag(type, field, xml);
			
			int index = context.GetStackIndex(value);
			// An array met again during the same write is emitted as a ref attribute with no
			// children, which also stops endless recursion when an array contains itself.
			if(index >= 0)
			{
				xml.WriteAttributeString("ref", index.ToString() );
			}
			else
			{
				context.Stack(array);
				foreach(object item in array)
				{
					IConverter converter = null;
					// Null elements use whatever converter the context returns for null.
					if(item != null)
						converter = context.GetConverter(item.GetType());
					else
						converter = context.GetConverter(null);

					converter.ToXml(item, null, xml, context);
				}
			}
			
			context.WriteEndTag(type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			Array array;

			if(xml.Attributes["ref"] != null)
			{
				int index = int.Parse(xml.Attributes["ref"].Value);
				array = context.GetStackObject(index) as Array;
			}
			else
			{
				int count = xml.ChildNodes.Count;

				// The array is created with the node's type and stacked before its children are
				// read, so a child holding a ref to it receives this same instance.
				array = System.Activator.CreateInstance( type, new object[]{ count } ) as Array;
				context.Stack(array);
			
				int i = 0;
				foreach(XmlNode node in xml.ChildNodes)
				{			
					Type childType = null;
					IConverter childConverter = context.GetConverter( node, ref childType );

					array.SetValue( childConverter.FromXml( null, null, childType, node, context ), i );
					i++;
				}
			}
			return array;
		}

	}
}
