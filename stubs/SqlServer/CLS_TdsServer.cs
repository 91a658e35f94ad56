// Part of SQL Server's replacement (stubs/SqlServer): listens on 127.0.0.1 and serves each client
// connection on a thread of its own.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    public sealed class CLS_TdsServer
    {
        private readonly CLS_Engine m_Engine;
        private readonly TcpListener m_Listener;
        private int m_Spid = 50;

        public int Port => ((IPEndPoint)m_Listener.LocalEndpoint).Port;

        public CLS_TdsServer(CLS_Engine Engine, int Port)
        {
            m_Engine = Engine;
            // Only loopback clients can connect, unlike SQL Server, which listens on its
            // configured addresses.
            m_Listener = new TcpListener(IPAddress.Loopback, Port);
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "TDS listener" }.Start();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                CLS_TdsConnection connection = new CLS_TdsConnection(m_Engine, client, (ushort)Interlocked.Increment(ref m_Spid));
                new Thread(connection.Run) { IsBackground = true, Name = "TDS connection" }.Start();
            }
        }

        public void Stop()
        {
            m_Listener.Stop();
        }
    }
}
