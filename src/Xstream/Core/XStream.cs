/*
 * Gives one call each way between an object and its XML. Each instance builds a MarshalContext and
 * registers every listed converter into it, and then hands both directions to XStreamMarshaller
 * with that context.
 */
using Xstream.Core.Converters;
using Xstream.Core.Converters.Complex;

namespace Xstream.Core
{
	/// <summary>
	/// Turns an object into XML and back with every converter of the library registered.
	/// </summary>
	public class XStream
	{
		/// <summary>
		/// The context and its registrations belong to this instance; Form1 creates a fresh XStream
		/// for every load and every save.
		/// </summary>
		private MarshalContext context = new MarshalContext();
		private XStreamMarshaller marshaller = new XStreamMarshaller();

		public XStream()
		{
			IConverter[] all = new IConverter[] {
				new ObjectConverter(), new NullConverter(), new ArrayConverter(), new BooleanConverter(),
				new CharConverter(), new DateTimeConverter(), new DecimalConverter(), new DoubleConverter(),
				new GuidConverter(), new IntConverter(), new LongConverter(), new ShortConverter(),
				new MethodInfoConverter(), new PointerConverter(), new StringConverter(),
				new ArrayListConverter(), new HashtableConverter(), new EncodingConverter(),
				new XmlDocumentConverter() };
			// Each converter registers itself and any alias it declares; a converter that is left
			// out of this list is unknown to this instance.
			foreach (IConverter converter in all)
				converter.Register(context);
		}

		public string ToXml(object value)
		{
			return marshaller.ToXml(value, context);
		}

		public object FromXml(string xml)
		{
			return marshaller.FromXml(xml, context);
		}
	}
}
