/*
 * Represents a servo controller opened over the network. The open methods connect, send an attach
 * line and start the reader thread, and init records the motor count. Positions are kept in an
 * eight-slot local array that SetMotorPosition fills as it sends each command.
 */
using System;
using System.Net.Sockets;
using System.Threading;


namespace PhidgetsNET
{
	public class PhidgetServo : Phidget
	{
		private int numMotors;

		private double[] servoPosition=new double[8];

		public PhidgetServo()
		{
			for (int i = 0; i < 8; i++)
			{
				// Every slot reads 10 until a position is set for it.
				servoPosition[i] = 10;
			}
			
		}


		public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
		{
			password = pass;

			if (OpenRemote(serverSerial, port) != 0)
				return 1;
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 4 + "," + serialNumber);
			
			Thread thread = new Thread(new ThreadStart(run));
			thread.Start();


			return 0;
		}

		public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
		{
			password = pass;

			if (OpenRemoteIP(ip, port) != 0)
				return 1;
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.M_ATTACH + "," + 4 + "," + serialNumber);


			Thread thread = new Thread(new ThreadStart(run));
			thread.Start();

			return 0;
		}

		public double GetMotorPosition(int Index)
		{
			// Returns the value last passed to SetMotorPosition, or 10 if none was set; it is not
			// a reading taken from the device.
			return servoPosition[Index];
		}
		public void SetMotorPosition(int Index, double Position)
		{
			// The position is written with the invariant culture so the decimal separator does not
			// follow local settings. Index must be between 0 and 7 to fit the local array.
			sw.WriteLine((int)NetworkUtils.NETWORK_COMMANDS.S_SEND + "," + Index + "," + Position.ToString(System.Globalization.CultureInfo.InvariantCulture));
			servoPosition[Index] = Position;
		}

		public int GetNumMotors()
		{
			return numMotors;
		}
		
		protected override void init(string[] dataArray)
		{
			//set values from initial data			
			int deviceID = int.Parse(dataArray[2]);
			numMotors = Constants.Phid_Device_Def[deviceID, 3];

		}

	}

}
