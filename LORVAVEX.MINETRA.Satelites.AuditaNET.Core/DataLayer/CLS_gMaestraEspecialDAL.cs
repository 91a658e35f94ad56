using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The master book of the SAT CFDI (gMaestraSAT) read as whole rows, for the payroll lists.
    /// </summary>
    public class CLS_gMaestraEspecialDAL : CLS_gMaestraDAL
    {
        public override string BookName
        {
            get
            {
                return CLS_Nominas_DAL.BookName;
            }
        }

        /// <summary>
        /// Every column of the CFDI with that id; an empty table when the book or the row is missing.
        /// </summary>
        public DataTable GetDtMaestraById(int Id)
        {
            HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrEmpty(HeaderTableName))
            {
                return new DataTable();
            }
            return ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE {1} = @Id", HeaderTableName, FieldName.ID), new SqlParameter[] { new SqlParameter("@Id", Id) }, null);
        }
    }
}
