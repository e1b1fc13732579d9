namespace SharedDictionaryController
{
    using System.Windows.Forms;
    using GroupLab.Networking;
    using System.Runtime.Remoting;
    using System.Net.Sockets;

    /// <summary>
    /// Shared text identifiers for hardware board kinds, so every part that reads or writes the
    /// shared dictionary spells each kind the same way.
    /// </summary>
    public class Constants
    {
        public Constants()
        {
        }
        /// <summary>
        /// These fields are static but not readonly, so any code can reassign them at run time.
        /// </summary>
        public static string PHIDGET_RFID = "phidgetrfid";
        public static string PHIDGET_IF = "phidgetinterfacekit";
        public static string PHIDGET_SERVO = "phidgetservo";
        public static string PHIDGET_MANAGER = "phidgetmanager";
        public static string PHIDGET_TEXTLCD = "phidgettextlcd";
        public static string PHIDGET_ENCODER = "phidgetencoder";
        public static string PHIDGET_LED = "phidgetled";
        public static string PHIDGET_WEIGHTSENSOR = "phidgetweightsensor";

    }

    /***************************************************
     * Callback interface
     ***************************************************/
    public interface SelectServerCallback
    {
        /// <summary>
        /// The selection screen calls this to pass the chosen address and the auto-reconnect choice
        /// to its owner.
        /// </summary>
        void Connect(string ip, bool autoreconnect);
    }
}
