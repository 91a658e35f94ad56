using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The classifications of the CFDI (book gAgrupaciones, name in DESCRIPCION, and the origin
    /// and type of CFDI they group).
    /// </summary>
    public class CLS_AgrupacionesDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gAgrupaciones";

        public override string BookName
        {
            get { return m_BookName; }
        }

        public List<CLS_AgrupacionesInfo> GetEntityObjects()
        {
            return Select("1 = 1").Rows.Cast<DataRow>().Select(GetEntityObject).ToList();
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CLS_AgrupacionesInfo GetEntityObject(int Id)
        {
            return Select("NUM_DOC = @Id", new SqlParameter("@Id", Id)).Rows.Cast<DataRow>().Select(GetEntityObject).FirstOrDefault();
        }

        private static CLS_AgrupacionesInfo GetEntityObject(DataRow Row)
        {
            return new CLS_AgrupacionesInfo { Id = GetInt(Row, "NUM_DOC"), Nombre = GetText(Row, "DESCRIPCION"), Origen = GetText(Row, "Origen"), TipoComprobante = GetText(Row, "TipoComprobante") };
        }
    }
}
