/*
 * Exception type that takes a message and, optionally, an inner exception to wrap.
 */
using System;

namespace Xstream.Core
{
	public class ConversionException : System.Exception
	{
		public ConversionException( string message ) : base( message )
		{
		}
		public ConversionException( string message, Exception innerException ) : base( message, innerException )
		{
		}
	}
}
