// Part of SQL Server's replacement (stubs/SqlServer): an error as SQL Server reports it (number,
// severity, state, message), which reaches the client as an ERROR token and there as SqlException.
using System;

namespace SqlServer
{
    public sealed class CLS_SqlError : Exception
    {
        public int Number { get; }
        public byte Class { get; }
        public byte State { get; }
        /// <summary>
        /// The procedure the error was raised in; empty outside one.
        /// </summary>
        public string Procedure { get; set; } = "";
        public int LineNumber { get; set; } = 1;

        public CLS_SqlError(int Number, string Message, byte Class = 16, byte State = 1) : base(Message)
        {
            this.Number = Number;
            this.Class = Class;
            this.State = State;
        }
    }
}
