/*
 * Stand-in for the ControllerComm library, the link between a controller library's root object
 * and the controller device. The device is not rebuilt: this stand-in sends nothing on any network
 * and treats this machine as the controller. It keeps the link settings, remembers whether it is
 * connected, and Update stands for one exchange, which succeeds only for a loopback address and
 * otherwise raises OnError naming the address.
 */
using System;

namespace ControllerComm
{
    public class class_ControllerCommunication
    {
        /// <summary>
        /// Signature of OnError: msg describes what went wrong in an exchange.
        /// </summary>
        public delegate void OnErrorEventHandler(string msg);

        /// <summary>
        /// Raised when an exchange with the controller fails.
        /// </summary>
        public event OnErrorEventHandler OnError;

        bool connected = false;

        /// <summary>
        /// Address of the controller, e.g. "127.0.0.1".
        /// </summary>
        public string IPAddress
        {
            get; set;
        }

        /// <summary>
        /// Unit id the controller answers to.
        /// </summary>
        public byte UnitID
        {
            get; set;
        }

        /// <summary>
        /// Longest frame, in bytes, one exchange may use.
        /// </summary>
        public int MaximumFrameLength
        {
            get; set;
        }

        /// <summary>
        /// Opens the link; Connected() is true until Disconnect.
        /// </summary>
        public void Connect()
        {
            connected = true;
        }

        /// <summary>
        /// Closes the link.
        /// </summary>
        public void Disconnect()
        {
            connected = false;
        }

        /// <summary>
        /// True between Connect and Disconnect.
        /// </summary>
        public bool Connected()
        {
            return connected;
        }

        /// <summary>
        /// One exchange with the controller. Only a loopback address (this machine) answers; any
        /// other address raises OnError.
        /// </summary>
        public void Update()
        {
            if (!connected) return;
            System.Net.IPAddress address;
            bool loopback = IPAddress == "localhost"
                || (System.Net.IPAddress.TryParse(IPAddress, out address) && System.Net.IPAddress.IsLoopback(address));
            if (!loopback) OnError?.Invoke("No answer from controller at " + IPAddress);
        }
    }
}
