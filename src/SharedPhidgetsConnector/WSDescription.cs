/*
 * Stores one web server's ID, address, port, password, location, owner and keywords, with nothing
 * beyond get and set. The strings start empty and the port starts at 0. These are the same values
 * that WSConnections.connect treats as missing. No setter validates its input, so null or
 * out-of-range values are stored as given.
 */
using System;
using System.Windows.Forms;
using GroupLab.Networking;
using GroupLab;
using GroupLab.Phidgets;
using Xstream.Core;
using Xstream;

namespace SharedPhidgetsConnector
{
    /// <summary>
    /// Class corresponding to a Phidgets Web Server
    /// </summary>
    public class WSDescription
    {
        private int port;
        private String id = "";
        private String ip = "";
        private String password = "";
        private String location = "";
        private String owner = "";
        private String keywords = "";

        /// <summary>
        /// Leaves every field at its initial value, so ServerPort reads 0 and each string reads
        /// empty until it is set.
        /// </summary>
        public WSDescription() { }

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

        public int ServerPort
        {
            get
            {
                return port;
            }
            set
            {
                // Any int is accepted; nothing here checks the value.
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
    }
}
