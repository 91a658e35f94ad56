using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.Historics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace SATProcessCore.DataLayer.Historico
{
    /// <summary>
    /// Book Analysis (base del proyecto): un análisis histórico por proyecto y ejecución.
    /// </summary>
    public class CLS_Analysis_DAL
    {
        public const string BookName = "Analysis";

        public string ConnectionString { get; set; }

        public CLS_Analysis_DAL(string connectionString = "")
        {
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// Null cuando no hay un análisis activo con ese NUM_DOC.
        /// </summary>
        public CLS_Analysis_Info GetEntityObject(int ID)
        {
            // A zero or negative ID never matches, because only rows with NUM_DOC > 0 are read.
            return GetFirst($"SELECT * FROM {BookName} WHERE NUM_DOC > 0 AND NUM_DOC = @ID", new SqlParameter("@ID", ID));
        }

        /// <summary>
        /// El análisis más reciente de la ejecución; null si el proyecto no tiene ninguno.
        /// </summary>
        public CLS_Analysis_Info GetEntityObjectByExecutionID(int ExecutionID)
        {
            // The filter is ExecutionID alone. When several active analyses share it, the one with
            // the highest NUM_DOC is returned, and the result is null when none is active.
            return GetFirst($"SELECT TOP 1 * FROM {BookName} WHERE NUM_DOC > 0 AND {CLS_Analysis_Info.FieldNames.ExecutionID} = @ExecutionID ORDER BY NUM_DOC DESC", new SqlParameter("@ExecutionID", ExecutionID));
        }

        /// <summary>
        /// Shared by both lookups, so a failure in either is labeled GetEntityObject. Only the
        /// first row is mapped.
        /// </summary>
        private CLS_Analysis_Info GetFirst(string Sql, SqlParameter Parameter)
        {
            try
            {
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, Parameter);
                return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        public CLS_Analysis_Info GetEntityObject(DataRow row)
        {
            var info = new CLS_Analysis_Info();
            // A NULL column leaves the property at the value a new Info starts with.
            if (row[CLS_Analysis_Info.FieldNames.ID] != DBNull.Value) info.ID = Convert.ToInt32(row[CLS_Analysis_Info.FieldNames.ID]);
            if (row[CLS_Analysis_Info.FieldNames.ProjectID] != DBNull.Value) info.ProjectID = Convert.ToInt32(row[CLS_Analysis_Info.FieldNames.ProjectID]);
            if (row[CLS_Analysis_Info.FieldNames.ProjectName] != DBNull.Value) info.ProjectName = row[CLS_Analysis_Info.FieldNames.ProjectName].ToString();
            // AnalysisMode and ExecutedAnalysis are both cast to AnalysisType without a check, so
            // undefined numbers are kept as is.
            if (row[CLS_Analysis_Info.FieldNames.AnalysisMode] != DBNull.Value) info.AnalysisMode = (AnalysisType)Convert.ToInt32(row[CLS_Analysis_Info.FieldNames.AnalysisMode]);
            if (row[CLS_Analysis_Info.FieldNames.ExecutedAnalysis] != DBNull.Value) info.ExecutedAnalysis = (AnalysisType)Convert.ToInt32(row[CLS_Analysis_Info.FieldNames.ExecutedAnalysis]);
            if (row[CLS_Analysis_Info.FieldNames.Result] != DBNull.Value) info.Result = row[CLS_Analysis_Info.FieldNames.Result].ToString();
            if (row[CLS_Analysis_Info.FieldNames.Solved] != DBNull.Value) info.Solved = Convert.ToBoolean(row[CLS_Analysis_Info.FieldNames.Solved]);
            if (row[CLS_Analysis_Info.FieldNames.ExecutionID] != DBNull.Value) info.ExecutionID = Convert.ToInt32(row[CLS_Analysis_Info.FieldNames.ExecutionID]);
            return info;
        }

        /// <summary>
        /// ID 0 inserta el análisis; cualquier otro lo actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_Analysis_Info info)
        {
            try
            {
                // The ID is not written as a field. Enums go as their numbers and Solved as 1 or
                // 0.
                var fields = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(CLS_Analysis_Info.FieldNames.ProjectID, info.ProjectID.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Analysis_Info.FieldNames.ProjectName, info.ProjectName, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_Analysis_Info.FieldNames.AnalysisMode, ((int)info.AnalysisMode).ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Analysis_Info.FieldNames.ExecutedAnalysis, ((int)info.ExecutedAnalysis).ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Analysis_Info.FieldNames.Result, info.Result, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_Analysis_Info.FieldNames.Solved, info.Solved ? "1" : "0", ModEnums.FieldType.Logic),
                    new CLS_FieldValues(CLS_Analysis_Info.FieldNames.ExecutionID, info.ExecutionID.ToString(), ModEnums.FieldType.Number)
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
