// What the two server stand-ins share: a TCP listener on this machine's loopback address, each client served on
// its own task.
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
    public abstract class LoopbackServer
    {
        private TcpListener listener;

        public int Port { get; private set; }

        protected LoopbackServer(int port) { Port = port; }

        public virtual void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public void Stop() { listener.Stop(); }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); } catch { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        protected abstract void Serve(TcpClient client);
    }
}
