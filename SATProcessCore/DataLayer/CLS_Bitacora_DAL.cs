/*
 * Keeps each day's log in one XML file that is rewritten in full on every save. Save reads the
 * day's rows through Load, drops any row with the same IdInterno, appends the new row and writes
 * the whole table back with its schema. Load rebuilds the table from that file, or returns it
 * empty. A static lock shared by all instances serializes these reads and writes within the
 * process. CreateTable supplies the column layout that both methods start from.
 */
using System;
using System.Data;
using System.IO;
using SATProcessCore.EntityObjects;
using SATProcessCore.Global;

namespace SATProcessCore.DataLayer
{
    /// <summary>
    /// The log of the service's scheduled tasks: one XML file per day in TEMP\BITACORA under the
    /// application folder, one row per header ("Encabezado") or project detail ("Detalle").
    /// </summary>
    public class CLS_Bitacora_DAL
    {
        /// <summary>
        /// Being static, the lock is shared by every instance in the process. C# locks are
        /// reentrant, so Save can call Load while already holding it without deadlocking.
        /// </summary>
        private static readonly object FileLock = new object();
        /// <summary>
        /// The folder is resolved from the application's base directory, not the current working
        /// directory.
        /// </summary>
        private readonly string _BitacoraPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP", "BITACORA");

        public string GetFileName(DateTime ExecutionDate)
        {
            // Only the date part is formatted, so every entry with the same calendar day lands in
            // the same file whatever its time.
            return Path.Combine(_BitacoraPath, ExecutionDate.ToString("yyyyMMdd") + ".xml");
        }

        /// <summary>
        /// The rows of the day; an empty table when nothing was logged that day. Read under the lock of
        /// Save, which rewrites the whole file.
        /// </summary>
        public DataTable Load(DateTime ExecutionDate)
        {
            // The table is built before the file check, so a day with no file still returns the
            // full column layout with no rows.
            DataTable Table = CreateTable();
            string fileName = GetFileName(ExecutionDate);
            lock (FileLock)
            {
                if (File.Exists(fileName))
                {
                    // The file is read as text and parsed from a reader. Its embedded schema comes
                    // from Save's WriteSchema.
                    using (StringReader Rd = new StringReader(Funciones.FileReadAllText(fileName)))
                        Table.ReadXml(Rd);
                }
            }
            // A fresh table is built on each call, so callers never share rows with one another or
            // with the file.
            return Table;
        }

        /// <summary>
        /// Writes the entry under its IdInterno, replacing the row saved before under the same one,
        /// so a header saved when the task starts is updated when it ends.
        /// </summary>
        public void Save(CLS_Bitacora_Info BitacoraInfo)
        {
            try
            {
                lock (FileLock)
                {
                    // Load takes the same lock again, which makes the read, the replacement and
                    // the write one step against other savers in this process.
                    DataTable Table = Load(BitacoraInfo.ExecutionDate);
                    // Doubling apostrophes keeps the filter expression valid; for example, an
                    // IdInterno of a'b becomes 'a''b'. Every matching row is removed, so
                    // duplicates collapse into the single new row.
                    foreach (DataRow Old in Table.Select($"{CLS_Bitacora_Info.FielName.IdInterno} = '{BitacoraInfo.IdInterno.Replace("'", "''")}'"))
                        Table.Rows.Remove(Old);

                    DataRow Row = Table.NewRow();
                    Row[CLS_Bitacora_Info.FielName.IdInterno] = BitacoraInfo.IdInterno;
                    // The cast to object lets ?? fall back to DBNull.Value, the DataTable marker
                    // for an empty cell.
                    Row[CLS_Bitacora_Info.FielName.ScheduledTaskKey] = (object)BitacoraInfo.ScheduledTaskKey ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.TaskKey] = (object)BitacoraInfo.TaskKey ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.GroupName] = (object)BitacoraInfo.GroupName ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.Description] = (object)BitacoraInfo.Description ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.Periodicity] = (object)BitacoraInfo.Periodicity ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.ExecutionDate] = BitacoraInfo.ExecutionDate;
                    Row[CLS_Bitacora_Info.FielName.Status] = (object)BitacoraInfo.Status ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.Success] = BitacoraInfo.Success;
                    Row[CLS_Bitacora_Info.FielName.Message] = (object)BitacoraInfo.Message ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.ExecutionKey] = (object)BitacoraInfo.ExecutionKey ?? DBNull.Value;
                    Row[CLS_Bitacora_Info.FielName.AttemptNumber] = BitacoraInfo.AttemptNumber;
                    Row[CLS_Bitacora_Info.FielName.StatusId] = BitacoraInfo.StatusId;
                    Row[CLS_Bitacora_Info.FielName.IdProject] = BitacoraInfo.IdProject;
                    Row[CLS_Bitacora_Info.FielName.ProyectName] = (object)BitacoraInfo.ProyectName ?? DBNull.Value;
                    Table.Rows.Add(Row);

                    // CreateDirectory does nothing when the folder already exists, and it makes
                    // the first save of a fresh install work.
                    Directory.CreateDirectory(_BitacoraPath);
                    using (StringWriter Wr = new StringWriter())
                    {
                        // The schema is written alongside the rows, so the column types travel
                        // with the file.
                        Table.WriteXml(Wr, XmlWriteMode.WriteSchema);
                        // The whole file is replaced with the updated table, not appended to.
                        Funciones.FileWriteAllText(GetFileName(BitacoraInfo.ExecutionDate), Wr.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The wrapper prefixes the method name to the message and keeps the original error
                // as its inner exception.
                throw new Exception("Save: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// ExecutionDate is typed DateTime, Success is bool, and AttemptNumber, StatusId and
        /// IdProject are int. Every other column is a string.
        /// </summary>
        private static DataTable CreateTable()
        {
            DataTable Table = new DataTable("Bitacora");
            Table.Columns.Add(CLS_Bitacora_Info.FielName.IdInterno, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.ScheduledTaskKey, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.TaskKey, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.GroupName, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.Description, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.Periodicity, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.ExecutionDate, typeof(DateTime));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.Status, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.Success, typeof(bool));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.Message, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.ExecutionKey, typeof(string));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.AttemptNumber, typeof(int));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.StatusId, typeof(int));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.IdProject, typeof(int));
            Table.Columns.Add(CLS_Bitacora_Info.FielName.ProyectName, typeof(string));
            return Table;
        }
    }
}
