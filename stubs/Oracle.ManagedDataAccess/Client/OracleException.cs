// Stands for Oracle.ManagedDataAccess.Client.OracleException of the Oracle managed client: an
// error with its ORA- number.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleException : DbException
    {
        public int Number { get; }

        public OracleException(int Number, string Message) : base(string.Format("ORA-{0:00000}: {1}", Number, Message))
        {
            this.Number = Number;
        }
    }
}
