// Stands for Oracle.ManagedDataAccess.Client.OracleParameterCollection of the Oracle managed
// client: the parameters of a command, in the order they were added.
using System.Collections.Generic;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleParameterCollection : List<OracleParameter>
    {
        public new OracleParameter Add(OracleParameter Parameter)
        {
            base.Add(Parameter);
            return Parameter;
        }

        public OracleParameter Add(string Name, OracleDbType Type)
        {
            return Add(new OracleParameter(Name, Type));
        }
    }
}
