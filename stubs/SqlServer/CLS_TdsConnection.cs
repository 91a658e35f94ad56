// Part of SQL Server's replacement (stubs/SqlServer): one client connection: PRELOGIN, LOGIN7, then
// each request (SQL batch, RPC, transaction manager request, bulk load, attention) handed to the
// session, and what the session yields (ICLS_ResultSink) written back as TDS tokens.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace SqlServer
{
    internal sealed partial class CLS_TdsConnection : ICLS_ResultSink
    {
        private const byte MessageBatch = 1, MessageRpc = 3, MessageAttention = 6, MessageBulkLoad = 7, MessageTransaction = 14,
            MessageLogin = 16, MessagePrelogin = 18;
        private const ushort ProcExecuteSql = 10;

        private static readonly string ServerName = Environment.MachineName;
        private readonly CLS_Engine m_Engine;
        private readonly TcpClient m_Client;
        private readonly Stream m_Stream;
        private readonly CLS_TdsWriter m_Writer;
        private ICLS_Session m_Session;

        // the request being answered: inside an RPC statements end in DONEINPROC; an error sets ERROR on the last DONE
        private bool m_InProcedure;
        private bool m_Failed;
        private bool m_Answered;
        // the transaction the client was last told of
        private long m_Transaction;
        private IList<CLS_Column> m_Columns;
        private List<CLS_TdsType> m_Types;

        public CLS_TdsConnection(CLS_Engine Engine, TcpClient Client, ushort Spid)
        {
            m_Engine = Engine;
            m_Client = Client;
            m_Client.NoDelay = true;
            m_Stream = new BufferedStream(Client.GetStream(), 65536);
            m_Writer = new CLS_TdsWriter(m_Stream) { Spid = Spid };
        }

        /// <summary>
        /// Answers the client's messages until it closes the connection.
        /// </summary>
        public void Run()
        {
            try
            {
                while (true)
                {
                    byte[] data = CLS_TdsReader.ReadMessage(m_Client.GetStream(), out byte type, out byte status);
                    if (data == null)
                    {
                        return;
                    }
                    CLS_TdsReader reader = new CLS_TdsReader(data);
                    switch (type)
                    {
                        case MessagePrelogin:
                            Prelogin();
                            break;
                        case MessageLogin:
                            if (!Login(reader))
                            {
                                return;
                            }
                            break;
                        // Each request runs to its end before the next message is read, so an
                        // attention cancels nothing here and only gets its DONE, where SQL Server
                        // stops the running request.
                        case MessageAttention:
                            m_Writer.WriteDone(CLS_TdsWriter.TokenDone, CLS_TdsWriter.DoneAttention, 0, 0);
                            m_Writer.EndMessage();
                            break;
                        default:
                            Request(type, status, reader);
                            break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                // a message the server can't read ends its connection, not the server
                Console.Error.WriteLine("SQL Server: connection {0} closed: {1}", m_Writer.Spid, ex.Message);
            }
            finally
            {
                try
                {
                    m_Session?.Dispose();
                }
                finally
                {
                    m_Client.Close();
                }
            }
        }

        /// <summary>
        /// PRELOGIN: the server's version, no encryption (the client goes on in clear), no MARS.
        /// </summary>
        private void Prelogin()
        {
            byte[][] options =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[] { 0x00 },
            };
            byte[] tokens = { 0, 1, 2, 4 };
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                m_Writer.WriteByte(tokens[i]);
                m_Writer.WriteByte((byte)(offset >> 8));
                m_Writer.WriteByte((byte)offset);
                m_Writer.WriteByte(0);
                m_Writer.WriteByte((byte)options[i].Length);
                offset += options[i].Length;
            }
            m_Writer.WriteByte(0xFF);
            foreach (byte[] option in options)
            {
                m_Writer.WriteBytes(option);
            }
            m_Writer.EndMessage();
        }

        /// <summary>
        /// LOGIN7: any SQL login is taken; its Initial Catalog is the session's database. A
        /// database that doesn't exist ends the connection with SQL Server's errors.
        /// </summary>
        private bool Login(CLS_TdsReader Reader)
        {
            Reader.Position = 8;
            int packetSize = Reader.ReadInt32();
            // The password in LOGIN7 is never read, so any user and password log in, where SQL
            // Server refuses a wrong one with error 18456.
            string user = LoginText(Reader, 40);
            string database = LoginText(Reader, 68);
            if (string.IsNullOrEmpty(database))
            {
                database = "master";
            }
            try
            {
                m_Session = m_Engine.OpenSession(database, user);
            }
            catch (CLS_SqlError error)
            {
                m_Writer.WriteError(error, ServerName);
                m_Writer.WriteError(new CLS_SqlError(18456, string.Format("Login failed for user '{0}'.", user), 14, 1), ServerName);
                m_Writer.WriteDone(CLS_TdsWriter.TokenDone, CLS_TdsWriter.DoneError, 0, 0);
                m_Writer.EndMessage();
                return false;
            }
            m_Writer.WriteEnvChange(CLS_TdsWriter.EnvDatabase, m_Session.Database, "master");
            m_Writer.WriteEnvChange(CLS_TdsWriter.EnvCollation, CLS_TdsType.ServerCollation, new byte[0]);
            m_Writer.WriteLoginAck("Microsoft SQL Server", new byte[] { 15, 0, 0x07, 0xD0 });
            int size = packetSize <= 0 ? 4096 : Math.Max(512, Math.Min(packetSize, 32767));
            m_Writer.WriteEnvChange(CLS_TdsWriter.EnvPacketSize, size.ToString(), m_Writer.PacketSize.ToString());
            m_Writer.WriteDone(CLS_TdsWriter.TokenDone, 0, 0, 0);
            m_Writer.EndMessage();
            m_Writer.PacketSize = size;
            return true;
        }

        private static string LoginText(CLS_TdsReader Reader, int Field)
        {
            Reader.Position = Field;
            int offset = Reader.ReadUInt16();
            int characters = Reader.ReadUInt16();
            Reader.Position = offset;
            return Reader.ReadUnicode(characters);
        }

        /// <summary>
        /// A request after the login: the session first reset when the client reuses a pooled
        /// connection; ENVCHANGE where the request began or ended a transaction.
        /// </summary>
        private void Request(byte Type, byte Status, CLS_TdsReader Reader)
        {
            m_InProcedure = false;
            m_Failed = false;
            m_Answered = false;
            m_Columns = null;
            if (m_Session == null)
            {
                throw new IOException("A request came before the login.");
            }
            try
            {
                if ((Status & (CLS_TdsReader.StatusResetConnection | CLS_TdsReader.StatusResetConnectionSkipTran)) != 0)
                {
                    string database = m_Session.Database;
                    m_Session.Reset();
                    m_Transaction = m_Session.TransactionDescriptor;
                    m_Writer.WriteEnvChange(CLS_TdsWriter.EnvResetConnection, new byte[0], new byte[0]);
                    if (!string.Equals(database, m_Session.Database, StringComparison.Ordinal))
                    {
                        m_Writer.WriteEnvChange(CLS_TdsWriter.EnvDatabase, m_Session.Database, database);
                    }
                }
                switch (Type)
                {
                    case MessageBatch:
                        Reader.ReadAllHeaders();
                        Batch(Reader.ReadUnicode((Reader.Length - Reader.Position) / 2));
                        break;
                    case MessageRpc:
                        Reader.ReadAllHeaders();
                        Rpc(Reader);
                        break;
                    case MessageTransaction:
                        Reader.ReadAllHeaders();
                        TransactionRequest(Reader);
                        break;
                    case MessageBulkLoad:
                        BulkLoad(Reader);
                        break;
                    default:
                        throw new CLS_SqlError(8009, string.Format("The incoming tabular data stream (TDS) protocol stream is incorrect. Message type {0} is unknown.", Type));
                }
            }
            catch (CLS_SqlError error)
            {
                Error(error);
            }
            catch (Exception ex) when (!(ex is IOException))
            {
                Error(new CLS_SqlError(50000, ex.Message));
            }
            if (!m_Answered)
            {
                TransactionChanged();
                m_Writer.WriteDone(CLS_TdsWriter.TokenDone, m_Failed ? CLS_TdsWriter.DoneError : (ushort)0, 0, 0);
            }
            m_Writer.EndMessage();
        }

        /// <summary>
        /// ENVCHANGE for a transaction the request began or ended (BEGIN TRAN, COMMIT, ROLLBACK or an
        /// error inside a batch), so that SqlClient's transaction follows the session's.
        /// </summary>
        private void TransactionChanged()
        {
            long before = m_Transaction;
            long after = m_Transaction = m_Session.TransactionDescriptor;
            if (after == before)
            {
                return;
            }
            if (before != 0)
            {
                m_Writer.WriteEnvChange(m_Failed ? CLS_TdsWriter.EnvRollbackTransaction : CLS_TdsWriter.EnvCommitTransaction, new byte[0], BitConverter.GetBytes(before));
            }
            if (after != 0)
            {
                m_Writer.WriteEnvChange(CLS_TdsWriter.EnvBeginTransaction, BitConverter.GetBytes(after), new byte[0]);
            }
        }

        private void Batch(string Sql)
        {
            if (!BulkCopyBatch(Sql))
            {
                m_Session.ExecuteBatch(Sql, this);
            }
        }

        /// <summary>
        /// The transaction manager's request: begin, commit or rollback (SqlTransaction).
        /// </summary>
        private void TransactionRequest(CLS_TdsReader Reader)
        {
            ushort request = Reader.ReadUInt16();
            switch (request)
            {
                case 5:
                    // The isolation level and transaction name that follow this request are not
                    // read, unlike SQL Server, which applies them.
                    m_Session.BeginTransaction();
                    break;
                case 7:
                case 8:
                    Reader.ReadBVarChar();
                    bool beginAgain = !Reader.AtEnd && (Reader.ReadByte() & 0x01) != 0;
                    if (request == 7)
                    {
                        m_Session.CommitTransaction();
                    }
                    else
                    {
                        m_Session.RollbackTransaction();
                    }
                    if (m_Transaction != 0 && m_Session.TransactionDescriptor != m_Transaction)
                    {
                        m_Writer.WriteEnvChange(request == 7 ? CLS_TdsWriter.EnvCommitTransaction : CLS_TdsWriter.EnvRollbackTransaction, new byte[0], BitConverter.GetBytes(m_Transaction));
                        m_Transaction = 0;
                    }
                    if (beginAgain)
                    {
                        m_Session.BeginTransaction();
                    }
                    break;
                // Save points (request 9) and distributed transaction requests, which SQL Server
                // serves, fail here with 8009.
                default:
                    throw new CLS_SqlError(8009, string.Format("The transaction manager request {0} is not supported.", request));
            }
        }

        /// <summary>
        /// An RPC message: one or more calls (sp_executesql by ProcID or a procedure by name), each
        /// with its parameters, each answered with RETURNSTATUS, RETURNVALUE and DONEPROC.
        /// </summary>
        private void Rpc(CLS_TdsReader Reader)
        {
            while (!Reader.AtEnd)
            {
                ushort nameLength = Reader.ReadUInt16();
                string name = null;
                ushort procId = 0;
                if (nameLength == 0xFFFF)
                {
                    procId = Reader.ReadUInt16();
                }
                else
                {
                    name = Reader.ReadUnicode(nameLength);
                }
                Reader.ReadUInt16();
                List<CLS_Parameter> parameters = new List<CLS_Parameter>();
                while (!Reader.AtEnd && Reader.PeekByte() != 0x80 && Reader.PeekByte() != 0xFF)
                {
                    string parameterName = Reader.ReadBVarChar();
                    bool output = (Reader.ReadByte() & 0x01) != 0;
                    CLS_TdsType type = CLS_TdsType.Read(Reader, false);
                    object value = type.ReadValue(Reader, false);
                    parameters.Add(new CLS_Parameter { Name = parameterName, Type = type.ToSqlType(), Value = value, IsOutput = output });
                }
                bool more = !Reader.AtEnd;
                if (more)
                {
                    Reader.ReadByte();
                }
                Call(name, procId, parameters, more);
            }
        }

        private void Call(string Name, ushort ProcId, List<CLS_Parameter> Parameters, bool More)
        {
            m_InProcedure = true;
            m_Failed = false;
            m_Columns = null;
            List<CLS_Parameter> values = Parameters;
            int first = 0;
            int status = 0;
            bool done = false;
            try
            {
                // Only sp_executesql is known by ProcID. Other ProcIDs such as sp_prepexec, which
                // SQL Server runs, fail here with 2812.
                if (Name == null && ProcId != ProcExecuteSql)
                {
                    throw new CLS_SqlError(2812, string.Format("Could not find stored procedure 'ProcID {0}'.", ProcId));
                }
                if (Name == null || Regex.IsMatch(Name, @"^(\[?sys\]?\.)?\[?sp_executesql\]?$", RegexOptions.IgnoreCase))
                {
                    first = 2;
                    values = ExecuteSqlParameters(Parameters);
                    m_Session.ExecuteSql(Convert.ToString(Parameters[0].Value), values, this);
                }
                else
                {
                    status = m_Session.ExecuteProcedure(Name, values, this);
                }
                done = true;
            }
            catch (CLS_SqlError error)
            {
                Error(error);
            }
            catch (Exception ex) when (!(ex is IOException))
            {
                Error(new CLS_SqlError(50000, ex.Message));
            }
            if (done)
            {
                m_Writer.WriteReturnStatus(status);
                for (int i = 0; i < values.Count; i++)
                {
                    CLS_Parameter parameter = values[i];
                    if (parameter.IsOutput)
                    {
                        CLS_TdsType type = CLS_TdsType.Of(parameter.Type);
                        m_Writer.WriteReturnValue(first + i, parameter.Name, type, ToWire(parameter.Type, parameter.Value));
                    }
                }
            }
            if (!More)
            {
                TransactionChanged();
            }
            ushort flags = (ushort)((More ? CLS_TdsWriter.DoneMore : 0) | (m_Failed ? CLS_TdsWriter.DoneError : 0));
            m_Writer.WriteDone(CLS_TdsWriter.TokenDoneProc, flags, 0, 0);
            m_InProcedure = false;
            m_Answered = !More;
        }

        /// <summary>
        /// sp_executesql's values, typed as its second parameter declares them ("@a int, @b
        /// nvarchar(50) output").
        /// </summary>
        private static List<CLS_Parameter> ExecuteSqlParameters(List<CLS_Parameter> Parameters)
        {
            if (Parameters.Count == 0)
            {
                throw new CLS_SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            }
            Dictionary<string, CLS_SqlType> declared = new Dictionary<string, CLS_SqlType>(StringComparer.OrdinalIgnoreCase);
            string declarations = Parameters.Count > 1 ? Convert.ToString(Parameters[1].Value) : "";
            foreach (Match match in Regex.Matches(declarations, @"(@\w+)\s+((?:\[?\w+\]?\.)?\[?\w+\]?(?:\s*\(\s*(?:max|\d+)\s*(?:,\s*\d+\s*)?\))?)", RegexOptions.IgnoreCase))
            {
                declared[match.Groups[1].Value] = CLS_SqlType.Parse(match.Groups[2].Value);
            }
            List<CLS_Parameter> values = new List<CLS_Parameter>();
            for (int i = 2; i < Parameters.Count; i++)
            {
                CLS_Parameter parameter = Parameters[i];
                if (declared.TryGetValue(parameter.Name, out CLS_SqlType type))
                {
                    parameter.Type = type;
                    parameter.Value = type.FromStorage(parameter.Value);
                }
                values.Add(parameter);
            }
            return values;
        }

        /// <summary>
        /// A value as the CLR value its column's TDS type carries (sql_variant and xml go as text).
        /// </summary>
        private static object ToWire(CLS_SqlType Type, object Value)
        {
            if (Type.DbType == SqlDbType.Variant)
            {
                return CLS_SqlType.NVarCharMax.FromStorage(Value);
            }
            return Type.FromStorage(Value);
        }

        public void BeginResult(IList<CLS_Column> Columns)
        {
            m_Columns = Columns;
            m_Types = new List<CLS_TdsType>();
            foreach (CLS_Column column in Columns)
            {
                m_Types.Add(CLS_TdsType.Of(column.Type, column.Nullable));
            }
            m_Writer.WriteColMetadata(Columns, m_Types);
            if (m_Session.NoBrowseTable)
            {
                m_Writer.WriteBrowseInfo(Columns);
            }
        }

        public void Row(object[] Values)
        {
            object[] values = new object[m_Columns.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ToWire(m_Columns[i].Type, i < Values.Length ? Values[i] : DBNull.Value);
                if (values[i] is DBNull && m_Types[i].Fixed)
                {
                    throw new CLS_SqlError(50000, string.Format("The column '{0}' is NOT NULL and its value is NULL.", m_Columns[i].Name));
                }
            }
            m_Writer.WriteRow(m_Types, values);
        }

        public void StatementDone(long? RowCount)
        {
            ushort status = (ushort)(CLS_TdsWriter.DoneMore | (RowCount.HasValue ? CLS_TdsWriter.DoneCount : 0));
            m_Writer.WriteDone(m_InProcedure ? CLS_TdsWriter.TokenDoneInProc : CLS_TdsWriter.TokenDone, status,
                m_Columns != null ? CLS_TdsWriter.CommandSelect : CLS_TdsWriter.CommandInsert, RowCount ?? 0);
            m_Columns = null;
        }

        public void Message(string Text)
        {
            m_Writer.WriteMessage(0xAB, 0, 1, 0, Text, ServerName, "", 1);
        }

        public void Error(CLS_SqlError Error)
        {
            m_Failed = true;
            m_Writer.WriteError(Error, ServerName);
        }

        public void DatabaseChanged(string OldDatabase, string NewDatabase)
        {
            m_Writer.WriteEnvChange(CLS_TdsWriter.EnvDatabase, NewDatabase, OldDatabase);
        }
    }
}
