using System;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.PROCNASA.Classes;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    /// <summary>
    /// Writes the system log (dbBITACORA of the Estuder database): when, what, who, from which
    /// product (GLOBAL.SateliteProductName) and which screen or process.
    /// </summary>
    public class CLS_Bitacora
    {
        public const string TableName = "dbBITACORA";

        public string ConnectionString { get; set; }

        public CLS_Bitacora()
        {
            // Without CONFIG, ConnectionString stays null, and Push can't open a connection until
            // the caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null) ConnectionString = PROCNASA.GLOBAL.CONFIG.EstuderConnectionString;
        }

        /// <summary>
        /// Only the six basic columns are written; ELEMBITA, NOMELEMBITA and REPOBITA are left out
        /// of the INSERT.
        /// </summary>
        public void PushBitacora(CLS_USUARIO Usuario, CLS_BitacoraInfo.eType Tipo, string Descripcion, string Forma)
        {
            Push(NewInfo(Usuario, Tipo, Descripcion, Forma), false);
        }

        /// <summary>
        /// Also records the element of the screen (report, button, option) the entry was made
        /// from, its name and the report the screen shows.
        /// </summary>
        public void PushBitacora(CLS_USUARIO Usuario, CLS_BitacoraInfo.eType Tipo, string Descripcion, string Forma, CLS_OptionTypeInfo.eMinetraElement Elemento, string NombreElemento, string Reporte)
        {
            // Element fields are set after the common ones, and null names and reports are stored
            // as "".
            CLS_BitacoraInfo Info = NewInfo(Usuario, Tipo, Descripcion, Forma);
            Info.Elemento = Elemento;
            Info.NombreElemento = NombreElemento ?? string.Empty;
            Info.Reporte = Reporte ?? string.Empty;
            Push(Info, true);
        }

        /// <summary>
        /// The user is the Login, then the Iniciales, and "" for a null user. Module and form are
        /// upper-cased with the invariant culture, so they come out the same on any machine
        /// culture. Descripcion is kept as given; Push turns null into "".
        /// </summary>
        private static CLS_BitacoraInfo NewInfo(CLS_USUARIO Usuario, CLS_BitacoraInfo.eType Tipo, string Descripcion, string Forma)
        {
            return new CLS_BitacoraInfo
            {
                Fecha = DateTime.Now,
                Tipo = Tipo,
                Descripcion = Descripcion,
                Usuario = Usuario?.Login ?? Usuario?.Iniciales ?? string.Empty,
                Modulo = (PROCNASA.GLOBAL.SateliteProductName ?? string.Empty).ToUpperInvariant(),
                Forma = (Forma ?? string.Empty).ToUpperInvariant()
            };
        }

        private void Push(CLS_BitacoraInfo Info, bool WithElement)
        {
            // Each statement's column list must match the parameters added below, and the element
            // parameters are added only when WithElement.
            string Sql = WithElement
                ? "INSERT INTO " + TableName + " (FHABITA, TIPOBITA, DESCBITA, USRNAMEBITA, MODUBITA, FORMBITA, ELEMBITA, NOMELEMBITA, REPOBITA) VALUES (@Fecha, @Tipo, @Descripcion, @Usuario, @Modulo, @Forma, @Elemento, @NombreElemento, @Reporte)"
                : "INSERT INTO " + TableName + " (FHABITA, TIPOBITA, DESCBITA, USRNAMEBITA, MODUBITA, FORMBITA) VALUES (@Fecha, @Tipo, @Descripcion, @Usuario, @Modulo, @Forma)";
            // Each entry opens and disposes its own connection.
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(Sql, connection))
            {
                command.Parameters.AddWithValue("@Fecha", Info.Fecha);
                // Enums are stored as their int values, so renumbering eType changes the meaning
                // of rows already written.
                command.Parameters.AddWithValue("@Tipo", (int)Info.Tipo);
                command.Parameters.AddWithValue("@Descripcion", Info.Descripcion ?? string.Empty);
                command.Parameters.AddWithValue("@Usuario", Info.Usuario);
                command.Parameters.AddWithValue("@Modulo", Info.Modulo);
                command.Parameters.AddWithValue("@Forma", Info.Forma);
                if (WithElement)
                {
                    // The same applies to eMinetraElement.
                    command.Parameters.AddWithValue("@Elemento", (int)Info.Elemento);
                    command.Parameters.AddWithValue("@NombreElemento", Info.NombreElemento);
                    command.Parameters.AddWithValue("@Reporte", Info.Reporte);
                }
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
