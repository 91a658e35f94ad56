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
            if (PROCNASA.GLOBAL.CONFIG != null) ConnectionString = PROCNASA.GLOBAL.CONFIG.EstuderConnectionString;
        }

        public void PushBitacora(CLS_USUARIO Usuario, CLS_BitacoraInfo.eType Tipo, string Descripcion, string Forma)
        {
            CLS_BitacoraInfo Info = new CLS_BitacoraInfo
            {
                Fecha = DateTime.Now,
                Tipo = Tipo,
                Descripcion = Descripcion,
                Usuario = Usuario?.Login ?? Usuario?.Iniciales ?? string.Empty,
                Modulo = (PROCNASA.GLOBAL.SateliteProductName ?? string.Empty).ToUpperInvariant(),
                Forma = (Forma ?? string.Empty).ToUpperInvariant()
            };
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand("INSERT INTO " + TableName + " (FHABITA, TIPOBITA, DESCBITA, USRNAMEBITA, MODUBITA, FORMBITA) VALUES (@Fecha, @Tipo, @Descripcion, @Usuario, @Modulo, @Forma)", connection))
            {
                command.Parameters.AddWithValue("@Fecha", Info.Fecha);
                command.Parameters.AddWithValue("@Tipo", (int)Info.Tipo);
                command.Parameters.AddWithValue("@Descripcion", Info.Descripcion ?? string.Empty);
                command.Parameters.AddWithValue("@Usuario", Info.Usuario);
                command.Parameters.AddWithValue("@Modulo", Info.Modulo);
                command.Parameters.AddWithValue("@Forma", Info.Forma);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
