using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Historics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace SATProcessCore.DataLayer.Historico
{
    /// <summary>
    /// Book Incidents (base del proyecto): los comprobantes que el SAT reporta y la base no tiene,
    /// por mes analizado.
    /// </summary>
    public class CLS_Incidents_DAL
    {
        public const string BookName = "Incidents";

        public string ConnectionString { get; set; }

        public CLS_Incidents_DAL(string connectionString = "")
        {
            // A null, empty or blank connection string falls back to the system connection.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        public List<CLS_Incidents_Info> GetEntityObjectsByAnalysisDetailID(int AnalysisDetailID)
        {
            try
            {
                var list = new List<CLS_Incidents_Info>();
                // Sorted by BillingDate ascending, so the oldest comes first. No match gives an
                // empty list, never null.
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                    $"SELECT * FROM {BookName} WHERE NUM_DOC > 0 AND {CLS_Incidents_Info.FieldNames.AnalysisDetailID} = @AnalysisDetailID ORDER BY {CLS_Incidents_Info.FieldNames.BillingDate}",
                    ConnectionString, new SqlParameter("@AnalysisDetailID", AnalysisDetailID));
                foreach (DataRow row in dt.Rows)
                    list.Add(GetEntityObject(row));
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObjectsByAnalysisDetailID: " + ex.Message, ex);
            }
        }

        public CLS_Incidents_Info GetEntityObject(DataRow row)
        {
            var info = new CLS_Incidents_Info();
            // A NULL column leaves the property at the value a new Info starts with.
            if (row[CLS_Incidents_Info.FieldNames.ID] != DBNull.Value) info.ID = Convert.ToInt32(row[CLS_Incidents_Info.FieldNames.ID]);
            if (row[CLS_Incidents_Info.FieldNames.AnalysisDetailID] != DBNull.Value) info.AnalysisDetailID = Convert.ToInt32(row[CLS_Incidents_Info.FieldNames.AnalysisDetailID]);
            if (row[CLS_Incidents_Info.FieldNames.IdentificationDate] != DBNull.Value) info.IdentificationDate = Convert.ToDateTime(row[CLS_Incidents_Info.FieldNames.IdentificationDate]);
            if (row[CLS_Incidents_Info.FieldNames.UUID] != DBNull.Value) info.UUID = row[CLS_Incidents_Info.FieldNames.UUID].ToString();
            if (row[CLS_Incidents_Info.FieldNames.RFCSender] != DBNull.Value) info.RFCSender = row[CLS_Incidents_Info.FieldNames.RFCSender].ToString();
            if (row[CLS_Incidents_Info.FieldNames.RFCReceiver] != DBNull.Value) info.RFCReceiver = row[CLS_Incidents_Info.FieldNames.RFCReceiver].ToString();
            // For the three dates, a NULL leaves the property at its starting value. Save then
            // writes that value back as a date, never as NULL.
            if (row[CLS_Incidents_Info.FieldNames.BillingDate] != DBNull.Value) info.BillingDate = Convert.ToDateTime(row[CLS_Incidents_Info.FieldNames.BillingDate]);
            if (row[CLS_Incidents_Info.FieldNames.CertificationDate] != DBNull.Value) info.CertificationDate = Convert.ToDateTime(row[CLS_Incidents_Info.FieldNames.CertificationDate]);
            if (row[CLS_Incidents_Info.FieldNames.CancellationDate] != DBNull.Value) info.CancellationDate = Convert.ToDateTime(row[CLS_Incidents_Info.FieldNames.CancellationDate]);
            // Total is read as a double. Save writes it with ToString(), which follows the current
            // culture.
            if (row[CLS_Incidents_Info.FieldNames.Total] != DBNull.Value) info.Total = Convert.ToDouble(row[CLS_Incidents_Info.FieldNames.Total]);
            // Both enums are cast without a check, so an undefined number is kept as is.
            if (row[CLS_Incidents_Info.FieldNames.InvoiceStatus] != DBNull.Value) info.InvoiceStatus = (InvoiceStatus)Convert.ToInt32(row[CLS_Incidents_Info.FieldNames.InvoiceStatus]);
            if (row[CLS_Incidents_Info.FieldNames.InvoiceType] != DBNull.Value) info.InvoiceType = (SolicitudSAT.InvoiceType)Convert.ToInt32(row[CLS_Incidents_Info.FieldNames.InvoiceType]);
            if (row[CLS_Incidents_Info.FieldNames.InvoiceOrigin] != DBNull.Value) info.InvoiceOrigin = row[CLS_Incidents_Info.FieldNames.InvoiceOrigin].ToString();
            if (row[CLS_Incidents_Info.FieldNames.Incorporated] != DBNull.Value) info.Incorporated = Convert.ToBoolean(row[CLS_Incidents_Info.FieldNames.Incorporated]);
            if (row[CLS_Incidents_Info.FieldNames.Xml] != DBNull.Value) info.Xml = row[CLS_Incidents_Info.FieldNames.Xml].ToString();
            if (row[CLS_Incidents_Info.FieldNames.ImportationMessage] != DBNull.Value) info.ImportationMessage = row[CLS_Incidents_Info.FieldNames.ImportationMessage].ToString();
            return info;
        }

        /// <summary>
        /// ID 0 inserta la incidencia; cualquier otro la actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_Incidents_Info info)
        {
            try
            {
                // The ID is not written as a field. All three dates are written to the second, so
                // milliseconds are lost on every save. Xml is written in full as text.
                var fields = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.AnalysisDetailID, info.AnalysisDetailID.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.IdentificationDate, info.IdentificationDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.UUID, info.UUID, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.RFCSender, info.RFCSender, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.RFCReceiver, info.RFCReceiver, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.BillingDate, info.BillingDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.CertificationDate, info.CertificationDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.CancellationDate, info.CancellationDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.Total, info.Total.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.InvoiceStatus, ((int)info.InvoiceStatus).ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.InvoiceType, ((int)info.InvoiceType).ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.InvoiceOrigin, info.InvoiceOrigin, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.Incorporated, info.Incorporated ? "1" : "0", ModEnums.FieldType.Logic),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.Xml, info.Xml, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_Incidents_Info.FieldNames.ImportationMessage, info.ImportationMessage, ModEnums.FieldType.Text)
                };
                if (info.ID == 0)
                    return Functions.InsertinBook(BookName, fields, null, ConnectionString);

                // A negative ID also lands here. The ID is returned whether or not a row matched.
                Functions.UpdateinBook(BookName, fields, null, info.ID, ConnectionString);
                return info.ID;
            }
            catch (Exception ex)
            {
                throw new Exception("Save: " + ex.Message, ex);
            }
        }
    }
}
