using System;
using System.Windows.Forms;
using System.Net.Sockets;
using Microsoft.Win32;
using PhidgetsNET;

namespace SharedPhidgetsConnector
{
    /// <summary>
    /// This class object contains the attached/detached state and the actual
    /// phidget device.
    /// This object must not contain any windows specific information.
    /// </summary>
    public class PhidgetDevice
    {
        //set variables
        private PhidgetsNET.Phidget phidget;
        private Boolean attached = false;
        
        /// <summary>
        /// Constructor class for the Phidget device with the phidget being defined.
        /// </summary>
        /// <param name="phidget"> The phidget is a phidget device from the phidget library, example: phidgetEncoder. </param>
        public PhidgetDevice(PhidgetsNET.Phidget phidget)
        {
            // The reference is kept as given and is not checked for null.
            this.phidget = phidget;
        }

        /// <summary>
        /// In the case that the app gets regenerated, the phidget
        /// will be detached becuase the device is defined before the
        /// phidget library objects are set.
        /// </summary>
        public void setDetached(Boolean state)
        {
            attached = false;
        }

        /// <summary>
        /// Returns the phidget contained in this object.
        /// </summary>
        /// <returns></returns>
        public Phidget getPhidget()
        {
            // Returns the same instance passed to the constructor, so callers share its state.
            return phidget;
        }

        /// <summary>
        /// Returns the attached state of the phidget.
        /// </summary>
        /// <returns></returns>
        public Boolean IsAttached()
        {
            // This is only the wrapper's own flag. It is not read from the phidget itself.
            return attached;
        }
    }
}
