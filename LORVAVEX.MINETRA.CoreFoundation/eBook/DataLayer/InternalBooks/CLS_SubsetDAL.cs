using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks
{
    /// <summary>
    /// The subsets of the eBook database (dbsubset) and their processes (dbsubset_process).
    /// </summary>
    public class CLS_SubsetDAL
    {
        /// <summary>
        /// The trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string SelectSubset = "SELECT Id, Name, Description, SQLStatement FROM dbsubset ";

        public string ConnectionString { get; set; }

        public CLS_SubsetDAL()
        {
            // The connection string stays null unless the global configuration has one, or the
            // caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CLS_SubsetInfo GetSubset(int Id)
        {
            return GetFirst(SqlHelper.ExecuteDatatableWithParameters(SelectSubset + "WHERE Id = @Id", ConnectionString, new SqlParameter("@Id", Id)));
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CLS_SubsetInfo GetSubset(string Name)
        {
            // A null name is searched as "", which matches only the empty name Save stores for a
            // null name.
            return GetFirst(SqlHelper.ExecuteDatatableWithParameters(SelectSubset + "WHERE Name = @Name", ConnectionString, new SqlParameter("@Name", Name ?? "")));
        }

        /// <summary>
        /// The subset of that name with the reports it exports (header and detail) and the fields
        /// that join them; null when there is none.
        /// </summary>
        public CLS_SubsetInfo GetSubSetConfiguration(string Name)
        {
            // The first four columns match SelectSubset, so GetFirst can read this row too.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT Id, Name, Description, SQLStatement, SourceId, SourceDetail, SourceIdDetail, RelationShipFieldEnc, RelationShipFieldDet " +
                "FROM dbsubset WHERE Name = @Name", ConnectionString, new SqlParameter("@Name", Name ?? ""));
            CLS_SubsetInfo subset = GetFirst(table);
            if (subset != null)
            {
                // Only the first row is read. A NULL id reads as 0 and a NULL SourceDetail as
                // false.
                DataRow row = table.Rows[0];
                subset.SourceId = row["SourceId"] == DBNull.Value ? 0 : Convert.ToInt32(row["SourceId"]);
                subset.SourceDetail = row["SourceDetail"] != DBNull.Value && Convert.ToBoolean(row["SourceDetail"]);
                subset.SourceIdDetail = row["SourceIdDetail"] == DBNull.Value ? 0 : Convert.ToInt32(row["SourceIdDetail"]);
                subset.RelationShipFieldEnc = Convert.ToString(row["RelationShipFieldEnc"]);
                subset.RelationShipFieldDet = Convert.ToString(row["RelationShipFieldDet"]);
            }
            return subset;
        }

        /// <summary>
        /// Adds the subset (Id 0) or replaces its description and query; returns its Id.
        /// </summary>
        public int Save(CLS_SubsetInfo Subset)
        {
            // Only Name, Description and SQLStatement are written, so an update leaves the source
            // and relationship columns as they were.
            object id = SqlHelper.ExecuteDatatableWithParameters(Subset.Id > 0
                    ? "UPDATE dbsubset SET Name = @Name, Description = @Description, SQLStatement = @SQLStatement WHERE Id = @Id; SELECT @Id AS Id;"
                    : "INSERT INTO dbsubset (Name, Description, SQLStatement) VALUES (@Name, @Description, @SQLStatement); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString,
                new SqlParameter("@Id", Subset.Id),
                new SqlParameter("@Name", Subset.Name ?? ""),
                new SqlParameter("@Description", (object)Subset.Description ?? DBNull.Value),
                new SqlParameter("@SQLStatement", (object)Subset.SQLStatement ?? DBNull.Value)).Rows[0]["Id"];
            // The Id is written back, so a new subset leaves with its identity.
            Subset.Id = Convert.ToInt32(id);
            return Subset.Id;
        }

        public List<CLS_SubsetProcessInfo> GetProcesses(int SubsetId)
        {
            List<CLS_SubsetProcessInfo> list = new List<CLS_SubsetProcessInfo>();
            // Ordered by Id, which is the order the processes were added.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT Id, SubsetId, Caption, ProcessType, Program, Parameters FROM dbsubset_process WHERE SubsetId = @SubsetId ORDER BY Id", ConnectionString, new SqlParameter("@SubsetId", SubsetId));
            foreach (DataRow row in table.Rows)
            {
                list.Add(new CLS_SubsetProcessInfo
                {
                    Id = Convert.ToInt32(row["Id"]),
                    SubsetId = Convert.ToInt32(row["SubsetId"]),
                    Caption = Convert.ToString(row["Caption"]),
                    ProcessType = Convert.ToString(row["ProcessType"]),
                    Program = Convert.ToString(row["Program"]),
                    Parameters = Convert.ToString(row["Parameters"])
                });
            }
            return list;
        }

        /// <summary>
        /// The rows of the subset's query, with the parameters given (name, with or without @, and
        /// value); a parameter the query names and the table lacks goes as NULL.
        /// </summary>
        public DataTable GetData(CLS_SubsetInfo Subset, Hashtable Parameters)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (Parameters != null)
            {
                foreach (DictionaryEntry entry in Parameters)
                {
                    string name = Convert.ToString(entry.Key);
                    // A key without @ gets one, so "Desde" and "@Desde" both give @Desde. A null
                    // value is sent as NULL.
                    parameters.Add(new SqlParameter(name.StartsWith("@") ? name : "@" + name, entry.Value ?? DBNull.Value));
                }
            }
            // The subset's statement runs as text with only these parameters.
            return SqlHelper.ExecuteDatatableWithParameters(Subset.SQLStatement, ConnectionString, parameters.ToArray());
        }

        private static CLS_SubsetInfo GetFirst(DataTable Table)
        {
            // Only the first row is read.
            if (Table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = Table.Rows[0];
            return new CLS_SubsetInfo
            {
                Id = Convert.ToInt32(row["Id"]),
                Name = Convert.ToString(row["Name"]),
                Description = Convert.ToString(row["Description"]),
                SQLStatement = Convert.ToString(row["SQLStatement"])
            };
        }

        /// <summary>
        /// Adds the process (a button of the subset) unless the subset has one with that caption;
        /// returns its Id.
        /// </summary>
        public int GetOrCreateProcess(CLS_SubsetProcessInfo Process)
        {
            // The lookup and the insert run as one batch. A process already found keeps its type,
            // program and parameters; nothing is updated. A null caption is stored and searched as
            // "". When several match, the lowest Id wins.
            object id = SqlHelper.ExecuteDatatableWithParameters(
                "DECLARE @Id INT = (SELECT TOP 1 Id FROM dbsubset_process WHERE SubsetId = @SubsetId AND Caption = @Caption ORDER BY Id); " +
                "IF @Id IS NULL BEGIN INSERT INTO dbsubset_process (SubsetId, Caption, ProcessType, Program, Parameters) VALUES (@SubsetId, @Caption, @ProcessType, @Program, @Parameters); " +
                "SET @Id = CAST(SCOPE_IDENTITY() AS INT); END SELECT @Id AS Id;",
                ConnectionString,
                new SqlParameter("@SubsetId", Process.SubsetId),
                new SqlParameter("@Caption", Process.Caption ?? ""),
                new SqlParameter("@ProcessType", (object)Process.ProcessType ?? DBNull.Value),
                new SqlParameter("@Program", (object)Process.Program ?? DBNull.Value),
                new SqlParameter("@Parameters", (object)Process.Parameters ?? DBNull.Value)).Rows[0]["Id"];
            // The Id, found or new, is written back to Process.
            Process.Id = Convert.ToInt32(id);
            return Process.Id;
        }
    }
}
