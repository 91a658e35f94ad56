using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter;
using Fields = SATProcessCore.EntityObjects.DownloadCenter.CLS_DocumentType_Info.FieldName;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Book DocumentType: los tipos de documento del centro de descargas, uno por DocumentKey.
    /// </summary>
    public class CLS_DocumentType_DAL
    {
        /// <summary>
        /// Only rows with a positive NUM_DOC are read by this class.
        /// </summary>
        public const string BookName = "DocumentType";

        public string ConnectionString { get; set; }

        public CLS_DocumentType_DAL(string connectionString = "")
        {
            // A null, empty or blank argument falls back to the system connection string.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        public List<CLS_DocumentType_Info> GetDocumentsTypes()
        {
            return Select("NUM_DOC > 0");
        }

        public CLS_DocumentType_Info GetEntityObjectByDocumentKey(string DocumentKey)
        {
            // A null key is sent as an empty string, because an SqlParameter whose value is null
            // counts as not supplied. Returns the first match, or null when none match.
            return Select("NUM_DOC > 0 AND DocumentKey = @DocumentKey", new SqlParameter("@DocumentKey", DocumentKey ?? string.Empty)).FirstOrDefault();
        }

        public int Insert(CLS_DocumentType_Info info)
        {
            return Functions.InsertinBook(BookName, GetFields(info), null, ConnectionString);
        }

        public int Update(CLS_DocumentType_Info info)
        {
            return Functions.UpdateinBook(BookName, GetFields(info), null, info.Id, ConnectionString);
        }

        private List<CLS_DocumentType_Info> Select(string condition, params SqlParameter[] parameters)
        {
            try
            {
                // condition is pasted into the SQL text, so it must be written in this class;
                // values go through parameters.
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters($"SELECT * FROM {BookName} WHERE {condition}", ConnectionString, parameters);
                // A null Status reads as false and a null ViewId as 0; Convert.ToString turns null
                // text columns into empty strings.
                return dt.Rows.Cast<DataRow>().Select(row => new CLS_DocumentType_Info
                {
                    Id = Convert.ToInt32(row[Fields.Id]),
                    DocumentKey = Convert.ToString(row[Fields.DocumentKey]),
                    Name = Convert.ToString(row[Fields.Name]),
                    Status = row[Fields.Status] != DBNull.Value && Convert.ToBoolean(row[Fields.Status]),
                    ViewId = row[Fields.ViewId] != DBNull.Value ? Convert.ToInt32(row[Fields.ViewId]) : 0,
                    LogHeader = Convert.ToString(row[Fields.LogHeader]),
                    LogDetail = Convert.ToString(row[Fields.LogDetail])
                }).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Select: " + ex.Message, ex);
            }
        }

        private static List<CLS_FieldValues> GetFields(CLS_DocumentType_Info info)
        {
            // Status is written as its bool text with type Logic, and ViewId as a number.
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues(Fields.DocumentKey, info.DocumentKey),
                new CLS_FieldValues(Fields.Name, info.Name),
                new CLS_FieldValues(Fields.Status, info.Status.ToString(), ModEnums.FieldType.Logic),
                new CLS_FieldValues(Fields.ViewId, info.ViewId.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(Fields.LogHeader, info.LogHeader),
                new CLS_FieldValues(Fields.LogDetail, info.LogDetail)
            };
        }
    }
}
