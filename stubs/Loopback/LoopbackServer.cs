// The servers' stand-ins' shared part (no outside code): a TCP server on 127.0.0.1 and a free port that answers each connection in turn on a background thread.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Loopback
{
    public abstract class LoopbackServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        protected LoopbackServer()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        // Answers one connection; it is closed afterwards.
        protected abstract void Answer(NetworkStream stream);

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                using (client)
                {
                    try { Answer(client.GetStream()); }
                    catch (IOException) { }
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
