using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The catalogs the CFDI fill (clients, suppliers, employees and their products and concepts):
    /// a document per distinct set of values.
    /// </summary>
    public class CLS_AdditionalComponentsDAL : CLS_BaseDataObject
    {
        /// <summary>
        /// Adds the document to the book unless a live one has those values; true when added.
        /// </summary>
        public bool AddIfMissing(string BookName, Dictionary<string, string> Values)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new System.Exception(string.Format("No existe el libro {0}.", BookName));
            List<KeyValuePair<string, string>> values = Values.ToList();
            string where = string.Join(" AND ", values.Select((x, i) => string.Format("[{0}] = @V{1}", x.Key, i)));
            SqlParameter[] parameters = values.Select((x, i) => new SqlParameter("@V" + i, x.Value ?? "")).ToArray();
            if (ExecuteDatatable(string.Format("SELECT TOP 1 NUM_DOC FROM [{0}] WHERE NUM_DOC > 0 AND {1}", table, where), parameters, null).Rows.Count > 0)
                return false;
            Functions.InsertinBook(BookName, values.Select(x => new CLS_FieldValues(x.Key, x.Value ?? "", ModEnums.FieldType.String)).ToList(), null, ConnectionString);
            return true;
        }

        /// <summary>
        /// True when a live document of the header table has those values.
        /// </summary>
        public bool ExistsInTable(string TableName, Dictionary<string, string> Values, string ConnectionString)
        {
            List<KeyValuePair<string, string>> values = Values.ToList();
            string where = string.Join(" AND ", values.Select((x, i) => string.Format("[{0}] = @V{1}", x.Key, i)));
            SqlParameter[] parameters = values.Select((x, i) => new SqlParameter("@V" + i, x.Value ?? "")).ToArray();
            return ExecuteDatatable(string.Format("SELECT TOP 1 NUM_DOC FROM [{0}] WHERE NUM_DOC > 0 AND {1}", TableName, where), parameters, ConnectionString).Rows.Count > 0;
        }

        /// <summary>
        /// The query of the book's live documents.
        /// </summary>
        public string GetSelectStatement(string BookName)
        {
            return string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName));
        }
    }
}
