using System;
using System.Collections;
using System.Reflection;
using System.Xml;

namespace Xstream.Core
{
	/// <summary>
	/// Holds the converters and aliases of one XStream, and the objects already written or read
	/// in the current call, so that an object met twice is written once and referenced after.
	/// </summary>
	public class MarshalContext
	{
		private Hashtable converters = new Hashtable();
		private Hashtable aliasToType = new Hashtable();
		private Hashtable typeToAlias = new Hashtable();
		private ArrayList stack = new ArrayList();

		public void RegisterConverter(Type type, IConverter converter)
		{
			converters[type] = converter;
		}

		public void Alias(string alias, Type type)
		{
			aliasToType[alias] = type;
			typeToAlias[type] = alias;
		}

		/// <summary>
		/// null gives the converter of NullType. A type without a converter of its own takes the one
		/// of its nearest base type, object last.
		/// </summary>
		public IConverter GetConverter(Type type)
		{
			if (type == null)
				type = typeof(NullType);
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (converters.ContainsKey(t))
					return (IConverter)converters[t];
			}
			return (IConverter)converters[typeof(object)];
		}

		/// <summary>
		/// The node's class attribute names its type; without one, the type the caller expects is
		/// kept, and where the caller expects none, the node's name is read as an alias.
		/// </summary>
		public IConverter GetConverter(XmlNode node, ref Type type)
		{
			XmlAttribute typeAttribute = node.Attributes == null ? null : node.Attributes["class"];
			if (typeAttribute != null)
				type = ResolveType(typeAttribute.Value);
			else if (type == null)
				type = ResolveType(node.Name);
			if (type == null)
				throw new ConversionException("Unknown type: " + node.Name);
			return GetConverter(type);
		}

		private Type ResolveType(string name)
		{
			if (aliasToType.ContainsKey(name))
				return (Type)aliasToType[name];
			Type type = Type.GetType(name);
			if (type != null)
				return type;
			string fullName = name.Split(',')[0].Trim();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(fullName);
				if (type != null)
					return type;
			}
			return null;
		}

		/// <summary>
		/// A name that Type.GetType reads back: the full name and the assembly's name.
		/// </summary>
		public string GetTypeName(Type type)
		{
			return type.FullName + ", " + type.Assembly.GetName().Name;
		}

		/// <summary>
		/// The element is named after the field, or without one after the type's alias. Where the
		/// reader would infer another type from that, the type is written as the class attribute.
		/// </summary>
		public void WriteStartTag(Type type, FieldInfo field, XmlTextWriter xml)
		{
			string name = field != null ? field.Name : (string)typeToAlias[type];
			if (name == null)
				name = "object";
			xml.WriteStartElement(name);
			Type inferred = field != null ? field.FieldType : (Type)aliasToType[name];
			if (inferred != type)
				xml.WriteAttributeString("class", typeToAlias.ContainsKey(type) ? (string)typeToAlias[type] : GetTypeName(type));
		}

		public void WriteEndTag(Type type, FieldInfo field, XmlTextWriter xml)
		{
			xml.WriteEndElement();
		}

		#region Stack
		public void Stack(object value)
		{
			stack.Add(value);
		}

		/// <summary>
		/// The index of an object already stacked (the same object, not an equal one), or -1.
		/// </summary>
		public int GetStackIndex(object value)
		{
			for (int i = 0; i < stack.Count; i++)
			{
				if (object.ReferenceEquals(stack[i], value))
					return i;
			}
			return -1;
		}

		public object GetStackObject(int index)
		{
			return stack[index];
		}

		public void ClearStack()
		{
			stack.Clear();
		}
		#endregion
	}
}
