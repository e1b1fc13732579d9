/*
 * Declares an empty class NullType with only a parameterless constructor.
 */
namespace Xstream.Core
{
	public class NullType
	{
		public NullType()
		{
		}
	}
}
