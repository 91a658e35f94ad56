using System.Collections.Generic;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The payroll receipts (book gRecibos): one document per receipt, under its payroll key.
    /// </summary>
    public class CLS_ReciboDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gRecibos";

        public override string BookName
        {
            get { return m_BookName; }
        }

        public int Insert(Dictionary<string, object> Values)
        {
            List<CLS_FieldValues> fields = new List<CLS_FieldValues>();
            foreach (KeyValuePair<string, object> value in Values)
            {
                // Each value's runtime type picks the field type: DateTime as date, decimal as
                // number, and anything else (int and double included) as text. Convert.ToString
                // turns a null value into an empty string.
                fields.Add(value.Value is System.DateTime ? Date(value.Key, (System.DateTime)value.Value)
                    : value.Value is decimal ? Number(value.Key, value.Value)
                    : Text(value.Key, System.Convert.ToString(value.Value)));
            }
            return Insert(fields);
        }

        /// <summary>
        /// Ties the receipts of the payroll key to the invoice (gComprobanteENC) of that UUID.
        /// </summary>
        public void ActualizarComprobanteIdXUUID(string ClaveNomina, string UUID)
        {
            string comprobantes = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(CLS_gComprobanteDAL.m_BookName);
            // Without a matching UUID, IdComprobante is set to NULL. TOP 1 has no ORDER BY, so
            // when one UUID has several invoices, any one of them may be taken. Null arguments go
            // as empty strings.
            ExecuteDatatable(string.Format("UPDATE [{0}] SET IdComprobante = (SELECT TOP 1 NUM_DOC FROM [{1}] WHERE NUM_DOC > 0 AND UUID = @UUID) WHERE NUM_DOC > 0 AND ClaveNomina = @ClaveNomina; SELECT @@ROWCOUNT AS Filas;", GetHeaderTable(), comprobantes),
                new[] { new SqlParameter("@UUID", UUID ?? ""), new SqlParameter("@ClaveNomina", ClaveNomina ?? "") }, null);
        }
    }
}
