/*
 * Builds and runs a payments report query read from resource text, choosing between two queries by
 * the length of rfcemisor and filling in placeholders by plain string replacement. The connection
 * string comes from the global configuration when one is set and can be overwritten through the
 * property.
 */
using System;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Pagos
{
    class CLS_RecepcionPagosDAO
    {
        private string m_ConnectionString;

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }
        public CLS_RecepcionPagosDAO()
        {
            // With no configuration or an empty connection string, the field stays null until it
            // is assigned.
            if ((PROCNASA.GLOBAL.CONFIG != null) && (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)))
            {
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        public System.Data.DataTable GetStoredProcedurePagAnt(string Anio, string Mes, string rfcemisor, string porfechapago, string vercancelados)
        {
            try
            {
                // Count() counts characters: more than 10 selects
                // SP_RPT_PAGOSRECIBIDOSEXCEL_AUDITANET and 10 or fewer selects
                // SP_RPT_PAGOSAUDITANET; a null rfcemisor throws.
                if (rfcemisor.Count() > 10)
                {
                    string query = Resources.SP_RPT_PAGOSRECIBIDOSEXCEL_AUDITANET.ToString();
                    var dalmaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    dalmaestra.ConnectionString = ConnectionString;
                    // Each replacement runs over the whole text in turn, so every occurrence of a
                    // placeholder is filled. Text values are upper-cased, their quotes doubled and
                    // the result wrapped in quotes, so o'x becomes 'O''X'.
                    return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(query.Replace("@AN_ACT", ValorNumerico(Anio)).Replace("@MES", ValorNumerico(Mes)).Replace("@PORFECHAPAGO", "'" + porfechapago.ToUpper().Replace("'", "''") + "'").Replace("@VERCANCELADOS", "'" + vercancelados.ToUpper().Replace("'", "''") + "'"), ConnectionString);


                }
                else
                {
                    string query = Resources.SP_RPT_PAGOSAUDITANET.ToString();
                    var dalmaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                    dalmaestra.ConnectionString = ConnectionString;
                    return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(query.Replace("@AN_ACT", ValorNumerico(Anio)).Replace("@MES", ValorNumerico(Mes)).Replace("@PORFECHAPAGO", "'" + porfechapago.ToUpper().Replace("'", "''") + "'").Replace("@VERCANCELADOS", "'" + vercancelados.ToUpper().Replace("'", "''") + "'"), ConnectionString);

                }
              

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static string ValorNumerico(string valor)
        {
            // Accepts only ASCII digits, so 07 passes, while an empty string, -1 or 7a throws
            // FormatException before any SQL is built.
            if (string.IsNullOrEmpty(valor) || !valor.All(c => c >= '0' && c <= '9'))
                throw new FormatException("El valor numérico no es válido.");
            return valor;
        }
    }
}
