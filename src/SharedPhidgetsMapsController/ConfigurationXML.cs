/*
 * Plain data holders: ConfigurationXML carries a bitmap path, stored sensor and phidget markers,
 * regions and display settings, and MousePosition holds one coordinate pair.
 */
using System.Collections;
using Xstream;
using Xstream.Core;

namespace SharedPhidgetsMapsController {
	public class ConfigurationXML {
		public string bitmapPath;
		public int staticPointSizeRadius;
		public ArrayList sensorLocations = new ArrayList();
		public ArrayList phidgetLocations = new ArrayList();
		public ArrayList regions = new ArrayList();
		public int configMaxCircleRadius;
		public int configFadingTime;
		public int configAlphaPermanentValue;

	}
	public class MousePosition
	{
		public int x, y;
	}
}
