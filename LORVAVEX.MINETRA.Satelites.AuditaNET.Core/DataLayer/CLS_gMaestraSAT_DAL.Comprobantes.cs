using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The summaries and lists of the CFDI of AuditaNET's screens that the reports of the project
    /// (stored procedures usp_RPT_AuditaNet_*) give, the groupings by name, and the status of a
    /// CFDI against SAT.
    /// </summary>
    public partial class CLS_gMaestraSAT_DAL
    {
        /// <summary>
        /// The monthly summary of the BCI screen (procedure usp_RPT_AuditaNet_ResumenMensual_BCI),
        /// of all origins when none is given.
        /// </summary>
        public DataTable GetResumenMensual_BCI(int Anio, int Mes, string Origen)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@Anio", Anio);
            ht.Add("@Mes", Mes);
            ht.Add("@Origen", string.IsNullOrEmpty(Origen) ? "'Clientes','Proveedores','Recibos de Nómina'" : Origen);
            ht.Add("@Iniciales", gUsuario.Iniciales);
            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenMensual_BCI", ht, CONFIG.SystemConnectionString, 999);
        }

        /// <summary>
        /// The document of the grouping (gAgrupacionesSAT) with that name, origin and type of CFDI;
        /// 0 when there is none.
        /// </summary>
        public int GetAgrupacionId(string Nombre, string Origen, string TipoComprobante)
        {
            string Agrupaciones = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(CLS_AgrupacionesSAT_DAL.m_BookName);
            if (string.IsNullOrWhiteSpace(Agrupaciones))
                return 0;
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 NUM_DOC FROM [{0}] WHERE NUM_DOC > 0 AND DESCRIPCION = @Nombre " +
                "AND (ISNULL(Origen, '') = '' OR Origen = @Origen) AND (ISNULL(TipoComprobante, '') = '' OR TipoComprobante = @TipoComprobante) ORDER BY NUM_DOC", Agrupaciones),
                ConnectionString, new SqlParameter("@Nombre", Nombre ?? ""), new SqlParameter("@Origen", Origen ?? ""), new SqlParameter("@TipoComprobante", TipoComprobante ?? ""));
            return dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0]["NUM_DOC"]);
        }

        /// <summary>
        /// The CFDI of the month of the grouping and type given with their amounts in pesos and
        /// their taxes by rate (procedure usp_RPT_AuditaNet_ComprobantesImportados); Estatus 0 the
        /// current ones, 1 the cancelled, 2 both.
        /// </summary>
        public DataTable GetComprobantesImportados(int Anio, string Mes, string IdGrupo, string TipoComprobante, int Estatus)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@Anio", Anio);
            ht.Add("@Mes", Mes);
            ht.Add("@IdGrupo", IdGrupo);
            ht.Add("@TipoComprobante", TipoComprobante);
            ht.Add("@Estatus", Estatus);
            ht.Add("@Iniciales", gUsuario.Iniciales);
            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ComprobantesImportados", ht, CONFIG.SystemConnectionString, 999);
        }

        /// <summary>
        /// Writes the CFDI's status at SAT and the date it was checked; returns the rows changed.
        /// </summary>
        public int UpdateStatus(CLS_gMaestraInfo gMaestraInfo)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            DataTable result = SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET [{1}] = @EstatusSAT, [{2}] = @FechaUltSAT, FHA_CAMBIO = GETDATE() WHERE NUM_DOC = @Id; SELECT @@ROWCOUNT AS Filas;",
                GetHeaderTable(), F.EstatusSAT, F.FechaUltSAT), ConnectionString,
                new SqlParameter("@EstatusSAT", (object)gMaestraInfo.EstatusSAT ?? DBNull.Value), new SqlParameter("@FechaUltSAT", (object)gMaestraInfo.FechaUltSAT ?? DBNull.Value), new SqlParameter("@Id", gMaestraInfo.ID));
            return Convert.ToInt32(result.Rows[0]["Filas"]);
        }
    }
}
