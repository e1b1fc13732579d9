using System;

namespace PhidgetsNET
{
	/// <summary>
	/// The device table that the server's attach message points into, the device type names and
	/// the error descriptions.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// The type names; column 0 of Phid_Device_Def indexes them.
		/// </summary>
		public static readonly String[] Phid_DeviceName = {
			"PhidgetManager", "PhidgetInterfaceKit", "PhidgetServo", "PhidgetRFID", "PhidgetTextLCD",
			"PhidgetEncoder", "PhidgetMotorControl", "PhidgetTemperatureSensor", "PhidgetWeightSensor",
			"PhidgetPHSensor", "PhidgetAccelerometer", "PhidgetLED", "PhidgetTextLED" };

		/// <summary>
		/// One row per device kind, its row number being field 2 of the attach message. Column 0 is
		/// the type name's index, column 1 the device code that a client asks for it with, column
		/// 2 is unused, and columns 3 to 5 are the counts each class reads: interface kit sensors,
		/// inputs, outputs; servo motors; RFID outputs; LCD rows, columns; encoder encoders,
		/// inputs; motor control motors, inputs; temperature inputs; accelerometer axes.
		/// </summary>
		public static readonly int[,] Phid_Device_Def = {
			{ 0, (int)NetworkUtils.NETWORK_COMMANDS.P_MANAGER, 0, 0, 0, 0 },
			{ 1, 3, 0, 8, 8, 8 },
			{ 1, 3, 0, 0, 16, 16 },
			{ 2, 4, 0, 4, 0, 0 },
			{ 2, 4, 0, 1, 0, 0 },
			{ 3, 7, 0, 2, 0, 0 },
			{ 4, (int)NetworkUtils.NETWORK_COMMANDS.P_TEXT_LCD, 0, 2, 20, 0 },
			{ 5, (int)NetworkUtils.NETWORK_COMMANDS.P_ENCODER, 0, 1, 4, 0 },
			{ 6, 11, 0, 2, 4, 0 },
			{ 7, 16, 0, 4, 0, 0 },
			{ 8, 8, 0, 1, 0, 0 },
			{ 9, 19, 0, 1, 0, 0 },
			{ 10, 17, 0, 2, 0, 0 } };

		public static readonly String[] Phid_ErrorDescriptions = {
			"No error.", "Authentication failed: the password was not accepted.", "Not found.",
			"Out of memory.", "Unexpected error.", "Invalid argument.", "Device not attached.",
			"Interrupted.", "Invalid state.", "Network error.",
			"The requested device is not attached to the server." };
	}
}
