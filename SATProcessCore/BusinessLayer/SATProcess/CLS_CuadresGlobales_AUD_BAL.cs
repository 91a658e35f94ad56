using System;
using System.Data;
using System.Text;
using System.Threading;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.SATProcess;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// The global monthly reconciliation of metadata against invoices (book CuadresGlobales_AUD):
    /// runs it for a project's month, keeps its result and sends the results to the central
    /// service.
    /// </summary>
    public class CLS_CuadresGlobales_AUD_BAL
    {
        public const string BookName = CLS_CuadresGlobales_AUD_DAL.BookName;
        public const string ReportName = CLS_CuadresGlobales_BAL.ReportMetadatosVSCFDI2;

        private readonly CLS_CuadresGlobales_AUD_DAL CuadresGlobales_AUDDAL;

        public string ConnectionString
        {
            get { return CuadresGlobales_AUDDAL.ConnectionString; }
            set { CuadresGlobales_AUDDAL.ConnectionString = value; }
        }

        public CLS_CuadresGlobales_AUD_BAL(string connectionString = "")
        {
            CuadresGlobales_AUDDAL = new CLS_CuadresGlobales_AUD_DAL(connectionString);
        }

        /// <summary>
        /// Null when the month has no live row.
        /// </summary>
        public CLS_CuadresGlobales_AUD_Info GetEntityObjectbyAnioMesProjectId(int Anio, int Mes, int ProjectId)
        {
            CLS_CuadresGlobales_AUD_Info Info = CuadresGlobales_AUDDAL.GetEntityObjectbyAnioMesProjectId(Anio, Mes, ProjectId);
            return Info != null && Info.Id > 0 ? Info : null;
        }

        public CLS_CuadresGlobales_AUD_Info GetEntityObjectWithOutNUM_DOC(DataRow row, CLS_CuadresGlobales_AUD_Info cuadreInfo)
        {
            return CuadresGlobales_AUDDAL.GetEntityObjectWithOutNUM_DOC(row, cuadreInfo);
        }

        /// <summary>
        /// Inserts a new row (Id 0) or updates the existing one; returns its Id, 0 when nothing
        /// was written.
        /// </summary>
        public int Save(CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUDInfo)
        {
            if (CuadresGlobales_AUDInfo == null) return 0;
            if (CuadresGlobales_AUDInfo.Id == 0) return CuadresGlobales_AUDDAL.Insert(CuadresGlobales_AUDInfo);
            return CuadresGlobales_AUDDAL.Update(CuadresGlobales_AUDInfo) > 0 ? CuadresGlobales_AUDInfo.Id : 0;
        }

        public int GetAnioInigMaestra(string NewConnectionString)
        {
            return CuadresGlobales_AUDDAL.GetAnioInigMaestra(NewConnectionString);
        }

        public DataTable GetResultByAnioAndProjectID(int Anio, int ProjectId)
        {
            return CuadresGlobales_AUDDAL.GetResultByAnioAndProjectID(Anio, ProjectId);
        }

        /// <summary>
        /// Runs the report MetadatosVSCFDI_2 of the project's database for the month. Errors come
        /// back in MensajeError with a null table.
        /// </summary>
        public DataTable ExecReconcileMetaVsCFD(int Anio, int Mes, int ProjectId, string Proyecto, int MetadatosAnteriores, int CFDIAnteriores, double PorcentajeAnterior, string NewConnectionString, ref string MensajeError)
        {
            try
            {
                CLS_ReportInfo Report = new CLS_ReportBAL { ConnectionString = NewConnectionString }.GetReport(ReportName);
                if (Report == null || Report.Id <= 0) throw new Exception("No se encontro el reporte " + ReportName);
                return CuadresGlobales_AUDDAL.ExecReconcileMetaVsCFD(Anio, Mes, ProjectId, Proyecto, MetadatosAnteriores, CFDIAnteriores, PorcentajeAnterior, Report.StoredProcedure, NewConnectionString);
            }
            catch (Exception exc)
            {
                MensajeError = exc.Message;
                return null;
            }
        }

        /// <summary>
        /// Sends the rows that match the filters (0 = any) to the central service, compressed:
        /// up to three reads a minute apart and three sends half a minute apart; invalid
        /// credentials stop at once.
        /// </summary>
        public void SendCuadresGlobales(int year = 0, int month = 0, int projectId = 0)
        {
            SATProcessWSCredentials credentials = new SATProcessWSCredentials();
            CLS_SATProcessWS wsObj = new CLS_SATProcessWS(credentials.Username, credentials.Password);
            for (int reads = 3; reads > 0; reads--)
            {
                DataTable result;
                try
                {
                    result = CuadresGlobales_AUDDAL.GetCuadresGlobales(year, month, projectId);
                }
                catch (Exception)
                {
                    if (reads > 1) Thread.Sleep(60000);
                    continue;
                }
                if (result == null || result.Rows.Count <= 0) return;
                string estadisticas = EstadisticasCuadresGlobales(result);
                for (int sends = 3; sends > 0; sends--)
                {
                    try
                    {
                        wsObj.SaveCuadresGlobales(estadisticas);
                        return;
                    }
                    catch (Exception exc)
                    {
                        if (exc.InnerException != null && exc.InnerException.Message.ToUpper().Trim() == "CREDENCIALES NO VÁLIDAS.") return;
                        if (sends > 1) Thread.Sleep(30000);
                    }
                }
                return;
            }
        }

        /// <summary>
        /// The rows as the service reads them: a header of column names, then each row after an
        /// &lt;EOL&gt; mark, values separated by "|" and closed by the licence serial; GZip and Base64.
        /// </summary>
        private string EstadisticasCuadresGlobales(DataTable rows)
        {
            StringBuilder sb = new StringBuilder("OID|ProjectId|Anio|NumeroMes|Mes|Porcentaje|Proyecto|MetaDatosCompletos|PorcentajeMetadatos|Metadatos|TotalMetadatos|CFDI|TotalCFDI|MetadatosCancelados|CFDICancelados|MetadatosVigentes|CFDIVigentes|CuadraCantidad|CuadraTotal|CuadraCancelados|CuadraVigentes|Cerrado|Licencia");
            foreach (DataRow row in rows.Rows)
            {
                CLS_CuadresGlobales_AUD_Info c = CuadresGlobales_AUDDAL.GetEntityObject(row);
                sb.Append("<EOL>");
                sb.Append(string.Join("|", new object[] { c.Id, c.ProjectId, c.Anio, c.NumeroMes, c.Mes, c.Porcentaje, c.Proyecto, c.MetaDatosCompletos, c.PorcentajeMetadatos, c.Metadatos, c.TotalMetadatos, c.CFDI, c.TotalCFDI, c.MetadatosCancelados, c.CFDICancelados, c.MetadatosVigentes, c.CFDIVigentes, c.CuadraCantidad, c.CuadraTotal, c.CuadraCancelados, c.CuadraVigentes, c.Cerrado, CONFIG.LicenseSerial }));
            }
            return Convert.ToBase64String(CLS_GZip.CompressString(sb.ToString()));
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, "1.0.0.0", CLS_CuadresGlobales_BAL.CuadreFields);
        }
    }
}
