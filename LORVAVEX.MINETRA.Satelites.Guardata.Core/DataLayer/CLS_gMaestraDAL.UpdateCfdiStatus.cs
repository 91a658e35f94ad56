using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.ServiceModel;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.ConsultaCFDI;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_gMaestraDAL
    {
        /// <summary>
        /// Asks SAT's status service (address: setting ConsultaCFDIService) for every invoice of
        /// gMaestra billed between the two dates (whole days), stores the answer in EstatusSAT and
        /// Cancelado, and returns one row per invoice: UUID, FechaFacturacion, Estatus (SAT's
        /// Estado) and Mensaje ("Estatus actualizado", or "No encontrado" when SAT does not know
        /// the invoice, which is left as it was). Without the gMaestra book the table comes back
        /// empty.
        /// </summary>
        public object UpdateCfdiStatus(string StartDate, string EndDate)
        {
            var tbResult = new DataTable();
            tbResult.Columns.Add("UUID", typeof(string));
            tbResult.Columns.Add("FechaFacturacion", typeof(string));
            tbResult.Columns.Add("Estatus", typeof(string));
            tbResult.Columns.Add("Mensaje", typeof(string));

            HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrEmpty(HeaderTableName))
            {
                return tbResult;
            }
            DataTable docs = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT NUM_DOC, UUID, RFCEmisor, RFCReceptor, Total, FechaFacturacion FROM {0} WHERE NUM_DOC > 0 AND CAST(FechaFacturacion AS DATE) BETWEEN CAST(@StartDate AS DATE) AND CAST(@EndDate AS DATE)", HeaderTableName),
                ConnectionString, new SqlParameter("@StartDate", StartDate), new SqlParameter("@EndDate", EndDate));

            string address = My.MySettings.Default.ConsultaCFDIService;
            var binding = new BasicHttpBinding(address.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            var client = new ConsultaCFDIServiceClient(binding, new EndpointAddress(address));
            try
            {
                foreach (DataRow row in docs.Rows)
                {
                    string expresionImpresa = string.Format(CultureInfo.InvariantCulture, "?re={0}&rr={1}&tt={2:0.000000}&id={3}",
                        row["RFCEmisor"], row["RFCReceptor"], Convert.ToDecimal(row["Total"] == DBNull.Value ? 0 : row["Total"]), row["UUID"]);
                    Acuse acuse = client.Consulta(expresionImpresa);
                    string mensaje = "No encontrado";
                    if (!string.Equals(acuse.Estado, "No Encontrado", StringComparison.OrdinalIgnoreCase))
                    {
                        SqlHelper.ExecuteDatatableWithParameters(
                            string.Format("UPDATE {0} SET EstatusSAT = @Estado, Cancelado = CASE WHEN @Estado = 'Cancelado' THEN 1 ELSE 0 END WHERE NUM_DOC = @Id", HeaderTableName),
                            ConnectionString, new SqlParameter("@Estado", acuse.Estado ?? string.Empty), new SqlParameter("@Id", row["NUM_DOC"]));
                        mensaje = "Estatus actualizado";
                    }
                    tbResult.Rows.Add(row["UUID"].ToString(), row["FechaFacturacion"].ToString(), acuse.Estado, mensaje);
                }
                client.Close();
            }
            catch (Exception)
            {
                client.Abort();
                throw;
            }
            return tbResult;
        }
    }
}
