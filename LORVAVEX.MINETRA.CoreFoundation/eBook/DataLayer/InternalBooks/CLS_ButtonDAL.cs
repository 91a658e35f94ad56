using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks
{
    /// <summary>
    /// The process buttons of the eBook database (dbbuttons).
    /// </summary>
    public class CLS_ButtonDAL
    {
        public string ConnectionString { get; set; }

        public CLS_ButtonDAL()
        {
            // The connection string stays null unless the global configuration has one, or the
            // caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CLS_ButtonInfo GetEntityObject(string ProgramName, string ProgramSectionName, string Prompt)
        {
            // A button is keyed by program, section and prompt together. Null parts are searched
            // as "", the same way Save stores them, so a button saved with null parts is found
            // again. If several match, the lowest Id wins.
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 Id, ProgramName, ProgramSectionName, Prompt, Description, ProcessType, ExeFullPath, ExeParameters FROM dbbuttons " +
                "WHERE ProgramName = @ProgramName AND ProgramSectionName = @ProgramSectionName AND Prompt = @Prompt ORDER BY Id", ConnectionString,
                new SqlParameter("@ProgramName", ProgramName ?? ""), new SqlParameter("@ProgramSectionName", ProgramSectionName ?? ""), new SqlParameter("@Prompt", Prompt ?? ""));
            if (Table.Rows.Count == 0)
            {
                return null;
            }
            DataRow Row = Table.Rows[0];
            // The ProcessType number is cast without a range check. A number with no eType member
            // stays as that number.
            return new CLS_ButtonInfo
            {
                Id = Convert.ToInt32(Row["Id"]),
                ProgramName = Convert.ToString(Row["ProgramName"]),
                ProgramSectionName = Convert.ToString(Row["ProgramSectionName"]),
                Prompt = Convert.ToString(Row["Prompt"]),
                Description = Convert.ToString(Row["Description"]),
                ProcessType = (CLS_ButtonInfo.eType)Convert.ToInt32(Row["ProcessType"]),
                ExeFullPath = Convert.ToString(Row["ExeFullPath"]),
                ExeParameters = Convert.ToString(Row["ExeParameters"])
            };
        }

        /// <summary>
        /// Adds the button (Id 0) or replaces it; returns its Id.
        /// </summary>
        public int Save(CLS_ButtonInfo Button)
        {
            // An Id above 0 updates, and SELECT @Id echoes that Id even when no row matched.
            // Otherwise the row is inserted and the new identity returned. The Id is not written
            // back to Button.
            object Id = SqlHelper.ExecuteDatatableWithParameters(Button.Id > 0
                    ? "UPDATE dbbuttons SET ProgramName = @ProgramName, ProgramSectionName = @ProgramSectionName, Prompt = @Prompt, Description = @Description, ProcessType = @ProcessType, ExeFullPath = @ExeFullPath, ExeParameters = @ExeParameters WHERE Id = @Id; SELECT @Id AS Id;"
                    : "INSERT INTO dbbuttons (ProgramName, ProgramSectionName, Prompt, Description, ProcessType, ExeFullPath, ExeParameters) VALUES (@ProgramName, @ProgramSectionName, @Prompt, @Description, @ProcessType, @ExeFullPath, @ExeParameters); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString,
                new SqlParameter("@Id", Button.Id),
                new SqlParameter("@ProgramName", Button.ProgramName ?? ""),
                new SqlParameter("@ProgramSectionName", Button.ProgramSectionName ?? ""),
                new SqlParameter("@Prompt", Button.Prompt ?? ""),
                new SqlParameter("@Description", (object)Button.Description ?? DBNull.Value),
                new SqlParameter("@ProcessType", (int)Button.ProcessType),
                new SqlParameter("@ExeFullPath", (object)Button.ExeFullPath ?? DBNull.Value),
                new SqlParameter("@ExeParameters", (object)Button.ExeParameters ?? DBNull.Value)).Rows[0]["Id"];
            // The Id comes from the single row the batch selects.
            return Convert.ToInt32(Id);
        }
    }
}
