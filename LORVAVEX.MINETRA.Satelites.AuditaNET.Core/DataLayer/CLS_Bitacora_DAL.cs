using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// AuditaNET's import log, book gBitacoraSAT (its columns end in SAT).
    /// </summary>
    public class CLS_Bitacora_DAL
    {
        public const string BookName = "gBitacoraSAT";

        public string ConnectionString { get; set; }

        public CLS_Bitacora_DAL()
        {
            // Without CONFIG, ConnectionString stays null until the caller sets it.
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Adds the entry; returns its NUM_DOC.
        /// </summary>
        public int Insert(CLS_BitacoraInfo BitacoraInfo)
        {
            List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>
            {
                new CLS_FieldValues("IdgMaestraSAT", BitacoraInfo.IdgMaestra.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues("FileNameSAT", BitacoraInfo.FileName, ModEnums.FieldType.String),
                new CLS_FieldValues("FullFileNameSAT", BitacoraInfo.FullFileName, ModEnums.FieldType.String),
                new CLS_FieldValues("XMLSAT", BitacoraInfo.XML, ModEnums.FieldType.String),
                new CLS_FieldValues("OrigenSAT", BitacoraInfo.Origen, ModEnums.FieldType.String),
                new CLS_FieldValues("EventoSAT", BitacoraInfo.Evento, ModEnums.FieldType.String),
                new CLS_FieldValues("MessageSAT", BitacoraInfo.Message, ModEnums.FieldType.String),
                new CLS_FieldValues("FechaImportacionSAT", BitacoraInfo.FechaImportacion.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues("FechaDeEventoSAT", BitacoraInfo.FechaDeEvento.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues("UsuarioSAT", BitacoraInfo.Usuario, ModEnums.FieldType.String)
            };
            return Functions.InsertinBook(BookName, FieldValues, null, ConnectionString);
        }

        /// <summary>
        /// The header table of a log book (gBitacoraSAT, or Guardata's gBitacora), bracketed.
        /// </summary>
        public string Table(string Book)
        {
            string Name = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(Name))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            // Returned already bracketed, so callers format it in without adding brackets.
            return "[" + Name + "]";
        }

        /// <summary>
        /// The entry with that NUM_DOC; null when there is none.
        /// </summary>
        public CLS_BitacoraInfo GetEntityObject(int Id)
        {
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 * FROM {0} WHERE NUM_DOC = @Id", this.Table(BookName)), ConnectionString, new SqlParameter("@Id", Id));
            if (Table.Rows.Count == 0)
                return null;
            DataRow Row = Table.Rows[0];
            // A missing column or a null value gives an empty string or DateTime.MinValue, so
            // older tables lacking a column still load.
            Func<string, string> Text = Column => Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Convert.ToString(Row[Column]) : string.Empty;
            Func<string, DateTime> Date = Column => Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Convert.ToDateTime(Row[Column]) : DateTime.MinValue;
            int IdgMaestra;
            // Text that still fails to parse, or is empty, leaves IdgMaestra at 0.
            int.TryParse(Text("IdgMaestraSAT").Split('.')[0], out IdgMaestra);
            return new CLS_BitacoraInfo
            {
                Id = Id,
                IdgMaestra = IdgMaestra,
                FileName = Text("FileNameSAT"),
                FullFileName = Text("FullFileNameSAT"),
                XML = Text("XMLSAT"),
                Origen = Text("OrigenSAT"),
                Evento = Text("EventoSAT"),
                Message = Text("MessageSAT"),
                FechaImportacion = Date("FechaImportacionSAT"),
                FechaDeEvento = Date("FechaDeEventoSAT"),
                Usuario = Text("UsuarioSAT")
            };
        }

        /// <summary>
        /// How many entries were logged before that date.
        /// </summary>
        public int CountOldRegisters(DateTime ToDate)
        {
            // Strictly before ToDate, so entries dated exactly ToDate are not counted. NUM_DOC 0
            // and below are excluded.
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT COUNT(*) FROM {0} WHERE NUM_DOC > 0 AND FechaDeEventoSAT < @ToDate", Table(BookName)),
                ConnectionString, new SqlParameter("@ToDate", ToDate));
            return Convert.ToInt32(Result.Rows[0][0]);
        }

        /// <summary>
        /// Removes the entries logged before that date; returns how many.
        /// </summary>
        public int DeleteOldRegisters(DateTime ToDate)
        {
            // Same condition as CountOldRegisters, so both report the same set. @@ROWCOUNT right
            // after the DELETE gives the number removed.
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("DELETE FROM {0} WHERE NUM_DOC > 0 AND FechaDeEventoSAT < @ToDate; SELECT @@ROWCOUNT;", Table(BookName)),
                ConnectionString, new SqlParameter("@ToDate", ToDate));
            return Convert.ToInt32(Result.Rows[0][0]);
        }

        /// <summary>
        /// What the log's table takes in the database (sp_spaceused: name, rows, reserved, data,
        /// index_size, unused, sizes as "n KB").
        /// </summary>
        public DataTable SpaceUsed()
        {
            // sp_spaceused receives the bracketed name from Table, which it accepts as an object
            // name.
            return SqlHelper.ExecuteDatatableWithParameters("EXEC sp_spaceused @Table", ConnectionString, new SqlParameter("@Table", Table(BookName)));
        }
    }
}
