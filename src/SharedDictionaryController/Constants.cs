/*
 * Declares lowercase string identifiers for Phidget device kinds and a single-method callback
 * interface that passes an IP string and an auto-reconnect flag to its implementer.
 */
namespace SharedDictionaryController
{
    using System.Windows.Forms;
    using GroupLab.Networking;
    using System.Runtime.Remoting;
    using System.Net.Sockets;

    public class Constants
    {
        /// <summary>
        /// All members are const, so they are read through the type name and an instance adds
        /// nothing.
        /// </summary>
        public Constants()
        {
        }
        /// <summary>
        /// Constants, so that switch statements can use them as case labels.
        /// </summary>
        public const string PHIDGET_RFID = "phidgetrfid";
        public const string PHIDGET_IF = "phidgetinterfacekit";
        public const string PHIDGET_SERVO = "phidgetservo";
        public const string PHIDGET_MANAGER = "phidgetmanager";
        public const string PHIDGET_TEXTLCD = "phidgettextlcd";
        public const string PHIDGET_ENCODER = "phidgetencoder";
        public const string PHIDGET_LED = "phidgetled";
        public const string PHIDGET_WEIGHTSENSOR = "phidgetweightsensor";
        public const string PHIDGET_MOTORCONTROL = "phidgetmotorcontrol";

    }

    /***************************************************
     * Callback interface
     ***************************************************/
    public interface SelectServerCallback
    {
        /// <summary>
        /// The caller supplies the address as a string and whether to reconnect automatically.
        /// </summary>
        void Connect(string ip, bool autoreconnect);
    }
}
