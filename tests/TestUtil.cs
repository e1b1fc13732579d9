/*
 * Gives the tests free ports, polling with a time limit, reflective access to private fields and
 * methods, and console capture. Test parallelization is turned off for the whole assembly because
 * the tests share the console, the current directory, environment variables and the culture.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	static class TestUtil
	{
		public static int FreePort()
		{
			// Binding port 0 makes the system choose a free port, which is read back and then
			// released for the caller to use.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>Waits up to ten seconds for the condition; false if it never holds.</summary>
		public static bool Wait(Func<bool> condition)
		{
			// 200 tries with a 50 ms pause gives the ten seconds.
			for (int i = 0; i < 200; i++)
			{
				if (condition())
					return true;
				// Pumping window messages lets forms created on the test thread handle their
				// updates while the test waits.
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(50);
			}
			return false;
		}

		public static T Field<T>(object owner, string name)
		{
			// Looks the field up on the owner's runtime type among non-public instance fields; a
			// wrong name yields null from GetField and so an exception here.
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			// Arguments must match the private method's parameters, since Invoke passes them as
			// given.
			return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
		}

		/// <summary>Captures what is written to the console while a test runs.</summary>
		public static StringWriter CaptureConsole()
		{
			StringWriter writer = new StringWriter();
			// The synchronized wrapper lets threads started by the code under test write to the
			// capture at the same time as the test reads it.
			Console.SetOut(TextWriter.Synchronized(writer));
			return writer;
		}
	}
}
