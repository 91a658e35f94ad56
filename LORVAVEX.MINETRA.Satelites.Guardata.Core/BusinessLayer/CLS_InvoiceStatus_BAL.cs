/*
 * Computes a date window, asks the data layer to update CFDI statuses within it, and logs which
 * returned rows were updated or not found. The month-based overload turns a count of months into
 * start and end strings and hands them to the string overload. That overload calls
 * gMaestraDAL.UpdateCfdiStatus, passes the resulting DataTable to LogExecuteProcessUpdate, then
 * returns it. Exceptions are logged by name through Funciones.WriteLog and rethrown.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Clase para procesar los eventos CFDI en estatus generado
    /// </summary>
    public class CLS_InvoiceStatus_BAL
    {
        /// <summary>
        /// Requerido para ejecutar registros SQL en Oracle
        /// </summary>
        private DataLayer.CLS_gMaestraDAL m_gMaestraDAL;

        /// <summary>
        /// Requerido para ejecutar registros SQL en Oracle
        /// </summary>
        public DataLayer.CLS_gMaestraDAL gMaestraDAL { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_InvoiceStatus_BAL()
        {
            // Field and property start out pointing at the same DAL instance; the methods go
            // through the property, so assigning another DAL to it changes which one they call.
            this.m_gMaestraDAL = new DataLayer.CLS_gMaestraDAL();
            this.gMaestraDAL = this.m_gMaestraDAL;
        }

        /// <summary>
        /// Obtner estatus del proceso de actualización desde AuditaNET
        /// </summary>
        /// <param name="MonthsBack"></param>
        /// <returns></returns>
        public Object UpdateAndGetUpdatedCfdiStatus(Int32 MonthsBack)
        {
            Object objResult;
            try
            {
                DateTime dtToday = DateTime.Today;
                var dtStart = dtToday.AddMonths(-MonthsBack);
                // Start is the first day of the month MonthsBack months ago, at midnight; with
                // MonthsBack 2 and today the 15th of month M, it becomes the 1st of month M-2 at
                // 00:00:00.
                var sStartDateTime = new DateTime(dtStart.Year, (dtToday.AddMonths(-MonthsBack)).Month, 1).ToString("yyyy-MM-dd HH:mm:ss");
                // End is yesterday at 00:00:00, so today is left out; with MonthsBack 0 on the 1st
                // of a month, the end falls before the start.
                var sEndDateTime = dtToday.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");

                objResult = UpdateAndGetUpdatedCfdiStatus(sStartDateTime, sEndDateTime);
            }
            catch (Exception ex)
            {
                // An exception thrown inside the string overload is logged there and again here
                // before being rethrown, so it appears twice in the log.
                Funciones.WriteLog("UpdateAndGetUpdatedCfdiStatus_Exception", String.Format("UpdateAndGetUpdatedCfdiStatus_Exception: {0}", ex.Message));
                throw;
            }

            return objResult;
        }

        /// <summary>
        /// Obtner estatus del proceso de actualización desde AuditaNET
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public Object UpdateAndGetUpdatedCfdiStatus(string StartDate, string EndDate)
        {
            Object objResult;
            try
            {
                DataTable tbResult = null;
                // The result must be a DataTable or the cast throws; a null result passes the cast
                // and then fails in LogExecuteProcessUpdate when Rows is read.
                tbResult = (DataTable)gMaestraDAL.UpdateCfdiStatus(StartDate, EndDate);
                LogExecuteProcessUpdate(tbResult);

                objResult = tbResult;
            }
            catch (Exception ex)
            {
                Funciones.WriteLog("UpdateAndGetUpdatedCfdiStatus_Exception", String.Format("UpdateAndGetUpdatedCfdiStatus_Exception: {0}", ex.Message));
                throw;
            }

            return objResult;
        }

        /// <summary>
        /// Log de ejecución del proceso de actualización en FIP012 y respuesta AuditaNET
        /// </summary>
        /// <returns></returns>
        public void LogExecuteProcessUpdate(DataTable tbResult)
        {
            try
            {
                var sbLogUpdate = new StringBuilder();
                var sbLogNoUpdate = new StringBuilder();

                var iAllResponse = 0 + tbResult.Rows.Count;
                // Rows are grouped by exact Mensaje text, so rows with any other message land in
                // neither group. Field<string> throws if the column is missing. These queries are
                // lazy, so each Count() scans the table again.
                var lstRowsUpdated = tbResult.AsEnumerable().Where(row => row.Field<string>("Mensaje") == "Estatus actualizado").Select(row => row);
                var lstRowsNoUpdated = tbResult.AsEnumerable().Where(row => row.Field<string>("Mensaje") == "No encontrado").Select(row => row);

                if (lstRowsUpdated.Count() > 0)
                {
                    foreach (var row in lstRowsUpdated)
                    {
                        try
                        {
                            // Each row becomes one line in the form UUID | FechaFacturacion |
                            // Estatus | Mensaje.
                            sbLogUpdate.AppendLine(string.Format("{0} | {1} | {2} | {3}", row["UUID"].ToString(), row["FechaFacturacion"].ToString(), row["Estatus"].ToString(), row["Mensaje"].ToString()));
                        }
                        catch (Exception)
                        {

                            throw;
                        }
                    }
                }

                if (lstRowsNoUpdated.Count() > 0)
                {
                    foreach (var row in lstRowsNoUpdated)
                    {
                        try
                        {
                            sbLogNoUpdate.AppendLine(string.Format("{0} | {1} | {2} | {3}", row["UUID"].ToString(), row["FechaFacturacion"].ToString(), row["Estatus"].ToString(), row["Mensaje"].ToString()));
                        }
                        catch (Exception)
                        {

                            throw;
                        }

                    }
                }

                // When either group has rows, both summaries are written, so a group with a count
                // of zero can still be logged.
                if (lstRowsUpdated.Count() > 0 || lstRowsNoUpdated.Count() > 0)
                {
                    Funciones.WriteLog("ExecuteProcessUpdate_LOG", string.Format("Registros actualizados: {0}{1}{2}", lstRowsUpdated.Count().ToString(), Environment.NewLine, sbLogUpdate.ToString()));
                    Funciones.WriteLog("ExecuteProcessUpdate_LOG", string.Format("Registros no encontrados en AuditaNET: {0}{1}{2}", lstRowsNoUpdated.Count().ToString(), Environment.NewLine, sbLogNoUpdate.ToString()));
                }
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
