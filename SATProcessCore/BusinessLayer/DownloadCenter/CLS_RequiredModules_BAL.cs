using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using Functions = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Book RequiredModules: los módulos que necesita cada tipo de documento.
    /// </summary>
    public class CLS_RequiredModules_BAL : IRequiredModules
    {
        public const string BookName = "RequiredModules";

        public string ConnectionString { get; set; }

        public CLS_RequiredModules_BAL(string connectionString = "")
        {
            // A null, empty or whitespace connectionString falls back to the system connection
            // string.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        public List<CLS_RequiredModules_Info> GetEntityObjects()
        {
            // All columns are read, but only Id, ModuleName and DocumentKey are mapped. A DBNull
            // Id makes Convert.ToInt32 throw, while a DBNull text column becomes an empty string.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters($"SELECT * FROM {BookName} WHERE NUM_DOC > 0", ConnectionString);
            return dt.Rows.Cast<DataRow>().Select(row => new CLS_RequiredModules_Info
            {
                Id = Convert.ToInt32(row[CLS_RequiredModules_Info.FieldName.Id]),
                ModuleName = Convert.ToString(row[CLS_RequiredModules_Info.FieldName.ModuleName]),
                DocumentKey = Convert.ToString(row[CLS_RequiredModules_Info.FieldName.DocumentKey])
            }).ToList();
        }

        public int Save(CLS_RequiredModules_Info RequiredModulesInfo)
        {
            var fields = new List<CLS_FieldValues>
            {
                new CLS_FieldValues(CLS_RequiredModules_Info.FieldName.ModuleName, RequiredModulesInfo.ModuleName),
                new CLS_FieldValues(CLS_RequiredModules_Info.FieldName.DocumentKey, RequiredModulesInfo.DocumentKey)
            };
            // Id 0 inserts a row. Any other Id updates the row with that NUM_DOC. The caller gets
            // back whatever InsertinBook or UpdateinBook returns.
            return RequiredModulesInfo.Id == 0
                ? Functions.InsertinBook(BookName, fields, null, ConnectionString)
                : Functions.UpdateinBook(BookName, fields, null, RequiredModulesInfo.Id, ConnectionString);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Both fields carry name and label only, so their types are left to the builder.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, "1.0.0",
                CLS_RequiredModules_Info.FieldName.ModuleName + "|Módulo",
                CLS_RequiredModules_Info.FieldName.DocumentKey + "|Clave del documento");
        }
    }
}
