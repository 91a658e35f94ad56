using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Properties;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    /// <summary>
    /// Rutas del motor de solicitudes (book rutasolicitudes): qué acción sigue a cada estatus,
    /// resuelta por el procedimiento usp_GetNextStep.
    /// </summary>
    public class CLS_rutasolicitudesDAL
    {
        public const string BookName = "rutasolicitudes";
        private const string ProcedureName = "usp_GetNextStep";
        public string ConnectionString { get; set; }

        public CLS_rutasolicitudesDAL(string ConnectionString = "")
        {
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
        }

        /// <summary>
        /// La acción (columna accion) que usp_GetNextStep da a la solicitud en su estatus actual;
        /// Nada cuando no da ninguna.
        /// </summary>
        public Acciones GetNextStep(CLS_SolicitudInfo SolicitudInfo)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("EXEC " + ProcedureName + " @IdSolicitudUsuario, @IdSolicitud, @Estatus", ConnectionString,
                new SqlParameter("@IdSolicitudUsuario", (object)SolicitudInfo.IdSolicitudUsuario ?? DBNull.Value),
                new SqlParameter("@IdSolicitud", (object)SolicitudInfo.IdSolicitud ?? DBNull.Value),
                new SqlParameter("@Estatus", (int)SolicitudInfo.EstatusAuditaNET));
            if (table.Rows.Count == 0 || table.Rows[0]["accion"] == DBNull.Value) return Acciones.Nada;
            return (Acciones)Convert.ToInt32(table.Rows[0]["accion"]);
        }

        /// <summary>
        /// Crea usp_GetNextStep con el script de los recursos, o lo actualiza cuando el instalado es
        /// distinto.
        /// </summary>
        public void CreateGetNextStep()
        {
            string spQuery = Resources.usp_GetNextStep;
            if (SqlHelper.StoreProcedureExists(ProcedureName, ConnectionString))
            {
                if (!SATProcessCore.Global.Funciones.StoredProcedureRequiresUpdate(ProcedureName, spQuery, ConnectionString)) return;
                spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            }
            SqlHelper.ExecuteNonQuery(spQuery, ConnectionString);
        }
    }
}
