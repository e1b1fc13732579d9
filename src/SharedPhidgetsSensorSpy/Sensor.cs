/*
 * Keeps one sensor's serial, port and location, set only in the constructor, and joins serial and
 * port into a slash-separated path; location is not part of the path.
 */
namespace SharedPhidgetsSensorSpy
{
    public class Sensor
    {
        private string serial;
        private string port;
        private string location;

        public Sensor(string serial, string port, string location) {
            this.serial = serial;
            this.port = port;
            this.location = location;
        }

        public string getSerial() {
            return this.serial;
        }
        public string getPort() {
            return this.port;
        }
        public string getLocation() {
            return this.location;
        }
        public string getPath()
        {
            // For serial "123" and port "4", this gives
            // "/sharedphidgets/phidgetinterfacekit/123/sensor/4".
            return "/sharedphidgets/phidgetinterfacekit/" + this.serial + "/sensor/" + this.port;
        }
    }
}
