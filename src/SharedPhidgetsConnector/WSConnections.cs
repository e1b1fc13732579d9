/*
 * Holds the connection details for one remote server and uses a PhidgetManager, created in the
 * constructor, to open and close a remote connection. Callers set ServerIP, ServerPort and
 * ServerPassword before calling connect. connect refuses if any of them is empty or zero.
 * Otherwise it calls OpenRemoteIP and treats a nonzero result or a NullReferenceException as
 * failure. The connected flag is the only connection state and IsConnected reports it. ServerID,
 * ServerLocation, ServerOwner and ServerKeywords are only stored and returned.
 */
using System;
using System.Windows.Forms;
using GroupLab.Networking;
using GroupLab;
using Xstream.Core;
using Xstream;
using PhidgetsNET;
namespace SharedPhidgetsConnector
{
    public class WSConnections
    {
        private int port;
        private PhidgetManager phidgetManager;
        private String id = "";
        private String ip = "";
        private String password = "";
        private String location = "";
        private String owner = "";
        private String keywords = "";
        /// <summary>
        /// Only a successful connect sets this to true, and setDisconnected clears it on every
        /// failure path and on disconnect.
        /// </summary>
        private bool connected = false;

        public WSConnections(){
            // This one manager is reused by every connect and disconnect call and is handed out by
            // getPhidgetManager, so callers share its state.
            phidgetManager = new PhidgetManager();
        }
        /// <summary>
        /// Connection
        ///Calls openremoteIP on the associated phidgetmanager class for the webserver
        /// if the server being connected to is not available or doesn't exist - OpenRemoteIP returns 1 and it aborts.
        /// </summary>
        public bool connect()
        {
            //if it can't render even a basic phidget object given known good details - it can't connect
            if (ip == "" || port == 0 || password == "") {
                setDisconnected();
                return false;
            }
            else{
                //build a webserver remote access client using the details
                try {
                    // Any nonzero return counts as failure, so only a zero result reaches the line
                    // that sets connected.
                    if (phidgetManager.OpenRemoteIP(ip, port, password) != 0) {
                        setDisconnected();
                        return false;
                    }
                }
                catch (NullReferenceException){
                    // Only NullReferenceException is caught and counted as a refused connection;
                    // any other exception type reaches the caller.
                    setDisconnected();
                    return false;
                }
                connected = true;
            }
            return true;
        }

        public bool disconnect()
        {
            //Close phidget manager
            try
            {
                phidgetManager.Close();
            }
            catch (NullReferenceException)
            {
            }
            // This runs whether or not Close threw, so IsConnected is false afterwards and the
            // method always returns true.
            setDisconnected();
            return true;
        }

        public void setDisconnected()
        {
            connected = false;
        }

        /// <summary>
        /// Returns the instance built in the constructor, because nothing in this class reassigns
        /// the field.
        /// </summary>
        public PhidgetManager getPhidgetManager() {
            return phidgetManager;
        }

        //Necessary setters and getters
        
        public String ServerIP
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
            }
        }

        public String ServerKeywords
        {
            get
            {
                return keywords;
            }
            set
            {
                keywords = value;
            }
        }

        public int ServerPort
        {
            get
            {
                return port;
            }
            set
            {
                // No range check is made here, so a port left at 0 makes connect return false
                // without calling OpenRemoteIP.
                port = value;
            }
        }

        public String ServerPassword
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        public String ServerLocation
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public String ServerOwner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }

        public String ServerID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        public bool IsConnected {
            get {
                return connected; }
        }
    }
}
