using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ConnectorSATCore.EntityObjects.Interfaces;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.DataLayer;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataAccessLayer.SATWSProcess
{
    /// <summary>
    /// Acceso a datos del book SATProcessVerification: la respuesta del SAT a cada verificación (un
    /// documento por IdSolicitud) y sus paquetes, una partida por paquete en SATProcessVerificationDET.
    /// </summary>
    public class CLS_Verificacion_DAL
    {
        public const string BookName = "SATProcessVerification";
        /// <summary>
        /// In seconds, as SqlCommand.CommandTimeout and the SqlHelper calls receive it: 999 s is
        /// about 16.6 minutes.
        /// </summary>
        private const int TimeOut = 999;

        public string ConnectionString { get; set; }
        public CLS_SQLFunctions SQLFunctions;
        private readonly CLS_MAESTRA MaestraDAL;
        /// <summary>
        /// Per instance: it serializes Insert, Update and Purge only within one object, and
        /// separate instances do not share it.
        /// </summary>
        private readonly object LockObject = new object();

        public CLS_Verificacion_DAL(string ConnectionString = "")
        {
            // An empty or whitespace argument falls back to the system connection string.
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
            MaestraDAL = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
            SQLFunctions = new CLS_SQLFunctions(this.ConnectionString);
        }

        private string HeaderTableName
        {
            get
            {
                // Looked up in the master on every access, and throws when the book is not
                // registered.
                string name = MaestraDAL.GetHeaderTableName(BookName);
                if (string.IsNullOrWhiteSpace(name)) throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
                return name;
            }
        }

        private string DetailTableName
        {
            get
            {
                string name = MaestraDAL.GetDetailTableName(BookName);
                if (string.IsNullOrWhiteSpace(name)) throw new Exception(string.Format("No encontré la tabla de detalle del book [{0}].", BookName));
                return name;
            }
        }

        public int Insert(CLS_VerificacionInfo VerificacionInfo)
        {
            try
            {
                lock (LockObject)
                {
                    if (VerificacionInfo == null) throw new Exception("No se recibio parametro para agregar.");
                    // The header goes first because the package rows are keyed on the NUM_DOC it
                    // returns. The number is also written back to the caller's object.
                    int numDoc = Functions.InsertinBook(BookName, GetFields(VerificacionInfo), null, ConnectionString);
                    VerificacionInfo.Id = numDoc;
                    SavePackages(numDoc, VerificacionInfo.Paquetes);
                    return numDoc;
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("Insert: {0}", E.Message));
            }
        }

        public int Update(CLS_VerificacionInfo VerificacionInfo)
        {
            try
            {
                lock (LockObject)
                {
                    if (VerificacionInfo == null) throw new Exception("El objeto no puede ser nulo.");
                    int result = Functions.UpdateinBook(BookName, GetFields(VerificacionInfo), null, VerificacionInfo.Id, ConnectionString);
                    // Packages missing from the list stay in the detail table, because
                    // SavePackages only inserts or updates.
                    SavePackages(VerificacionInfo.Id, VerificacionInfo.Paquetes);
                    return result;
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("Update: {0}", E.Message));
            }
        }

        private static List<CLS_FieldValues> GetFields(CLS_VerificacionInfo VerificacionInfo)
        {
            // Numeric columns are sent as text with FieldType.Number. EstatusAuditaNET is stored
            // as the enum's integer value.
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues("IdSolicitud", VerificacionInfo.IdSolicitud),
                new CLS_FieldValues("RFCSolicitante", VerificacionInfo.RFCSolicitante),
                new CLS_FieldValues("IdsPaquete", VerificacionInfo.IdsPaquete),
                new CLS_FieldValues("NumeroCFDIs", VerificacionInfo.NumeroCFDIs.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues("EstadoSolicitud", VerificacionInfo.EstadoSolicitud),
                new CLS_FieldValues("CodigoEstadoSolicitud", VerificacionInfo.CodigoEstadoSolicitud),
                new CLS_FieldValues("CodEstatus", VerificacionInfo.CodEstatus),
                new CLS_FieldValues("Mensaje", VerificacionInfo.Mensaje),
                new CLS_FieldValues("EstatusAuditaNET", ((int)VerificacionInfo.EstatusAuditaNET).ToString(), ModEnums.FieldType.Number)
            };
        }

        /// <summary>
        /// Una partida por paquete del documento: agrega los paquetes nuevos y actualiza el estado de
        /// descarga de los que ya tiene.
        /// </summary>
        private void SavePackages(int NumDoc, List<IPaquete> Paquetes)
        {
            // Nothing is written until the document has a number above zero. A null list is
            // skipped, but an empty list still resolves the table and opens a connection.
            if (NumDoc <= 0 || Paquetes == null) return;
            // Resolved once before the loop rather than once per package.
            string detailTable = DetailTableName;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                foreach (IPaquete paquete in Paquetes)
                {
                    // Other IPaquete implementations are copied into a CLS_PaqueteInfo to read
                    // IdPaquete, Downloaded and Message.
                    CLS_PaqueteInfo info = paquete as CLS_PaqueteInfo ?? new CLS_PaqueteInfo(paquete);
                    // Upsert keyed on (NUM_DOC, IdPaquete), so saving the same package again
                    // updates Downloaded and Message instead of adding a row. With a null
                    // IdPaquete the equality never matches under default ANSI null handling, so
                    // every save inserts another row.
                    string sql = string.Format("IF EXISTS (SELECT 1 FROM [{0}] WHERE NUM_DOC = @NUM_DOC AND IdPaquete = @IdPaquete) " +
                        "UPDATE [{0}] SET Downloaded = @Downloaded, Message = @Message WHERE NUM_DOC = @NUM_DOC AND IdPaquete = @IdPaquete " +
                        "ELSE INSERT INTO [{0}] (NUM_DOC, IdPaquete, Downloaded, Message) VALUES (@NUM_DOC, @IdPaquete, @Downloaded, @Message)", detailTable);
                    using (SqlCommand command = new SqlCommand(sql, connection) { CommandTimeout = TimeOut })
                    {
                        command.Parameters.AddWithValue("@NUM_DOC", NumDoc);
                        command.Parameters.AddWithValue("@IdPaquete", (object)info.IdPaquete ?? DBNull.Value);
                        command.Parameters.AddWithValue("@Downloaded", info.Downloaded);
                        command.Parameters.AddWithValue("@Message", (object)info.Message ?? DBNull.Value);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        public CLS_VerificacionInfo GetEntityObject(long Id)
        {
            // Matches the exact NUM_DOC without the NUM_DOC > 0 condition used by the queries
            // below. Returns null when there is no row.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC = @Id", HeaderTableName), ConnectionString, new SqlParameter("@Id", Id));
            return table.Rows.Count > 0 ? GetEntityObject(table.Rows[0]) : null;
        }

        /// <summary>
        /// El documento con sus paquetes; Paquetes queda vacío (no nulo) cuando no tiene.
        /// </summary>
        public CLS_VerificacionInfo GetEntityObject(DataRow Row)
        {
            if (Row == null) throw new ArgumentNullException("Row", "El Valor del registro especificado está vacio.");
            var info = new CLS_VerificacionInfo
            {
                Id = Convert.ToInt32(Row["NUM_DOC"]),
                IdSolicitud = Row["IdSolicitud"] as string,
                RFCSolicitante = Row["RFCSolicitante"] as string,
                IdsPaquete = Row["IdsPaquete"] as string,
                NumeroCFDIs = Row["NumeroCFDIs"] == DBNull.Value ? 0 : Convert.ToInt32(Row["NumeroCFDIs"]),
                EstadoSolicitud = Row["EstadoSolicitud"] as string,
                CodigoEstadoSolicitud = Row["CodigoEstadoSolicitud"] as string,
                CodEstatus = Row["CodEstatus"] as string,
                Mensaje = Row["Mensaje"] as string,
                Status = Row["EstatusAuditaNET"] == DBNull.Value ? 0 : Convert.ToInt32(Row["EstatusAuditaNET"]),
                Paquetes = new List<IPaquete>()
            };
            // One extra query per document to load its packages.
            DataTable detail = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT IdPaquete, Downloaded, Message FROM [{0}] WHERE NUM_DOC = @NUM_DOC", DetailTableName), ConnectionString, new SqlParameter("@NUM_DOC", info.Id));
            foreach (DataRow row in detail.Rows)
            {
                info.Paquetes.Add(new CLS_PaqueteInfo
                {
                    IdPaquete = row["IdPaquete"] as string,
                    Downloaded = row["Downloaded"] != DBNull.Value && Convert.ToBoolean(row["Downloaded"]),
                    Message = row["Message"] as string
                });
            }
            return info;
        }

        /// <summary>
        /// El documento vigente (NUM_DOC > 0) más reciente que cumple el filtro (condición SQL); null
        /// si no hay.
        /// </summary>
        public CLS_VerificacionInfo GetEntityObjectByFilter(string filter)
        {
            // The filter is inserted as raw SQL text, so it must be a valid condition. The
            // parentheses keep an OR inside it from escaping the NUM_DOC > 0 test. When several
            // documents match, the highest NUM_DOC wins.
            DataTable table = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 * FROM [{0}] WHERE NUM_DOC > 0 AND ({1}) ORDER BY NUM_DOC DESC", HeaderTableName, filter), ConnectionString, TimeOut);
            return table.Rows.Count > 0 ? GetEntityObject(table.Rows[0]) : null;
        }

        public CLS_VerificacionInfo GetVerificacionbyIdSolicitudSAT(string IdSolicitud)
        {
            // A null IdSolicitud is sent as DBNull, which never matches with "=", so the result is
            // null.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 * FROM [{0}] WHERE NUM_DOC > 0 AND IdSolicitud = @IdSolicitud ORDER BY NUM_DOC DESC", HeaderTableName), ConnectionString, new SqlParameter("@IdSolicitud", (object)IdSolicitud ?? DBNull.Value));
            return table.Rows.Count > 0 ? GetEntityObject(table.Rows[0]) : null;
        }

        /// <summary>
        /// Amplía las columnas de texto largo a la longitud que define la plantilla del book
        /// (IdsPaquete 4000 y Mensaje 1000; IdPaquete 400 y Message 1000 en las partidas).
        /// </summary>
        public void AlterFieldsBySQL()
        {
            // Every column stays NULL-able after the change.
            SqlHelper.ExecuteNonQuery(string.Format("ALTER TABLE [{0}] ALTER COLUMN IdsPaquete VARCHAR(4000) NULL; ALTER TABLE [{0}] ALTER COLUMN Mensaje VARCHAR(1000) NULL; " +
                "ALTER TABLE [{1}] ALTER COLUMN IdPaquete VARCHAR(400) NULL; ALTER TABLE [{1}] ALTER COLUMN Message VARCHAR(1000) NULL;", HeaderTableName, DetailTableName), ConnectionString, TimeOut);
        }

        /// <summary>
        /// Borra la verificación de la solicitud SAT con sus paquetes. Devuelve los documentos borrados.
        /// </summary>
        public int Purge(string requestId)
        {
            lock (LockObject)
            {
                // Detail rows go first, because the join needs the header rows to find them.
                // @@ROWCOUNT follows the header DELETE, so the count covers documents only. A null
                // requestId matches nothing and returns 0.
                string sql = string.Format("DELETE D FROM [{1}] D INNER JOIN [{0}] H ON D.NUM_DOC = H.NUM_DOC WHERE H.IdSolicitud = @IdSolicitud; " +
                    "DELETE FROM [{0}] WHERE IdSolicitud = @IdSolicitud; SELECT @@ROWCOUNT;", HeaderTableName, DetailTableName);
                DataTable table = SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString, new SqlParameter("@IdSolicitud", (object)requestId ?? DBNull.Value));
                return table.Rows.Count > 0 ? Convert.ToInt32(table.Rows[0][0]) : 0;
            }
        }
    }
}
