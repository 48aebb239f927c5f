/*
 * Sends one text message per call to a fixed server endpoint made from the address resource and
 * port 3000. sendMessage opens a new TCP connection through connect, writes the message as ASCII
 * bytes, and closes the connection through disconnect whether or not the write succeeds.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using JalroZa;
using EvvaNia.Properties;

namespace JalroZa
{
    public class ClientDataSender
    {
        private Socket client;
        private IPEndPoint server;
        private bool connected;

        public ClientDataSender()
        {
            server = new IPEndPoint(IPAddress.Parse(Resources.IPAddress), 3000);
        }

        private bool connect()
        {
            try
            {
                client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                client.Connect(server);
                connected = true;
                return connected;
            }
            catch (Exception)
            {
                if (client != null) client.Close();
                connected = false;
                return connected;
            }
        }

        private void disconnect()
        {
            if (connected)
            {
                client.Close();
                connected = false;
            }
        }

        /// <summary>
        /// Returns false only when connecting fails. An exception from Send still closes the
        /// socket, then passes to the caller. Non-ASCII characters are sent as '?'.
        /// </summary>
        public bool sendMessage(string message)
        {
            if (connect())
            {
                byte[] data = Encoding.ASCII.GetBytes(message);
                try { client.Send(data); }
                finally { disconnect(); }
                return true;
            }
            else return false;
        }
    }
}
