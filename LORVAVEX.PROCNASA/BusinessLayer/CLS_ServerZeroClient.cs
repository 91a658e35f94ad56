using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Client of ServerZero, the monitor that follows the suite's processes over TCP. On Connect
    /// the client registers itself (Client_Info); ServerZero then sends requests (status, start,
    /// stop, execute...) that OnResquest hands to the process, and the process answers each one
    /// with SendResponse. Every message is a frame: its kind ("INFO", "REQUEST", "RESPONSE") and
    /// its XML, each written as a length-prefixed UTF-8 string.
    /// </summary>
    public class CLS_ServerZeroClient
    {
        /// <summary>
        /// XmlSerializer writes these by name, so renaming a member changes the XML ServerZero
        /// receives. Reordering them does not.
        /// </summary>
        public enum eRequestType
        {
            Status,
            GetStatus,
            GetEstatus,
            UpdateProcess,
            Started,
            Stopped,
            Closed,
            Execute,
            Retro,
            Checksum
        }

        public class Client_Info
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string Module { get; set; }
            public string Alias { get; set; }
            public bool Monitorable { get; set; }
        }

        public class Request
        {
            public string Id { get; set; }
            public eRequestType ResquestType { get; set; }
            public string Description { get; set; }
            public string Data { get; set; }
        }

        public class Response
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read a Response.
            /// </summary>
            public Response()
            {
            }

            public Response(string Id)
            {
                this.Id = Id;
            }

            public string Id { get; set; }
            public bool OK { get; set; }
            public string Description { get; set; }
        }

        public class ConnectionStatus
        {
            public bool IsConnected { get; set; }
        }

        public delegate void ServerZeroRequestHandler(CLS_ServerZeroClient sender, Request e);

        public delegate void ServerZeroConnectionHandler(ConnectionStatus e);

        public event ServerZeroRequestHandler OnResquest;

        public event ServerZeroConnectionHandler OnServerZeroConnection;

        /// <summary>
        /// Guards m_Client and m_Writer. Send writes a frame's two strings under it, so frames from
        /// different threads never interleave.
        /// </summary>
        private readonly object m_Lock = new object();
        private TcpClient m_Client;
        private BinaryWriter m_Writer;

        public CLS_ServerZeroClient(Client_Info Info)
        {
            ClientInfo = Info;
        }

        public Client_Info ClientInfo { get; set; }

        public bool IsConnected
        {
            get { return m_Client != null && m_Client.Connected; }
        }

        /// <summary>
        /// Connects within Timeout milliseconds and registers ClientInfo; a failure is reported
        /// through OnServerZeroConnection and thrown.
        /// </summary>
        public void Connect(string HostName, int Port, int Timeout)
        {
            // The previous connection is closed first, and its listener then stops on its own.
            Disconnect();
            var client = new TcpClient();
            try
            {
                // Wait returns false on timeout. The catch below closes the client, so the pending
                // attempt ends with it.
                if (!client.ConnectAsync(HostName, Port).Wait(Timeout))
                {
                    throw new TimeoutException(string.Format("No fue posible conectarse a ServerZero en {0}:{1}.", HostName, Port));
                }
            }
            catch (Exception ex)
            {
                client.Close();
                RaiseConnection(false);
                // Wait wraps a socket failure in an AggregateException, so the inner exception
                // holds the useful message.
                throw new Exception(string.Format("Connect: {0}", (ex.InnerException ?? ex).Message));
            }
            lock (m_Lock)
            {
                m_Client = client;
                m_Writer = new BinaryWriter(client.GetStream(), Encoding.UTF8);
            }
            // INFO is the first frame on the stream and is written before the listener starts, so
            // ServerZero registers the client before any request is read.
            Send("INFO", ClientInfo);
            // A background thread, so an open connection never keeps the process alive. It gets
            // this client so it can later tell whether it is still the current one.
            new Thread(() => Listen(client)) { IsBackground = true }.Start();
            RaiseConnection(true);
        }

        public void Disconnect()
        {
            lock (m_Lock)
            {
                if (m_Client == null)
                {
                    return;
                }
                // Closing ends the stream, which makes the listener's pending ReadString throw and
                // the thread finish.
                m_Client.Close();
                m_Client = null;
                m_Writer = null;
            }
        }

        public void SendResponse(Response Response)
        {
            Send("RESPONSE", Response);
        }

        /// <summary>
        /// BinaryWriter prefixes each string with its UTF-8 byte length in 7-bit groups. "INFO"
        /// goes out as the byte 4 followed by four bytes, while a 200-byte XML takes a two-byte
        /// prefix.
        /// </summary>
        private void Send(string Kind, object Message)
        {
            var xml = new StringWriter();
            new XmlSerializer(Message.GetType()).Serialize(xml, Message);
            lock (m_Lock)
            {
                // After Disconnect or a lost connection, Send and SendResponse throw rather than
                // drop the message.
                if (m_Writer == null)
                {
                    throw new InvalidOperationException("No hay conexión con ServerZero.");
                }
                m_Writer.Write(Kind);
                m_Writer.Write(xml.ToString());
                m_Writer.Flush();
            }
        }

        /// <summary>
        /// Reads ServerZero's requests until the connection ends.
        /// </summary>
        private void Listen(TcpClient Client)
        {
            try
            {
                var reader = new BinaryReader(Client.GetStream(), Encoding.UTF8);
                var serializer = new XmlSerializer(typeof(Request));
                while (true)
                {
                    // Kind and XML are always read as a pair, so frames of other kinds are skipped
                    // without losing the frame boundary.
                    string kind = reader.ReadString();
                    string xml = reader.ReadString();
                    if (kind == "REQUEST")
                    {
                        // Handlers run on this listener thread. An exception from one ends the
                        // loop and the connection, just as a closed stream does.
                        OnResquest?.Invoke(this, (Request)serializer.Deserialize(new StringReader(xml)));
                    }
                }
            }
            catch (Exception)
            {
                // The stream ends when either side closes the connection.
            }
            lock (m_Lock)
            {
                // Only the current connection is cleared, so an older listener that ends after a
                // reconnect leaves the new one in place.
                if (m_Client == Client)
                {
                    m_Client = null;
                    m_Writer = null;
                }
            }
            RaiseConnection(false);
        }

        private void RaiseConnection(bool Connected)
        {
            OnServerZeroConnection?.Invoke(new ConnectionStatus { IsConnected = Connected });
        }
    }
}
