/*
 * Turns an object into an XML string and back through converters found in a MarshalContext. ToXml
 * chooses the converter by the value's runtime type; FromXml lets the context choose the converter
 * and type from the root element. Other exceptions are wrapped in ConversionException.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace Xstream.Core
{

    public class XStreamMarshaller {
        public string ToXml(object value,MarshalContext context) {
            try {

                Type type = value.GetType();
                IConverter converter = context.GetConverter(type);

                StringBuilder buffer = new StringBuilder();
                using (TextWriter writer = new StringWriter(buffer)) {
                    XmlTextWriter xml = new XmlTextWriter(writer);
                    converter.ToXml(value,null,xml,context);
                    // Closing the XmlTextWriter flushes its output into the buffer before the
                    // buffer is read.
                    xml.Close();
                }

                return buffer.ToString();
            } catch (ConversionException) {
                throw;
            } catch (Exception e) {
                throw new ConversionException(e.Message, e);
            } finally {
                // This runs on success and on failure, so the context's stack is cleared for its
                // next call.
                context.ClearStack();
            }
        }

        public object FromXml(string xml,MarshalContext context) {
            try {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
			    document.LoadXml(xml);

                Type type = null;
    
                // The context reports through ref which Type the root element maps to.
                IConverter converter = context.GetConverter(document.DocumentElement, ref type);
                return converter.FromXml(null, null, type, document.DocumentElement, context);
            } catch (ConversionException) {
                throw;
            } catch (Exception e) {
                throw new ConversionException(e.Message, e);
            } finally {
                context.ClearStack();
            }
        }
    }
}
