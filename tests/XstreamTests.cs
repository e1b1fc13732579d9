using System.Collections;
using Xstream.Core;
using Xunit;

namespace Tests
{
	public class Pair
	{
		public string key;
		public string val;
	}

	public class Holder
	{
		public Pair first;
		public Pair second;
		public ArrayList list = new ArrayList();
		public Hashtable table = new Hashtable();
		public object boxed;
	}

	public class XstreamTests
	{
		[Fact]
		public void ObjectsListsAndTablesRoundTrip()
		{
			Pair shared = new Pair();
			shared.key = "room";
			shared.val = "a b <&>";
			Holder holder = new Holder();
			holder.first = shared;
			holder.second = shared;
			holder.list.Add(shared);
			holder.list.Add(3);
			holder.table["k"] = shared;
			holder.boxed = 2.5;

			XStream xstream = new XStream();
			Holder back = (Holder)xstream.FromXml(xstream.ToXml(holder));

			Assert.Equal("a b <&>", back.first.val);
			Assert.Same(back.first, back.second);
			Assert.Same(back.first, back.list[0]);
			Assert.Equal(3, back.list[1]);
			Assert.Same(back.first, back.table["k"]);
			Assert.Equal(2.5, back.boxed);
		}

		[Fact]
		public void MalformedXmlGivesConversionException()
		{
			Assert.Throws<ConversionException>(() => new XStream().FromXml("<object class="));
		}
	}
}
