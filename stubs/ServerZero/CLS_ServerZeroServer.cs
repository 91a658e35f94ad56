// Stands for the maker's ServerZero: accepts the processes that register with it (frames of
// CLS_ServerZeroClient: a kind, "INFO", "REQUEST" or "RESPONSE", and its XML, each a length-prefixed
// UTF-8 string), asks each one for its status every interval and records what they answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace ServerZero
{
    public class CLS_ServerZeroServer : IDisposable
    {
        private class Connection
        {
            public TcpClient Client;
            public BinaryWriter Writer;
            public CLS_ServerZeroClient.Client_Info Info;
        }

        private readonly TcpListener m_Listener;
        private readonly List<Connection> m_Connections = new List<Connection>();
        private readonly Timer m_StatusTimer;
        private readonly TimeSpan m_Interval;

        public CLS_ServerZeroServer(int Port, TimeSpan StatusInterval)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, Port);
            m_Interval = StatusInterval;
            m_StatusTimer = new Timer(x => RequestStatus());
        }

        /// <summary>
        /// Every line recorded: registrations, answers and disconnections.
        /// </summary>
        public event Action<string> OnLog;

        public int Port => ((IPEndPoint)m_Listener.LocalEndpoint).Port;

        public List<CLS_ServerZeroClient.Client_Info> Clients
        {
            get
            {
                lock (m_Connections)
                {
                    return m_Connections.FindAll(x => x.Info != null).ConvertAll(x => x.Info);
                }
            }
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            m_StatusTimer.Change(m_Interval, m_Interval);
        }

        /// <summary>
        /// Sends a request of that type to every registered process.
        /// </summary>
        public void SendRequest(CLS_ServerZeroClient.eRequestType RequestType, string Description)
        {
            Connection[] connections;
            lock (m_Connections)
            {
                connections = m_Connections.FindAll(x => x.Info != null).ToArray();
            }
            foreach (Connection connection in connections)
            {
                try
                {
                    Write(connection, "REQUEST", new CLS_ServerZeroClient.Request { Id = Guid.NewGuid().ToString(), ResquestType = RequestType, Description = Description });
                }
                catch (Exception ex)
                {
                    Log(string.Format("No se pudo enviar la solicitud a {0}: {1}", connection.Info.Name, ex.Message));
                }
            }
        }

        private void RequestStatus()
        {
            SendRequest(CLS_ServerZeroClient.eRequestType.Status, "Estado");
        }

        private void Accept()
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
                Connection connection = new Connection { Client = client, Writer = new BinaryWriter(client.GetStream(), Encoding.UTF8) };
                lock (m_Connections)
                {
                    m_Connections.Add(connection);
                }
                new Thread(() => Read(connection)) { IsBackground = true }.Start();
            }
        }

        private void Read(Connection Connection)
        {
            try
            {
                BinaryReader reader = new BinaryReader(Connection.Client.GetStream(), Encoding.UTF8);
                while (true)
                {
                    string kind = reader.ReadString();
                    string xml = reader.ReadString();
                    if (kind == "INFO")
                    {
                        Connection.Info = (CLS_ServerZeroClient.Client_Info)new XmlSerializer(typeof(CLS_ServerZeroClient.Client_Info)).Deserialize(new StringReader(xml));
                        Log(string.Format("Registrado: {0} ({1}) {2}", Connection.Info.Name, Connection.Info.Id, Connection.Info.Description));
                    }
                    else if (kind == "RESPONSE")
                    {
                        CLS_ServerZeroClient.Response response = (CLS_ServerZeroClient.Response)new XmlSerializer(typeof(CLS_ServerZeroClient.Response)).Deserialize(new StringReader(xml));
                        Log(string.Format("{0}: [{1}] {2}", Connection.Info?.Name, response.OK ? "OK" : "ERROR", response.Description));
                    }
                }
            }
            catch (Exception)
            {
                // The stream ends when the process disconnects.
            }
            lock (m_Connections)
            {
                m_Connections.Remove(Connection);
            }
            Connection.Client.Close();
            Log(string.Format("Desconectado: {0}", Connection.Info?.Name));
        }

        private static void Write(Connection Connection, string Kind, object Message)
        {
            StringWriter xml = new StringWriter();
            new XmlSerializer(Message.GetType()).Serialize(xml, Message);
            lock (Connection)
            {
                Connection.Writer.Write(Kind);
                Connection.Writer.Write(xml.ToString());
                Connection.Writer.Flush();
            }
        }

        private void Log(string Line)
        {
            OnLog?.Invoke(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, Line));
        }

        public void Dispose()
        {
            m_StatusTimer.Dispose();
            m_Listener.Stop();
            lock (m_Connections)
            {
                m_Connections.ForEach(x => x.Client.Close());
                m_Connections.Clear();
            }
        }
    }
}
