/*
 * Accepts TCP connections on port 3000 on a background thread and raises MessageHandle once per
 * connection with the text that connection carried. startListen binds, listens and starts that
 * thread; stopListen clears isListen and closes the socket, which ends the loop.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JalroZa;
using EvvaNia.Properties;

namespace JalroZa
{
    public class ClientListener
    {
        private bool isListen;
        private Thread listenerThread;
        private Socket listenSock;
        private IPEndPoint serverEndPoint;

        public event MessageEventHandler MessageHandle;

        public ClientListener()
        {
            isListen = false;
            serverEndPoint = new IPEndPoint(IPAddress.Any, 3000);
            listenerThread = new Thread(new ThreadStart(listenerFunction)) { IsBackground = true };
            listenSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        ~ClientListener()
        {
            stopListen();
        }

        // Closing the socket wakes the thread from Accept, and the thread ends.
        public void stopListen()
        {
            if (isListen)
            {
                isListen = false;
                listenSock.Close();
            }
        }

        /// <summary>
        /// Works once per instance: a second call, or a call after stopListen, throws inside the
        /// try and returns false. isListen is set before Start so the loop does not exit at once.
        /// </summary>
        public bool startListen()
        {
            try
            {
                listenSock.Bind(serverEndPoint);
                listenSock.Listen(10);
                isListen = true;
                listenerThread.Start();
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// The local copy keeps a handler removed between the check and the call from causing a
        /// null call. Handlers run on the listener thread.
        /// </summary>
        protected virtual void OnMessage(string s, char c)
        {
            MessageEventHandler mh = MessageHandle;

            // Eğer obje var ise...
            if (mh != null) mh(s, c);
        }

        public void listenerFunction()
        {
            byte[] bytes = new byte[256];
            string data = null;
            while (isListen)
            {
                Socket clientSock;
                try { clientSock = listenSock.Accept(); }
                catch (Exception) { if (isListen) throw; break; }
                // A connection carries one message, which ends when the sender closes it.
                data = "";
                int byteRec;
                try
                {
                    // Receive returns 0 once the sender closes, so chunks of up to 256 bytes are
                    // appended until then. A socket error discards everything read.
                    while ((byteRec = clientSock.Receive(bytes)) != 0)
                        data += Encoding.ASCII.GetString(bytes, 0, byteRec);
                }
                catch (SocketException) { data = ""; }
                finally { clientSock.Close(); }
                // The first character is the tag and the rest is the text, so "Ahello" gives
                // OnMessage("hello", 'A'). Empty data raises nothing.
                if (data.Length > 0)
                    OnMessage(data.Substring(1, data.Length - 1), data[0]);
                Thread.Sleep(0);
            }
        }

        public string serverIP
        {
            get { return serverEndPoint.Address.ToString(); }
        }

        public int serverPort
        {
            get { return serverEndPoint.Port; }
        }

    }
}
