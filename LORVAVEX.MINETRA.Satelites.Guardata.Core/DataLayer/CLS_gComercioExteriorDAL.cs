using System.Collections.Generic;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The books of the foreign trade complement: gComercioExterior (under its CFDI), gMercancia
    /// (under its complement) and gDescripcionEspecifica (under its good); OperacionId is the
    /// NUM_DOC of the record each belongs to.
    /// </summary>
    public class CLS_gComercioExteriorDAL : CLS_BaseDataObject
    {
        /// <summary>
        /// The book of each kind of record: ComercioExterior, Mercancia, DescripcionEspecifica.
        /// </summary>
        public static string GetBookName(string Kind)
        {
            return "g" + Kind;
        }

        public int Insert(string Kind, List<CLS_FieldValues> Fields)
        {
            return Functions.InsertinBook(GetBookName(Kind), Fields, null, ConnectionString);
        }

        /// <summary>
        /// Deletes the records of that kind under OperacionId (their NUM_DOC negated).
        /// </summary>
        public int Delete(string Kind, int OperacionId)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(GetBookName(Kind));
            if (string.IsNullOrWhiteSpace(table))
                throw new System.Exception(string.Format("No existe el libro {0}.", GetBookName(Kind)));
            return ExecuteDatatable(string.Format("UPDATE [{0}] SET NUM_DOC = -NUM_DOC, FHA_CAMBIO = GETDATE() WHERE NUM_DOC > 0 AND OperacionId = @OperacionId; SELECT @@ROWCOUNT AS Filas;", table),
                new[] { new SqlParameter("@OperacionId", OperacionId) }, null).Rows[0]["Filas"] is object filas ? System.Convert.ToInt32(filas) : 0;
        }
    }
}
