/*
 * Registers a converter for reflection Pointer values that writes nothing and reads back null;
 * unlike the other converters, it registers no alias.
 */
using System;
using System.Reflection;
using System.Xml;

namespace Xstream.Core.Converters
{
	public class PointerConverter : IConverter
	{
		private static readonly Type __type = typeof(System.Reflection.Pointer);

		/*
		 * This registers this converter as the default
		 * for all pointers.
		 */ 
		public void Register(MarshalContext context)
		{
			context.RegisterConverter(__type, this);
		}

		/// <summary>
		/// A pointer produces no output at all, not even a start or end tag.
		/// </summary>
		public void ToXml(object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
		{
		}

		/// <summary>
		/// Any pointer value read back is always null.
		/// </summary>
		public object FromXml(object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
		{
			return null;
		}
	}
}
