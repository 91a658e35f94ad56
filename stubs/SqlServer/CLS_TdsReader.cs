// Part of SQL Server's replacement (stubs/SqlServer): reads a client's TDS message (the packets of one
// request joined) and the little-endian values, strings and PLP data inside it.
using System;
using System.IO;
using System.Text;

namespace SqlServer
{
    internal sealed class CLS_TdsReader
    {
        public const byte StatusEndOfMessage = 0x01, StatusResetConnection = 0x08, StatusResetConnectionSkipTran = 0x10;

        private readonly byte[] m_Data;

        public int Position { get; set; }
        public bool AtEnd => Position >= m_Data.Length;
        public int Length => m_Data.Length;

        public CLS_TdsReader(byte[] Data)
        {
            m_Data = Data;
        }

        /// <summary>
        /// The next message from the client: its type, the status of its first packet (where the
        /// reset bits stand) and its data; null when the client closed the connection.
        /// </summary>
        public static byte[] ReadMessage(Stream Stream, out byte Type, out byte Status)
        {
            Type = 0;
            Status = 0;
            MemoryStream data = new MemoryStream();
            byte[] header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!Fill(Stream, header, 8))
                {
                    return null;
                }
                int length = (header[2] << 8) | header[3];
                if (length < 8)
                {
                    throw new IOException("TDS packet shorter than its header.");
                }
                byte[] body = new byte[length - 8];
                if (!Fill(Stream, body, body.Length))
                {
                    return null;
                }
                if (first)
                {
                    Type = header[0];
                    Status = header[1];
                    first = false;
                }
                data.Write(body, 0, body.Length);
                if ((header[1] & StatusEndOfMessage) != 0)
                {
                    return data.ToArray();
                }
            }
        }

        private static bool Fill(Stream Stream, byte[] Buffer, int Count)
        {
            int read = 0;
            while (read < Count)
            {
                int n = Stream.Read(Buffer, read, Count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private void Need(int Count)
        {
            if (Count < 0 || Position + Count > m_Data.Length)
            {
                throw new CLS_SqlError(8009, "The incoming tabular data stream (TDS) protocol stream is incorrect. The stream ended unexpectedly.");
            }
        }

        public byte PeekByte()
        {
            Need(1);
            return m_Data[Position];
        }

        public byte ReadByte()
        {
            Need(1);
            return m_Data[Position++];
        }

        public ushort ReadUInt16()
        {
            Need(2);
            ushort value = BitConverter.ToUInt16(m_Data, Position);
            Position += 2;
            return value;
        }

        public int ReadInt32()
        {
            Need(4);
            int value = BitConverter.ToInt32(m_Data, Position);
            Position += 4;
            return value;
        }

        public long ReadInt64()
        {
            Need(8);
            long value = BitConverter.ToInt64(m_Data, Position);
            Position += 8;
            return value;
        }

        public byte[] ReadBytes(int Count)
        {
            Need(Count);
            byte[] value = new byte[Count];
            Buffer.BlockCopy(m_Data, Position, value, 0, Count);
            Position += Count;
            return value;
        }

        /// <summary>
        /// Characters of UTF-16 text.
        /// </summary>
        public string ReadUnicode(int Characters)
        {
            Need(Characters * 2);
            string value = Encoding.Unicode.GetString(m_Data, Position, Characters * 2);
            Position += Characters * 2;
            return value;
        }

        public string ReadBVarChar() => ReadUnicode(ReadByte());

        /// <summary>
        /// PLP data (a MAX type's value): its chunks joined; null for NULL.
        /// </summary>
        public byte[] ReadPlp()
        {
            ulong total = (ulong)ReadInt64();
            if (total == ulong.MaxValue)
            {
                return null;
            }
            MemoryStream data = new MemoryStream();
            for (int chunk = ReadInt32(); chunk != 0; chunk = ReadInt32())
            {
                Need(chunk);
                data.Write(m_Data, Position, chunk);
                Position += chunk;
            }
            return data.ToArray();
        }

        /// <summary>
        /// ALL_HEADERS before a batch, an RPC or a transaction request: the transaction descriptor
        /// it carries (0 when none).
        /// </summary>
        public long ReadAllHeaders()
        {
            int start = Position;
            int total = ReadInt32();
            long descriptor = 0;
            while (Position < start + total)
            {
                int headerStart = Position;
                int length = ReadInt32();
                ushort type = ReadUInt16();
                // Headers of other types, such as query notifications, are passed over, where SQL
                // Server acts on them.
                if (type == 2)
                {
                    descriptor = ReadInt64();
                }
                Position = headerStart + length;
            }
            Position = start + total;
            return descriptor;
        }
    }
}
