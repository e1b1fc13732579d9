using System;
using System.Runtime.Serialization;

namespace Xstream.Core
{
	/// <summary>
	/// Makes an instance of a type that has no parameterless constructor, without running any
	/// constructor; its fields are then set from the XML.
	/// </summary>
	public class DynamicInstanceBuilder
	{
		public static object GetDynamicInstance(Type type)
		{
			return FormatterServices.GetUninitializedObject(type);
		}
	}
}
