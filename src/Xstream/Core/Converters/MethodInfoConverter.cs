/*
 * Writes a MethodInfo as its reflected type name, its method name and a list of parameter type
 * names. It rebuilds the MethodInfo by looking up that name with exactly those parameter types.
 * Register must be called on the MarshalContext so that MethodInfo values are routed here and the
 * tag "method" maps to the type. The element names written by ToXml are exactly the ones FromXml
 * reads back.
 */
using System;
using System.Xml;
using System.Reflection;
   
namespace Xstream.Core.Converters
{
	public class MethodInfoConverter : IConverter
	{
        private static readonly Type __type = typeof(MethodInfo);

        #region IConverter Members

        public void Register(MarshalContext context)
        {
            context.RegisterConverter(__type, this);
            context.Alias("method", __type);        
        }

        public void ToXml(Object value, FieldInfo field, XmlTextWriter xml, MarshalContext context)
        {
            MethodInfo method = value as MethodInfo;
            ParameterInfo[] paramInfos = method.GetParameters();

            // FromXml needs a type to search, so a method with no reflected type cannot be
            // written.
            if (method.ReflectedType == null)
            {
                throw new ConversionException("Unable to serialize MethodInfo, no reflected type.");
            }

            context.WriteStartTag(__type, field, xml);

            // FromXml passes this text to Type.GetType, so the name must be one that call can
            // resolve.
            xml.WriteElementString("base", context.GetTypeName(method.ReflectedType));
            xml.WriteElementString("name", method.Name);
            xml.WriteStartElement("params");
            foreach (ParameterInfo paramInfo in paramInfos)
            {
                xml.WriteElementString("param", context.GetTypeName(paramInfo.ParameterType));
            }
            xml.WriteEndElement();

            context.WriteEndTag(__type, field, xml);
        }

        public Object FromXml(Object parent, FieldInfo field, Type type, XmlNode xml, MarshalContext context)
        {
            XmlNode typenode = xml.SelectSingleNode("base");
            // Type.GetType returns null for a name it cannot resolve, and the GetMethod call below
            // then throws NullReferenceException.
            Type methodType = Type.GetType(typenode.InnerText);

            XmlNode paramsnode = xml.SelectSingleNode("params");
            // The array has one slot per param element, so a method with int and string parameters
            // gives {Int32, String}. With no parameters the array is empty, which selects the
            // parameterless overload.
            Type[] paramTypes = new Type[paramsnode.ChildNodes.Count];

            int i = 0;
            foreach (XmlNode paramnode in paramsnode.ChildNodes)
            {
                paramTypes[i++] = Type.GetType(paramnode.InnerText);
            }

            // GetMethod returns null when no method has this name with exactly these parameter
            // types.
            return methodType.GetMethod(xml.SelectSingleNode("name").InnerText, paramTypes);
        }

        #endregion
    }
}
