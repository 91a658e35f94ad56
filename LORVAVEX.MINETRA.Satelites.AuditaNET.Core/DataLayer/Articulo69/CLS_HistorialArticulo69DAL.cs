using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
    /// <summary>
    /// The logs of article 69 and 69-B: the verifications against the SAT's lists
    /// (HistorialVerificacionArticulo69) and the changes of investigation status
    /// (HistorialEstatusInvestigacionArticulo69); and the statuses an RFC may be given
    /// (EstatusInvestigacion).
    /// </summary>
    public class CLS_HistorialArticulo69DAL
    {
        public const string BookVerificacion = "HistorialVerificacionArticulo69";
        public const string BookEstatus = "HistorialEstatusInvestigacionArticulo69";
        public const string BookCatalogoEstatus = "EstatusInvestigacion";

        public string ConnectionString { get; set; }

        public CLS_HistorialArticulo69DAL()
        {
            // Without CONFIG, ConnectionString stays null until the caller sets it.
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// A null value is stored as an empty string.
        /// </summary>
        private static CLS_FieldValues Text(string Name, string Value) { return new CLS_FieldValues(Name, Value ?? string.Empty, ModEnums.FieldType.Text); }
        /// <summary>
        /// Invariant culture keeps the decimal point a dot whatever the thread culture: 1234.5 is
        /// written as "1234.5", never "1234,5".
        /// </summary>
        private static CLS_FieldValues Number(string Name, double Value) { return new CLS_FieldValues(Name, Value.ToString(System.Globalization.CultureInfo.InvariantCulture), ModEnums.FieldType.Number); }
        /// <summary>
        /// Formatted with the current culture's default DateTime format.
        /// </summary>
        private static CLS_FieldValues Date(string Name, DateTime Value) { return new CLS_FieldValues(Name, Value.ToString(), ModEnums.FieldType.Date); }

        public int Insert(CLS_HistorialVerificacionArticulo69Info Info)
        {
            // Column names, TotalVericacion included, must match the book's fields exactly as
            // spelled.
            return Functions.InsertinBook(BookVerificacion, new List<CLS_FieldValues>
            {
                Text("Articulo", Info.Articulo), Text("Accion", Info.Accion), Date("FechaVerificacion", Info.FechaVerificacion),
                Number("TotalVericacion", Info.TotalVericacion), Number("CantidadEncontrados", Info.CantidadEncontrados),
                Number("CantidadRFCClientes", Info.CantidadRFCClientes), Number("CantidadRFCProveedores", Info.CantidadRFCProveedores),
                Number("TotalComprobantes", Info.TotalComprobantes), Number("TotalComprobantesClientes", Info.TotalComprobantesClientes),
                Number("TotalComprobantesProveedores", Info.TotalComprobantesProveedores), Number("MontoTotalFacturas", Info.MontoTotalFacturas),
                Number("MontoTotalClientes", Info.MontoTotalClientes), Number("MontoTotalProveedores", Info.MontoTotalProveedores), Text("Message", Info.Message)
            }, null, ConnectionString);
        }

        /// <summary>
        /// The last verification of that article ("69", "69B"); null when there is none.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69Info GetLast(string Articulo)
        {
            // Resolved on every call, and throws when the book is not registered.
            string Table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookVerificacion);
            if (string.IsNullOrWhiteSpace(Table))
                throw new Exception(string.Format("No existe el libro {0}.", BookVerificacion));
            // Newest FechaVerificacion first, with NUM_DOC breaking ties between equal dates. A
            // null Articulo is searched as an empty string.
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 * FROM [{0}] WHERE NUM_DOC > 0 AND Articulo = @Articulo ORDER BY FechaVerificacion DESC, NUM_DOC DESC", Table),
                ConnectionString, new SqlParameter("@Articulo", Articulo ?? ""));
            if (Result.Rows.Count == 0)
                return null;
            DataRow Row = Result.Rows[0];
            // Null numeric columns read as 0. The int casts truncate, so 12.9 becomes 12.
            Func<string, double> Value = Column => Row[Column] == DBNull.Value ? 0 : Convert.ToDouble(Row[Column]);
            return new CLS_HistorialVerificacionArticulo69Info
            {
                Id = Convert.ToInt32(Row["NUM_DOC"]),
                Articulo = Convert.ToString(Row["Articulo"]),
                Accion = Convert.ToString(Row["Accion"]),
                FechaVerificacion = Row["FechaVerificacion"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(Row["FechaVerificacion"]),
                TotalVericacion = (int)Value("TotalVericacion"),
                CantidadEncontrados = (int)Value("CantidadEncontrados"),
                CantidadRFCClientes = (int)Value("CantidadRFCClientes"),
                CantidadRFCProveedores = (int)Value("CantidadRFCProveedores"),
                TotalComprobantes = (int)Value("TotalComprobantes"),
                TotalComprobantesClientes = (int)Value("TotalComprobantesClientes"),
                TotalComprobantesProveedores = (int)Value("TotalComprobantesProveedores"),
                MontoTotalFacturas = Value("MontoTotalFacturas"),
                MontoTotalClientes = Value("MontoTotalClientes"),
                MontoTotalProveedores = Value("MontoTotalProveedores"),
                Message = Convert.ToString(Row["Message"])
            };
        }

        public int Insert(CLS_HistorialEstatusInvestigacionArticulo69Info Info)
        {
            return Functions.InsertinBook(BookEstatus, new List<CLS_FieldValues>
            {
                Text("RFC", Info.RFC), Text("Tipo", Info.Tipo), Text("Origen", Info.Origen), Text("Estatus", Info.Estatus),
                Text("Comentarios", Info.Comentarios), Date("FechaModificacionEstatus", Info.FechaModificacionEstatus)
            }, null, ConnectionString);
        }

        /// <summary>
        /// The statuses of the catalogue (Id, Estatus), in their order.
        /// </summary>
        public DataTable GetEstatusInvestigacion()
        {
            string Table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookCatalogoEstatus);
            if (string.IsNullOrWhiteSpace(Table))
                throw new Exception(string.Format("No existe el libro {0}.", BookCatalogoEstatus));
            // Only documents with NUM_DOC > 0, sorted by NUM_DOC, which is exposed as Id.
            return SqlHelper.ExecuteDatatable(string.Format("SELECT NUM_DOC AS Id, Estatus FROM [{0}] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", Table), ConnectionString);
        }
    }
}
