/*
 * Exercises the maps program's window through its private methods by reflection. One test adds a
 * sensor marker, a board marker and a region, saves the layout, and checks that a new window loads
 * the same values back. The other connects the window to a dictionary server on a free port,
 * writes sensor and servo values through a second client, and waits for the markers to change size
 * and fade. Each test uses its own temporary folder as current directory, so the saved layout is
 * read only by the test that wrote it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using GroupLab.Networking;
using SharedPhidgetsMapsController;
using Xunit;

namespace Tests
{
	/// <summary>The maps program's window with the dictionary server stand-in.</summary>
	public class MapsControllerTests : IDisposable
	{
		private string folder = Path.Combine(Path.GetTempPath(), "maps-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The server is started as a field initializer, so each test instance gets its own server
		/// on a port the system picks.
		/// </summary>
		private string url = "tcp://127.0.0.1:" + new SharedDictionaryServer().Listen(0);
		private Form1 form = new Form1();

		public MapsControllerTests()
		{
			Directory.CreateDirectory(folder);
			// The layout file is written relative to the current directory, which this puts inside
			// the test folder.
			Environment.CurrentDirectory = folder;
		}

		public void Dispose()
		{
			form.Dispose();
			Environment.CurrentDirectory = Path.GetTempPath();
		}

		[Fact]
		public void LayoutIsSavedAndReadBack()
		{
			TestUtil.Call(form, "AddSensorLocator", 10, 20, "1234", "2");
			TestUtil.Call(form, "AddPhidgetLocator", 30, 40, "phidgetservo", "555");
			TestUtil.Call(form, "AddRegion", new Rectangle(1, 2, 50, 60), "lab");
			form.configMaxCircleRadius = 80;
			TestUtil.Call(form, "SaveLayout");

			// A second window, not the one that saved, must find the layout through LoadLayout
			// alone.
			Form1 next = new Form1();
			TestUtil.Call(next, "LoadLayout");
			Assert.Equal(80, next.configMaxCircleRadius);
			// Locators are looked up by id, and the ids run across both collections in adding
			// order: the sensor added first is 1 and the board added second is 2.
			SensorLocator sensor = TestUtil.Field<SensorLocatorCollection>(next, "sensorLocators").Get("1");
			Assert.Equal("1234", sensor.serial);
			Assert.Equal("2", sensor.port);
			Assert.Equal(20, sensor.y);
			PhidgetLocator phidget = TestUtil.Field<PhidgetLocatorCollection>(next, "phidgetLocators").Get("2");
			Assert.Equal("phidgetservo", phidget.type);
			Assert.Equal(30, phidget.x);
			SharedPhidgetsMapsController.Region region = (SharedPhidgetsMapsController.Region)TestUtil.Field<ArrayList>(next, "regions")[0];
			Assert.Equal("lab", region.id);
			// Regions are stored by their corners, so the bottom edge is the top plus the height:
			// 2 + 60 = 62.
			Assert.Equal(62, region.y2);
			next.Dispose();
		}

		[Fact]
		public void MarkersLightUpWithTheirKeys()
		{
			form.Connect(url, false);
			TestUtil.Call(form, "AddSensorLocator", 10, 20, "1234", "2");
			TestUtil.Call(form, "AddPhidgetLocator", 30, 40, "phidgetservo", "555");
			SensorLocator sensor = TestUtil.Field<SensorLocatorCollection>(form, "sensorLocators").Get("1");
			PhidgetLocator phidget = TestUtil.Field<PhidgetLocatorCollection>(form, "phidgetLocators").Get("2");

			SharedDictionary other = new SharedDictionary();
			other.Url = url;
			other.Open();
			Assert.True(TestUtil.Wait(() => other.Status == ConnectionStatus.Connected));
			other["/sharedphidgets/phidgetinterfacekit/1234/sensor/2"] = 500;
			other["/sharedphidgets/phidgetservo/555/servoposition/0"] = 90f;
			// The test expects a sensor value of 500 to give size 25 and a servo position of 90 to
			// give size 50, and waits for both because updates arrive asynchronously.
			Assert.True(TestUtil.Wait(() => sensor.getSize() == 25 && phidget.getSize() == 50));
			// After one change the alpha is expected to have dropped from 150 by exactly the
			// configured fading time.
			Assert.Equal(150 - form.configFadingTime, sensor.getAlpha());
			other.Close();
		}
	}
}
