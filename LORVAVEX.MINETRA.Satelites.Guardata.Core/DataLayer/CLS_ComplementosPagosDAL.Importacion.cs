using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// Adds the documents of the payments complement's books: each payment under its CFDI, the
    /// documents it pays and its taxes under it, and each withheld or transferred tax under its
    /// taxes (OperacionId the NUM_DOC of the record it belongs to).
    /// </summary>
    public partial class CLS_ComplementosPagosDAL
    {
        public const string m_BookNameImpuestos = "ComplementosPagosImpuestos";
        public const string m_BookNameRetencion = "ComplementosPagosRetencion";
        public const string m_BookNameTraslado = "ComplementosPagosTraslado";

        /// <summary>
        /// Adds a document with the fields given (name, value) to the book; returns its NUM_DOC. A
        /// value the CFDI lacks (null) is stored as NULL.
        /// </summary>
        public int Insert(string BookName, string ConnectionString, params string[] Fields)
        {
            List<CLS_FieldValues> values = new List<CLS_FieldValues>();
            for (int i = 0; i + 1 < Fields.Length; i += 2)
            {
                values.Add(new CLS_FieldValues(Fields[i], Fields[i + 1], ModEnums.FieldType.String));
            }
            return Functions.InsertinBook(BookName, values, null, string.IsNullOrEmpty(ConnectionString) ? this.ConnectionString : ConnectionString);
        }
    }
}
