// Part of SQL Server's replacement (stubs/SqlServer): writes the server's TDS answer (a tabular result
// message) in packets of the negotiated size, and the tokens it is made of: LOGINACK, ENVCHANGE,
// INFO, ERROR, COLMETADATA, TABNAME, COLINFO, ROW, RETURNSTATUS, RETURNVALUE, DONE, DONEPROC and DONEINPROC.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServer
{
    internal sealed class CLS_TdsWriter
    {
        public const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        public const ushort CommandSelect = 0xC1, CommandInsert = 0xC3;
        public const byte EnvDatabase = 1, EnvPacketSize = 4, EnvCollation = 7, EnvBeginTransaction = 8, EnvCommitTransaction = 9,
            EnvRollbackTransaction = 10, EnvResetConnection = 18;

        private const int HeaderLength = 8;
        private readonly Stream m_Stream;
        private readonly MemoryStream m_Buffer = new MemoryStream();
        private byte m_PacketId = 1;

        public int PacketSize { get; set; } = 4096;
        public ushort Spid { get; set; }

        public CLS_TdsWriter(Stream Stream)
        {
            m_Stream = Stream;
        }

        public void WriteByte(byte Value)
        {
            m_Buffer.WriteByte(Value);
            SendFullPackets();
        }

        public void WriteBytes(byte[] Value)
        {
            m_Buffer.Write(Value, 0, Value.Length);
            SendFullPackets();
        }

        public void WriteUInt16(ushort Value) => WriteBytes(BitConverter.GetBytes(Value));
        public void WriteInt32(int Value) => WriteBytes(BitConverter.GetBytes(Value));
        public void WriteInt64(long Value) => WriteBytes(BitConverter.GetBytes(Value));

        public void WriteBVarChar(string Value)
        {
            Value = Value ?? "";
            if (Value.Length > 255)
            {
                Value = Value.Substring(0, 255);
            }
            WriteByte((byte)Value.Length);
            WriteBytes(Encoding.Unicode.GetBytes(Value));
        }

        public void WriteUsVarChar(string Value)
        {
            Value = Value ?? "";
            WriteUInt16((ushort)Math.Min(Value.Length, 0xFFFF));
            WriteBytes(Encoding.Unicode.GetBytes(Value.Length > 0xFFFF ? Value.Substring(0, 0xFFFF) : Value));
        }

        /// <summary>
        /// A MAX value as PLP: its total length, one chunk and the terminator; null for NULL.
        /// </summary>
        public void WritePlp(byte[] Data)
        {
            if (Data == null)
            {
                WriteInt64(-1);
                return;
            }
            WriteInt64(Data.Length);
            if (Data.Length > 0)
            {
                WriteInt32(Data.Length);
                WriteBytes(Data);
            }
            WriteInt32(0);
        }

        /// <summary>
        /// A token with a 2-byte length before its body.
        /// </summary>
        private void WriteLengthToken(byte Token, Action<CLS_TdsWriter> Body)
        {
            CLS_TdsWriter body = new CLS_TdsWriter(null) { PacketSize = int.MaxValue };
            Body(body);
            WriteByte(Token);
            WriteUInt16((ushort)body.m_Buffer.Length);
            WriteBytes(body.m_Buffer.ToArray());
        }

        public void WriteEnvChange(byte Type, string NewValue, string OldValue)
        {
            WriteLengthToken(0xE3, body =>
            {
                body.WriteByte(Type);
                body.WriteBVarChar(NewValue);
                body.WriteBVarChar(OldValue);
            });
        }

        public void WriteEnvChange(byte Type, byte[] NewValue, byte[] OldValue)
        {
            WriteLengthToken(0xE3, body =>
            {
                body.WriteByte(Type);
                body.WriteByte((byte)NewValue.Length);
                body.WriteBytes(NewValue);
                body.WriteByte((byte)OldValue.Length);
                body.WriteBytes(OldValue);
            });
        }

        public void WriteLoginAck(string ProgramName, byte[] Version)
        {
            WriteLengthToken(0xAD, body =>
            {
                body.WriteByte(1);
                // The TDS version is always 7.4, whatever version the client's login asked for.
                // SQL Server instead answers with the version it agrees to use with that client.
                body.WriteBytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                body.WriteBVarChar(ProgramName);
                body.WriteBytes(Version);
            });
        }

        /// <summary>
        /// ERROR (0xAA) or INFO (0xAB).
        /// </summary>
        public void WriteMessage(byte Token, int Number, byte State, byte Class, string Text, string Server, string Procedure, int Line)
        {
            WriteLengthToken(Token, body =>
            {
                body.WriteInt32(Number);
                body.WriteByte(State);
                body.WriteByte(Class);
                body.WriteUsVarChar(Text);
                body.WriteBVarChar(Server);
                body.WriteBVarChar(Procedure);
                body.WriteInt32(Line);
            });
        }

        public void WriteError(CLS_SqlError Error, string Server)
        {
            WriteMessage(0xAA, Error.Number, Error.State, Error.Class, Error.Message, Server, Error.Procedure, Error.LineNumber);
        }

        public void WriteColMetadata(IList<CLS_Column> Columns, IList<CLS_TdsType> Types)
        {
            WriteByte(0x81);
            WriteUInt16((ushort)Columns.Count);
            for (int i = 0; i < Columns.Count; i++)
            {
                CLS_Column column = Columns[i];
                WriteInt32(column.Type.DbType == System.Data.SqlDbType.Timestamp ? 80 : 0);
                ushort flags = (ushort)((column.Nullable ? 0x01 : 0) | (column.Identity ? 0x10 : 0x08));
                WriteUInt16(flags);
                Types[i].Write(this);
                WriteBVarChar(column.Name ?? "");
            }
        }

        /// <summary>
        /// Browse mode, after COLMETADATA: TABNAME (the tables the columns read, each as database,
        /// schema and name) and COLINFO (each column's table, whether it is an expression, a key or
        /// hidden, and its name in the table where the result names it otherwise).
        /// </summary>
        public void WriteBrowseInfo(IList<CLS_Column> Columns)
        {
            List<CLS_Column> tables = new List<CLS_Column>();
            byte[] numbers = new byte[Columns.Count];
            for (int i = 0; i < Columns.Count; i++)
            {
                CLS_Column column = Columns[i];
                if (column.BaseTable == null)
                {
                    continue;
                }
                int index = tables.FindIndex(x => string.Equals(x.BaseDatabase, column.BaseDatabase, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(x.BaseTable, column.BaseTable, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    tables.Add(column);
                    index = tables.Count - 1;
                }
                numbers[i] = (byte)(index + 1);
            }
            if (tables.Count > 0)
            {
                WriteLengthToken(0xA4, body =>
                {
                    foreach (CLS_Column table in tables)
                    {
                        body.WriteByte(table.BaseDatabase == null ? (byte)2 : (byte)3);
                        if (table.BaseDatabase != null)
                        {
                            body.WriteUsVarChar(table.BaseDatabase);
                        }
                        // The schema is always dbo. SQL Server names each table's real schema
                        // here.
                        body.WriteUsVarChar("dbo");
                        body.WriteUsVarChar(table.BaseTable);
                    }
                });
            }
            WriteLengthToken(0xA5, body =>
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    CLS_Column column = Columns[i];
                    bool renamed = column.BaseTable != null && !string.Equals(column.Name, column.BaseColumn, StringComparison.Ordinal);
                    body.WriteByte((byte)(i + 1));
                    body.WriteByte(numbers[i]);
                    body.WriteByte((byte)((column.BaseTable == null ? 0x04 : 0) | (column.IsKey ? 0x08 : 0) | (column.Hidden ? 0x10 : 0) | (renamed ? 0x20 : 0)));
                    if (renamed)
                    {
                        body.WriteBVarChar(column.BaseColumn);
                    }
                }
            });
        }

        public void WriteRow(IList<CLS_TdsType> Types, object[] Values)
        {
            WriteByte(0xD1);
            for (int i = 0; i < Types.Count; i++)
            {
                Types[i].WriteValue(this, Values[i]);
            }
        }

        public void WriteReturnStatus(int Value)
        {
            WriteByte(0x79);
            WriteInt32(Value);
        }

        public void WriteReturnValue(int Ordinal, string Name, CLS_TdsType Type, object Value)
        {
            WriteByte(0xAC);
            WriteUInt16((ushort)Ordinal);
            WriteBVarChar(Name);
            WriteByte(0x01);
            WriteInt32(0);
            WriteUInt16(0x01);
            Type.Write(this);
            Type.WriteValue(this, Value);
        }

        public void WriteDone(byte Token, ushort Status, ushort Command, long RowCount)
        {
            WriteByte(Token);
            WriteUInt16(Status);
            WriteUInt16(Command);
            WriteInt64(RowCount);
        }

        /// <summary>
        /// Sends what is buffered as the last packet of the message.
        /// </summary>
        public void EndMessage()
        {
            SendPacket(0, (int)m_Buffer.Length, true);
            Keep((int)m_Buffer.Length);
            m_Stream.Flush();
        }

        private void SendFullPackets()
        {
            if (m_Stream == null || m_Buffer.Length <= PacketSize - HeaderLength)
            {
                return;
            }
            int sent = 0;
            while (m_Buffer.Length - sent > PacketSize - HeaderLength)
            {
                SendPacket(sent, PacketSize - HeaderLength, false);
                sent += PacketSize - HeaderLength;
            }
            Keep(sent);
        }

        private void SendPacket(int Offset, int Count, bool Last)
        {
            byte[] packet = new byte[Count + HeaderLength];
            packet[0] = 0x04;
            packet[1] = Last ? CLS_TdsReader.StatusEndOfMessage : (byte)0;
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            packet[4] = (byte)(Spid >> 8);
            packet[5] = (byte)Spid;
            packet[6] = m_PacketId++;
            Buffer.BlockCopy(m_Buffer.GetBuffer(), Offset, packet, HeaderLength, Count);
            m_Stream.Write(packet, 0, packet.Length);
            if (Last)
            {
                m_PacketId = 1;
            }
        }

        /// <summary>
        /// Drops the first Count bytes of the buffer, which went out.
        /// </summary>
        private void Keep(int Count)
        {
            byte[] buffered = m_Buffer.GetBuffer();
            int rest = (int)m_Buffer.Length - Count;
            Buffer.BlockCopy(buffered, Count, buffered, 0, rest);
            m_Buffer.SetLength(rest);
            m_Buffer.Position = rest;
        }
    }
}
