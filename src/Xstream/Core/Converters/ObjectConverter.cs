/*
 * The fallback converter, registered for object, turns any other object into XML by reflection.
 * Every public and non-public instance field that is not marked NonSerialized and is not null is
 * written as a child element through the converter for that value's type. Reading builds or reuses
 * the instance, stacks it for back-references, and sets each field named by a child element.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;

namespace Xstream.Core.Converters
{
	public class ObjectConverter : IConverter
	{
		private static readonly Type __type = typeof(object);

		private static readonly BindingFlags __flags = BindingFlags.Public |
			BindingFlags.NonPublic | BindingFlags.Instance;
		
		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
		}


		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
			Type type = value != null ? value.GetType() : null;

			// A runtime type whose name starts with ".xsdyn~" is written under its base type.
			if (type.ToString().StartsWith(".xsdyn~"))
				type = type.BaseType;

			context.WriteStartTag(type, field, xml);

			int index = context.GetStackIndex(value);
			if (index >= 0)
			{
				xml.WriteAttributeString("ref", index.ToString());
			}
			else
			{
				context.Stack(value);

				if (value != null)
				{
					// GetFields with these flags lists the fields visible on this type; private
					// fields declared in base classes are not among them.
					FieldInfo[] fields = type.GetFields(__flags);
					foreach (FieldInfo fieldInfo in fields)
					{
						if (!fieldInfo.IsNotSerialized)
						{
							object fieldValue = fieldInfo.GetValue(value);
							// Null fields are not written, so on reading they keep whatever value
							// the constructor gave them.
							if (fieldValue != null)
							{
								IConverter converter = context.GetConverter(fieldValue.GetType());
								converter.ToXml(fieldValue, fieldInfo, xml, context);
							}
						}
					}
				}
			}

			context.WriteEndTag(type, field, xml);
		}

		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			object obj = null;

			if (xml.Attributes["ref"] != null)
			{
				int index = int.Parse(xml.Attributes["ref"].Value);
				obj = context.GetStackObject(index);
			}
			else
			{
				// When the parent's field already holds an object, that object is filled in place
				// instead of a new one being made.
				if (parent != null && field != null)
					obj = field.GetValue(parent);

				try
				{
					if(obj == null)
					{
						// Value types and types with a parameterless constructor of any access are
						// made with Activator; all others go to DynamicInstanceBuilder.
						if(type.IsValueType || type.GetConstructor(__flags, null, new Type[]{}, null) != null )
							obj = Activator.CreateInstance(type, /*non-public:*/ true);
						else
							obj = DynamicInstanceBuilder.GetDynamicInstance( type );
					}
				}
				catch(Exception ex)
				{
					throw new ConversionException("Error constructing type: "+type.ToString(), ex);
				}
								
				// The object is stacked before its fields are read, so a field that refers back to
				// it resolves.
				context.Stack(obj);

				FieldInfo[] fields = type.GetFields(__flags);
				Hashtable fieldLookup = new Hashtable(fields.Length);
				
				foreach (FieldInfo fieldInfo in fields)
				{
					FieldInfo info = fieldInfo;
					fieldLookup[info.Name] = info;
				}

				foreach (XmlNode child in xml.ChildNodes)
				{
					FieldInfo setter = (fieldLookup[child.Name] as FieldInfo);
					Type    fieldType = setter.FieldType;
					// The converter is chosen from the element, which may change fieldType through
					// the ref argument before it is passed on.
					IConverter converter = context.GetConverter(child, ref fieldType);
					setter.SetValue( obj, converter.FromXml( obj, setter, fieldType, child, context ) );
				}
			}

			return obj;
		}
	}
}
