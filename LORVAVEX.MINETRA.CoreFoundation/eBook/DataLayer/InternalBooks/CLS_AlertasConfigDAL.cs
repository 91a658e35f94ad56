using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks
{
    /// <summary>
    /// The alerts of the eBook database (dbalertasconfig).
    /// </summary>
    public class CLS_AlertasConfigDAL
    {
        public string ConnectionString { get; set; }

        public CLS_AlertasConfigDAL()
        {
            // The connection string stays null unless the global configuration has one, or the
            // caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CLS_AlertasConfigInfo GetEntityObject(string Titulo)
        {
            // When several alerts share a title, the one with the lowest Id wins. A null title is
            // searched as "", which matches only empty titles. Save stores a null title as "" too,
            // so such an alert is found again.
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 Id, Titulo, Valor, Instrucciones, IdProceso, Activo FROM dbalertasconfig WHERE Titulo = @Titulo ORDER BY Id",
                ConnectionString, new SqlParameter("@Titulo", Titulo ?? ""));
            if (Table.Rows.Count == 0)
            {
                return null;
            }
            DataRow Row = Table.Rows[0];
            // NULL IdProceso and Activo read as 0.
            return new CLS_AlertasConfigInfo
            {
                Id = Convert.ToInt32(Row["Id"]),
                Titulo = Convert.ToString(Row["Titulo"]),
                Valor = Convert.ToString(Row["Valor"]),
                Instrucciones = Convert.ToString(Row["Instrucciones"]),
                IdProceso = Row["IdProceso"] == DBNull.Value ? 0 : Convert.ToInt32(Row["IdProceso"]),
                Activo = Row["Activo"] == DBNull.Value ? 0 : Convert.ToInt32(Row["Activo"])
            };
        }

        /// <summary>
        /// Adds the alert (Id 0) or replaces it; returns its Id.
        /// </summary>
        public int Save(CLS_AlertasConfigInfo Alerta)
        {
            // An Id above 0 updates, and SELECT @Id echoes that Id even when no row matched.
            // Otherwise the row is inserted and the new identity returned. The Id is not written
            // back to Alerta.
            object Id = SqlHelper.ExecuteDatatableWithParameters(Alerta.Id > 0
                    ? "UPDATE dbalertasconfig SET Titulo = @Titulo, Valor = @Valor, Instrucciones = @Instrucciones, IdProceso = @IdProceso, Activo = @Activo WHERE Id = @Id; SELECT @Id AS Id;"
                    : "INSERT INTO dbalertasconfig (Titulo, Valor, Instrucciones, IdProceso, Activo) VALUES (@Titulo, @Valor, @Instrucciones, @IdProceso, @Activo); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString,
                new SqlParameter("@Id", Alerta.Id),
                new SqlParameter("@Titulo", Alerta.Titulo ?? ""),
                new SqlParameter("@Valor", (object)Alerta.Valor ?? DBNull.Value),
                new SqlParameter("@Instrucciones", (object)Alerta.Instrucciones ?? DBNull.Value),
                new SqlParameter("@IdProceso", Alerta.IdProceso),
                new SqlParameter("@Activo", Alerta.Activo)).Rows[0]["Id"];
            return Convert.ToInt32(Id);
        }
    }
}
