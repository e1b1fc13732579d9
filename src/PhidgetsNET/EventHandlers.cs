/*
 * Declares the delegate types for the events the phidget classes raise. Each takes the raising
 * object and an argument object that carries that event's data, so a handler can tell which device
 * fired.
 */
namespace PhidgetsNET
{
	public delegate void AttachEventHandler(object sender, AttachEventArgs e);
	public delegate void DetachEventHandler(object sender, DetachEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	public delegate void InputChangeEventHandler(object sender, InputChangeEventArgs e);
	public delegate void SensorChangeEventHandler(object sender, SensorChangeEventArgs e);
	public delegate void PositionChangeEventHandler(object sender, PositionChangeEventArgs e);
	public delegate void AccelerationChangeEventHandler(object sender, AccelerationChangeEventArgs e);
	public delegate void PHChangeEventHandler(object sender, PHChangeEventArgs e);
}
