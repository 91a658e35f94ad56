/*
 * Manages user download requests (SolicitudUsuario records) through a data-access object that
 * holds both the project and the central connection strings, plus a permissions service that turns
 * a user's initials into the projects they can reach. Grid imports, per-project report merges and
 * progress calculations read request rows. They compare imported metadata counts with the expected
 * totals and write completed statuses back. The retry path loads a user request by its internal
 * id, picks a check, metadata or invoice retry from its flags, resets the linked SAT requests in
 * the project database, and stores the user request's new status through Save. Save retries on
 * timeouts, and the book-structure methods describe the record's fields as a template with a
 * version.
 */
using System.Threading;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.Permissions;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.Global;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    // The service's Funciones, which AuditaNET.Core's namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones would hide here.
    using Funciones = SATProcessCore.Global.Funciones;


    /// <summary>
    /// Provides access to the business logic for solicitudusuario.
    /// </summary>
    public class CLS_SolicitudUsuario_BAL
    {
        #region comunes
        /// <summary>
        /// Nombre del libro
        /// </summary>
        public const string BookName = "SolicitudUsuario";

        /// <summary>
        /// Most data operations of this class go through this DAL, and the two connection-string
        /// properties read and write its values, so setting them after construction redirects every
        /// later call made through this instance; CalcularPorcentajeDescargaBySolicitud and the
        /// static UpdateTipoSolicitud build or use other connections instead.
        /// </summary>
        private CLS_SolicitudUsuario_DAL SolicitudUsuarioDAL;
        /// <summary>
        /// Resolved once in the constructor; SaveSolicitudUsuario, GetSolicitudesCorp and
        /// GetHistorialCorp use it to turn user initials into the list of projects the user may
        /// access.
        /// </summary>
        private IPermissions PermissionInstance;

        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        /// <value>The connection string.</value>
        public string ConnectionString
        {
            // There is no backing field here: the value lives in the DAL, so reading it returns
            // whatever the DAL was built with or was last given.
            get { return SolicitudUsuarioDAL.ConnectionString; }
            set { SolicitudUsuarioDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Es la conexión string hacia la base de datos central
        /// </summary>
        public string ConnectionStringCentral
        {
            // Same pass-through as ConnectionString, for the central database connection held by
            // the DAL.
            get { return SolicitudUsuarioDAL.ConnectionStringCentral; }
            set { SolicitudUsuarioDAL.ConnectionStringCentral = value; }
        }

        /// <summary>
        /// For Global Configuration
        /// </summary>
        public int ProjectId { get; set; }

        /// <summary>
        /// Copied into the template's Version by GetBookStructure, next to the field list built by
        /// GetTemplateFieldCollection.
        /// </summary>
        private string TemplateVersion = "1.0.1.7";

        /// <summary>
        /// Initializes a new instance of the <see cref="CLS_SolicitudUsuario_BAL"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public CLS_SolicitudUsuario_BAL(string connectionString = "")
        {
            // With the default argument the DAL receives an empty string; ConnectionString can
            // still be set afterwards, because it writes straight into this DAL.
            SolicitudUsuarioDAL = new CLS_SolicitudUsuario_DAL(connectionString);
            // Uses the factory's default permissions source; ReintentarSolicitud asks the factory
            // for its own instance when it needs the ABCP source instead.
            PermissionInstance = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();

        }

        /// <summary>
        /// Gets the entity object.
        /// </summary>
        /// <param name="Id">The id.</param>
        /// <returns>Returns a specific solicitudusuario.</returns>
        public CLS_SolicitudUsuario_Info GetEntityObject(int Id)
        {
            // A record counts as found only when the DAL returns an object with a positive Id; a
            // missing row and a row with Id 0 or less both give null, so callers test for null
            // rather than for the Id.
            try
            {
                CLS_SolicitudUsuario_Info SolicitudInfo = SolicitudUsuarioDAL.GetEntityObject(Id);
                if (SolicitudInfo != null && SolicitudInfo.Id > 0)
                {
                    return SolicitudInfo;
                }
                return null;
            }
            catch (Exception ex)
            {

                // Any DAL failure is rethrown as a plain Exception carrying only the message, so
                // callers see neither the original exception type nor its stack.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Same found-or-null rule as GetEntityObject(int), but looks the record up through the
        /// DAL's string overload by IdInterno; ReintentarSolicitud depends on it and cannot
        /// continue when it returns null.
        /// </summary>
        public CLS_SolicitudUsuario_Info GetEntityObjectByIdInterno(string IdInterno)
        {
            try
            {
                CLS_SolicitudUsuario_Info SolicitudInfo = SolicitudUsuarioDAL.GetEntityObject(IdInterno);
                if (SolicitudInfo != null && SolicitudInfo.Id > 0)
                {
                    return SolicitudInfo;
                }
                return null;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts or updates the entity.
        /// </summary>
        /// <param name="SolicitudUsuarioInfo">The SolicitudUsuario information.</param>
        /// <returns>Returns an identifier for the Solicitud.</returns>
        public int Save(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo)
        {
            // The loop repeats only when a database call throws and the DAL's SQL helper judges
            // the message to be a timeout; every other outcome returns or rethrows on the first
            // pass.
            while (true)
            {
                try
                {
                    if (SolicitudUsuarioInfo != null)
                    {
                        // Id 0 marks a new record, and the value returned by the DAL's Insert is
                        // handed back as the identifier.
                        if (SolicitudUsuarioInfo.Id == 0)
                        {
                            return SolicitudUsuarioDAL.Insert(SolicitudUsuarioInfo);
                        }
                        else
                        {
                            // Any other Id means update, and the same Id comes back only if at
                            // least one row was affected; for example updating Id 17 when no row
                            // matches returns 0.
                            return (SolicitudUsuarioDAL.Update(SolicitudUsuarioInfo) > 0) ? SolicitudUsuarioInfo.Id : 0;
                        }
                    }
                    // A null entity saves nothing and reports 0, the same value a failed update
                    // gives, so callers cannot tell the two apart from the result.
                    return 0;
                }
                catch (Exception ex)
                {
                    if (SolicitudUsuarioDAL.SQLFunctions.IsATimeOut(ex.Message))
                    {
                        // Waits five seconds and tries the same insert or update again; the loop
                        // has no limit, so the call keeps blocking for as long as the timeouts
                        // continue.
                        Thread.Sleep(5000);
                        continue;
                    }
                    // Bare throw keeps the original exception and its stack for any error that is
                    // not a timeout.
                    throw;
                }
            }
        }
        /// <summary>
        /// Deletes the entity.
        /// </summary>
        /// <param name="Id">The identifier of a register.</param>
        /// <returns>Returns the number of register(s) affected.</returns>
        public int Delete(int Id)
        {
            // Removes by numeric Id, whereas Purge works on the internal string key.
            return SolicitudUsuarioDAL.Delete(Id);
        }

        /// <summary>
        /// Purges the entity.
        /// </summary>
        /// <param name="internalId">The id field.</param>
        /// <returns>Returns the number of register(s) affected.</returns>
        public int Purge(string internalId)
        {
            // Takes IdInterno, the internal key, not the numeric Id used by Delete.
            return SolicitudUsuarioDAL.Purge(internalId);
        }

        #endregion

        #region Metodos de SATWS


        /// <summary>
        /// Guarda los registros del grid para un usuario especifico
        /// </summary>
        /// <param name="dt">Datatable con el grid</param>
        /// <param name="InicialesUsuario">Iniciales del usuario</param>
        public void SaveSolicitudUsuario(DataTable dt, string InicialesUsuario)
        {
            try
            {
                // The user's initials decide which projects are processed; grid rows belonging to
                // projects the user has no permission on are never read.
                ProjectPermission projectPermissionInfo = PermissionInstance.GetByUserInitials(InicialesUsuario);
                // Loaded once before the loop, so the duplicate check only sees requests stored
                // before this call, not rows inserted earlier in the same call.
                List<CLS_SolicitudUsuario_Info> SolicitudesUsuario = GetSolicitudesUsuario();
                foreach (Project pro in projectPermissionInfo.Projects)
                {
                    //Obtengo las Solicitudes Por proyecto
                    DataRow[] rowsProyecto = dt.Select(string.Format("idproyecto='{0}'", pro.Id)); //idproyecto
                    // Rows come from a string filter on the idproyecto column, so dt must have
                    // that column; a project with no rows yields an empty array and is passed
                    // over.
                    for (int i = 0; i < rowsProyecto.Length; i++)
                    {

                        DataRow dr = rowsProyecto[i];
                        // With no stored requests at all the duplicate check is skipped and every
                        // row of each permitted project is inserted.
                        if (SolicitudesUsuario.Count > 0)
                        {
                            //Validación IdInterno existente
                            var uReqREp = SolicitudesUsuario.Find(x => x.IdInterno == ((dr["IdInterno"] is DBNull) ? "" : dr["IdInterno"].ToString()));
                            // A DBNull IdInterno is compared as an empty string, so such a row is
                            // skipped whenever some stored request has an empty IdInterno, and
                            // inserted otherwise.
                            if (uReqREp == null)
                            {
                                // The DAL maps the row to an entity; Id is forced to 0 so Save
                                // inserts rather than updates, and IdProject comes from the
                                // permission loop, not from the row itself.
                                CLS_SolicitudUsuario_Info uReq = SolicitudUsuarioDAL.GetEntityObject(dr);
                                uReq.Id = 0;
                                uReq.IdProject = pro.Id;
                                Save(uReq);
                            }
                        }
                        else
                        {
                            // Same insert path as the branch above, for the case where nothing is
                            // stored yet.
                            CLS_SolicitudUsuario_Info uReq = SolicitudUsuarioDAL.GetEntityObject(dr);
                            uReq.Id = 0;
                            uReq.IdProject = pro.Id;
                            uReq.PorcentajeDescarga = uReq.PorcentajeDescarga;
                            Save(uReq);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Obtiene las solicitudes del usuario
        /// </summary>
        /// <returns></returns>
        public DataTable GetSolicitudes()
        {
            try
            {
                // Rows come from the instance DAL; a null or empty result is returned unchanged
                // and without the Avance column.
                var data = SolicitudUsuarioDAL.GetSolicitudes();
                if (data != null && data.Rows.Count > 0)
                {
                    // DataTable.Columns.Add throws a DuplicateNameException if the table already
                    // has an Avance column, so the DAL query must not return one.
                    data.Columns.Add("Avance", typeof(double));

                    foreach (DataRow row in data.Rows)
                    {
                        var fechainicial = "FechaInicial";
                        var fechafinal = "FechaFinal";
                        var TipoComprobante = "TipoComprobante";

                        // Each row's progress rests on the metadata counted for its own date range
                        // and voucher type, so this runs one count query per row.
                        int registers = SolicitudUsuarioDAL.GetCountImportedMetadata(Convert.ToDateTime(row[fechainicial]),
                            Convert.ToDateTime(row[fechafinal]), Convert.ToInt32(row[TipoComprobante]));

                        // This is integer division, so the percentage is truncated. For example,
                        // 37 imported out of 40 gives 3700 / 40 = 92. A TotalComprobantes of 0
                        // gives 100.
                        var TotalComprobantes = Convert.ToInt32(row["TotalComprobantes"]);
                        if (TotalComprobantes != 0)
                            row["Avance"] = (registers * 100) / TotalComprobantes;
                        else
                            row["Avance"] = 100;

                        // The stored value is read back as a number; with the integer division
                        // above it reaches 100 once registers is at least TotalComprobantes, for
                        // example 40 of 40, and the zero-total case is set to 100 directly.
                        if (Convert.ToDouble(row["Avance"].ToString()) >= 100)
                        {
                            // The row's NUM_DOC column is used as the record Id; the status
                            // changes both in the database and in the returned row, so the caller
                            // sees Completado without querying again.
                            var Reg = SolicitudUsuarioDAL.GetEntityObject(Convert.ToInt32(row["NUM_DOC"]));
                            if (Reg != null)
                            {
                                Reg.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                                row["EstatusSolicitud"] = Reg.EstatusSolicitud;
                                SolicitudUsuarioDAL.Update(Reg);
                            }

                        }
                    }
                }
                return data;
            }
            catch (Exception ex)
            {
                // The method name is prefixed to the message; the original exception is not
                // attached.
                throw new Exception("GetSolicitudes: " + ex.Message);
            }
        }
        public DataTable GetSolicitudesCorp(string InicialesUsuario)
        {
            try
            {
                // Stays null when the user has no projects, so callers receive null rather than an
                // empty table.
                DataTable dt = null;
                var ProjectPermissions = PermissionInstance.GetByUserInitials(InicialesUsuario);


                foreach (var projectPermission in ProjectPermissions.Projects)
                {
                    // Each project is queried with its own eBook connection string taken from its
                    // permission entry.
                    var cnProject = projectPermission.EbookConnectionString;

                    // The first project's table becomes the result and later ones are merged into
                    // it; Merge adds any columns the later tables bring that the first lacks.
                    if (dt == null)
                        dt = SolicitudUsuarioDAL.GetSolicitudesCorp(projectPermission, cnProject);
                    else
                        dt.Merge(SolicitudUsuarioDAL.GetSolicitudesCorp(projectPermission, cnProject));
                }

                return dt;
            }
            catch (Exception ex)
            {
                // Message and stack trace are joined into the new message; no inner exception is
                // kept.
                throw new Exception("GetSolicitudesCorp: " + ex.Message + " | " + ex.StackTrace);
            }

        }

        /// <summary>
        /// Plain pass-through to the instance DAL, with none of the per-project permission handling
        /// GetHistorialCorp applies.
        /// </summary>
        public DataTable GetHistorial()
        {
            return SolicitudUsuarioDAL.GetHistorial();
        }

        /// <summary>
        /// Obtiene las solicitudes pasadas en el proyecto central
        /// </summary>
        /// <param name="filterProjectIDs">Es una cadena de IDs de Proyectos individuales que queremos quitar del reporte</param>
        /// <returns></returns>
        public DataTable GetHistoricalUserRequestsOnCentralProject(string filterProjectIDs)
        {
            return SolicitudUsuarioDAL.GetHistoricalUserRequestsOnCentralProject(filterProjectIDs);
        }

        public DataTable GetHistorialCorp(string InicialesUsuario)
        {
            try
            {
                // Returned as null when no project is processed, the same as GetSolicitudesCorp.
                DataTable dt = null;
                var ProjectPermissions = PermissionInstance.GetByUserInitials(InicialesUsuario);
                foreach (var projectPermission in ProjectPermissions.Projects)
                {
                    //Obtengo el connectionString del proyecto
                    if (projectPermission != null)
                    {
                        // Unlike GetSolicitudesCorp, null entries in the project list are skipped;
                        // each other project is queried with its own eBook connection and merged
                        // into the first table obtained.
                        var cnProject = projectPermission.EbookConnectionString;
                        if (dt == null)
                            dt = SolicitudUsuarioDAL.GetHistorialCorp(projectPermission, cnProject);
                        else
                            dt.Merge(SolicitudUsuarioDAL.GetHistorialCorp(projectPermission, cnProject));
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception("GetHistorialCorp: " + ex.Message);
            }
        }

        /// <summary>
        /// Valida la informacion de la solicitud
        /// </summary>
        /// <param name="Solicitud"></param>
        public void ObjectIsValid(CLS_SolicitudUsuario_Info Solicitud)
        {
            // The checks run in order and stop at the first failure, each throwing a plain
            // Exception with a Spanish message; a request that passes them all returns normally.
            if (Solicitud == null)
            {
                throw new Exception("Solicitud invalida");
            }

            // DateTime.MinValue stands for a date that was never set, so either date left at its
            // default fails here.
            if (Solicitud.FechaInicial == DateTime.MinValue || Solicitud.FechaFinal == DateTime.MinValue)
            {
                throw new Exception("La fecha inicial o final no son validos");
            }

            // Equal start and end dates pass; only a start later than the end fails.
            if (Solicitud.FechaInicial > Solicitud.FechaFinal)
            {
                throw new Exception("La fecha inicial no puede ser mayor a la fecha final.");
            }

            // An IdInterno made only of whitespace counts as missing.
            if (string.IsNullOrWhiteSpace(Solicitud.IdInterno))
            {
                throw new Exception("Solicitud sin IdInterno");
            }
        }
        /// <summary>
        /// Devuelve un porcentaje de avance fijo para la solicitud
        /// </summary>
        /// <param name="IdSolicitud">Solicitud al cual se le va a sacar el porcentaje</param>
        /// <returns></returns>
        public double GetPorcentajeAvanceBySolicitud(string IdSolicitud)
        {
            return 2.2;
        }
        /// <summary>
        /// Localiza la Solicitud del usuario por IdGenerico
        /// </summary>
        /// <param name="idGenerico"></param>
        /// <returns></returns>
        public CLS_SolicitudUsuario_Info getSolicitudUsuarioInfobyId(string idGenerico)
        {
            return SolicitudUsuarioDAL.getSolicitudUsuarioInfobyId(idGenerico);
        }
        /// <summary>
        /// Obtiene las solicitudes federales que no tienen idsolicitud
        /// </summary>
        /// <returns>Retorna el total de registros afectados</returns>
        public int GetSolicitudesFaltantes(int anio, int mes, int project_id)
        {
            return SolicitudUsuarioDAL.GetSolicitudesFaltantes(anio, mes, project_id);
        }
        public bool ExisteRepasoMensualTerminado(int anio, int mes, int project_id)
        {
            return SolicitudUsuarioDAL.ExisteRepasoMensualTerminado(anio, mes, project_id);
        }
        /// <summary>
        /// Creates a user request for each SAT request returned by GetSolicitudesSinIdSolicitud and
        /// links each pair through a new GUID; it returns 0 when that call yields null and 1
        /// otherwise, including for an empty list.
        /// </summary>
        public int AsigSolicitudUsuariobySolcitudSAT()
        {
            try
            {
                // The SAT-request layer works on the same connection string as this object.
                CLS_Solicitud_BAL solicitudsat_bal = new CLS_Solicitud_BAL(ConnectionString);
                solicitudsat_bal.ConnectionString = ConnectionString;

                List<CLS_SolicitudInfo> SolSAT_Inf = new List<CLS_SolicitudInfo>();
                SolSAT_Inf = solicitudsat_bal.GetSolicitudesSinIdSolicitud();

                if (SolSAT_Inf == null)
                {
                    return 0;
                }
                foreach (CLS_SolicitudInfo solSATinfo in SolSAT_Inf)
                {
                    // The new GUID goes into the SAT request first, then BuildSolicitudUsuario
                    // copies it into IdInterno, which is what ties the two records together.
                    solSATinfo.IdSolicitudUsuario = Guid.NewGuid().ToString();
                    CLS_SolicitudUsuario_Info solInfo = BuildSolicitudUsuario(solSATinfo);
                    // The user request is saved before the SAT request; if the second save throws,
                    // the user request already exists, the loop stops, and the exception is
                    // wrapped below.
                    this.Save(solInfo);
                    solicitudsat_bal.Save(solSATinfo);
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw new Exception("AsigSolicitudUsuariobySolcitudSAT: " + ex.Message);
            }
        }
        /// <summary>
        /// Hands the whole work to the SAT-request layer on this object's connection string and
        /// only adds the method name to any error message.
        /// </summary>
        public void UpdateStatusToFinished()
        {
            try
            {
                CLS_Solicitud_BAL solicitudsat_bal = new CLS_Solicitud_BAL(ConnectionString);
                solicitudsat_bal.ConnectionString = ConnectionString;
                solicitudsat_bal.UpdateStatusToFinished();
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateStatusToFinished: " + ex.Message);
            }
        }
        /// <summary>
        /// Construye la solicitudusuario a partir de la solicitudsat
        /// </summary>
        /// <param name="SolicitudInfoSAT"></param>
        /// <returns></returns>
        public CLS_SolicitudUsuario_Info BuildSolicitudUsuario(CLS_SolicitudInfo SolicitudInfoSAT)
        {
            try
            {
                CLS_SolicitudUsuario_Info SolInfo = new CLS_SolicitudUsuario_Info();
                SolInfo.IdInterno = SolicitudInfoSAT.IdSolicitudUsuario;
                // Formatting with the sortable "s" pattern and parsing it back drops fractions of
                // a second, so Fecha holds the current local time to whole seconds.
                SolInfo.Fecha = Convert.ToDateTime(DateTime.Now.ToString("s"));
                // A non-empty emitter RFC marks the request as issued vouchers; an empty or null
                // one as received vouchers.
                SolInfo.TipoComprobante = (!string.IsNullOrEmpty(SolicitudInfoSAT.RFCEmisor)) ? CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos : CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos;
                SolInfo.TipoSolicitud = "CFDI";
                SolInfo.FechaInicial = SolicitudInfoSAT.FechaInicial;
                SolInfo.FechaFinal = SolicitudInfoSAT.FechaFinal;
                SolInfo.ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService;
                SolInfo.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera;
                // The expected total comes from the SAT request's CFDI count and later serves as
                // the divisor of the progress percentages.
                SolInfo.TotalComprobantes = SolicitudInfoSAT.NumeroCFDIs;
                SolInfo.Metadatos = true;
                SolInfo.CFDI = true;
                SolInfo.CheckMetadatos = false;
                // Only a SAT request already in the Importada state starts with CheckCFDI set;
                // every other flag here is fixed whatever the SAT request holds.
                SolInfo.CheckCFDI = (SolicitudInfoSAT.EstatusAuditaNET == SolicitudSAT.Status.Importada);
                SolInfo.CheckSolicitudesSAT = false;
                return SolInfo;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildSolicitudUsuario: " + ex.Message);
            }
        }

        private DataTable PorcentajeAvance(DataTable data, string ConnectionString)
        {
            try
            {
                if (data != null && data.Rows.Count > 0)
                {
                    data.Columns.Add("Avance", typeof(double));

                    var solicitudUsuarioDAL = new CLS_SolicitudUsuario_DAL(ConnectionString);

                    foreach (DataRow row in data.Rows)
                    {
                        var fechainicial = "FechaInicial";
                        var fechafinal = "FechaFinal";
                        var TipoComprobante = "TipoComprobante";

                        int registers = solicitudUsuarioDAL.GetCountImportedMetadata(Convert.ToDateTime(row[fechainicial]),
                            Convert.ToDateTime(row[fechafinal]), Convert.ToInt32(row[TipoComprobante]));

                        if (row["TipoSolicitud"].ToString() == "Metadatos")
                            row["Avance"] = 0;
                        else
                        {
                            var TotalComprobantes = Convert.ToInt32(row["TotalComprobantes"]);

                            if (TotalComprobantes == 0)
                                row["Avance"] = 100;
                            else
                                row["Avance"] = (registers * 100) / TotalComprobantes;

                            if (Convert.ToDouble(row["Avance"].ToString()) >= 100)
                            {
                                var Reg = solicitudUsuarioDAL.GetEntityObject(row);
                                if (Reg != null)
                                {
                                    Reg.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                                    solicitudUsuarioDAL.Update(Reg);
                                }
                            }
                        }
                    }
                }
                return data;
            }
            catch (Exception ex)
            {
                throw new Exception("PorcentajeAvance: " + ex.Message + " | " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Static: it ignores this instance's DAL and works with the connection string passed in.
        /// </summary>
        public static int UpdateTipoSolicitud(CLS_SolicitudInfo SolicitudInfo, string ConnectionString)
        {
            return CLS_SolicitudUsuario_DAL.UpdateTipoSolicitud(SolicitudInfo, ConnectionString);
        }

        public List<CLS_SolicitudUsuario_Info> GetSolicitudUsuarioMetadata(int projectId, CLS_SolicitudUsuario_Info.Tipo_Solicitud requestType = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI)
        {
            return SolicitudUsuarioDAL.GetSolicitudUsuarioMetadata(projectId, requestType);
        }
        /// <summary>
        /// Returns every user request the instance DAL yields; SaveSolicitudUsuario uses this list
        /// for its IdInterno duplicate check.
        /// </summary>
        public List<CLS_SolicitudUsuario_Info> GetSolicitudesUsuario()
        {
            return SolicitudUsuarioDAL.GetSolicitudesUsuario();
        }
        /// <summary>
        /// Consulta las solicitudes de usuario activas en el proyecto central
        /// </summary>
        /// <param name="filterProjectIDs">Es una cadena de IDs de Proyectos individuales que queremos quitar del reporte</param>
        /// <returns></returns>
        public DataTable GetActiveUserRequestsOnCentralProject(string filterProjectIDs)
        {
            return SolicitudUsuarioDAL.GetActiveUserRequestOnCentralProject(filterProjectIDs);
        }
        /// <summary>
        /// Busca la Solicitud del usuario con BD del local
        /// </summary>
        /// <param name="SolicitudUsuario"></param>
        /// <returns></returns>
        public bool VerificarExistenciaEnBaseLocal(CLS_SolicitudUsuario_Info SolicitudUsuario)
        {
            return SolicitudUsuarioDAL.VerificarExistenciaEnBaseLocal(SolicitudUsuario);
        }

        /// <summary>
        /// Obtiene las solicitudes de usuario terminadas que usan la base de datos
        /// </summary>
        /// <param name="projectId">  </param>
        /// <returns></returns>
        public List<CLS_SolicitudUsuario_Info> GetSolicitudesUsuarioParaConteo(int projectId)
        {
            return SolicitudUsuarioDAL.GetSolicitudesUsuarioParaConteo(projectId);
        }

        public List<CLS_SolicitudUsuario_Info> GetSolicitudesUsuarioParaPorcentaje(int IdProject)
        {
            return SolicitudUsuarioDAL.GetSolicitudesUsuarioParaPorcentaje(IdProject);
        }

        public double CalcularPorcentajeDescargaBySolicitud(CLS_SolicitudUsuario_Info SolicitudUsuario, string projectConnectionString)
        {
            try
            {
                // The count is taken from the project database named by projectConnectionString,
                // not through this instance's connection.
                var fechainicial = SolicitudUsuario.FechaInicial;
                var fechafinal = SolicitudUsuario.FechaFinal;
                double porcentaje = 0;
                int TotalComprobantes = SolicitudUsuario.TotalComprobantes;
                int TipoComprobante = (int)SolicitudUsuario.TipoComprobante;
                //Calculo numerico del porcentaje de descarga
                CLS_SolicitudUsuario_DAL _SolicitudUsuarioDAL = new
                    CLS_SolicitudUsuario_DAL(projectConnectionString);
                // Imported metadata for the request's range is scaled with a double so nothing is
                // truncated, then rounded to two decimals; for example 37 of 40 gives 92.5.
                porcentaje = Math.Round(((_SolicitudUsuarioDAL.GetCountImportedMetadata(fechainicial, fechafinal, TipoComprobante, SolicitudUsuario.IsAHistoric) * 100d) / TotalComprobantes), 2);
                // Results above 100 are capped. A TotalComprobantes of 0 gives positive infinity
                // when anything was imported, which the cap turns into 100, and NaN when nothing
                // was, which becomes 0.
                return porcentaje > 100 ? 100 : (double.IsNaN(porcentaje) ? 0 : porcentaje);
            }

            catch (Exception)
            {
                // Any failure, including a null SolicitudUsuario, returns -1 instead of throwing,
                // a value outside the 0 to 100 range the method otherwise yields.
                return -1;
            }
        }

        public DataTable GetRequests(string connectionString)
        {
            return SolicitudUsuarioDAL.GetRequests(connectionString);
        }
        public DataTable GetUserRequestByDates(DateTime StartDate, DateTime EndDate)
        {
            return SolicitudUsuarioDAL.GetUserRequestByDates(StartDate, EndDate);
        }

        /// <summary>
        /// Es solo para llamar al metodo de reintentos en el usuario regular
        /// </summary>
        /// <param name="idInterno"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public string ReintentarSolicitud(string idInterno, int projectId)
        {
            // Defaults to the central permissions source by passing true.
            return ReintentarSolicitud(idInterno, projectId, true);
        }
        public string ReintentarSolicitud(string idInterno, int projectId, bool IsCentral)
        {
            try
            {
                // True uses the factory's default permissions source; false reads projects from
                // the ABCP source.
                var projectPermissionBAL = IsCentral ? CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance() : CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(CLS_ProjectPermissionFactory_BAL.eSourceData.ABCP);
                var project = projectPermissionBAL.GetProjectById(projectId);
                // Null when the internal id is unknown or its Id is not positive, which makes the
                // property checks below throw; the catch then wraps that error.
                var solicitudUsuario = GetEntityObjectByIdInterno(idInterno);
                string message = string.Empty;


                // Branch order matters: a check with a positive IdRepaso is handled first whatever
                // its other flags; next a request whose CheckMetadatos is false or whose type is
                // Metadatos; then CFDI work. If none matches, an empty string comes back and
                // nothing changes.
                if (solicitudUsuario.IsACheck && solicitudUsuario.IdRepaso > 0)
                {
                    message = RetryCheck(idInterno, solicitudUsuario, project.EbookConnectionString);
                }
                else if (!solicitudUsuario.CheckMetadatos || (solicitudUsuario.TipoSolicitud.Equals("Metadatos", StringComparison.OrdinalIgnoreCase)))
                {
                    message = RetryMetadataRequest(idInterno, solicitudUsuario, project.EbookConnectionString);
                }
                else if ((solicitudUsuario.CheckMetadatos && solicitudUsuario.CheckSolicitudesSAT) || (solicitudUsuario.TipoSolicitud.Equals("CFDI", StringComparison.OrdinalIgnoreCase)))
                {
                    message = RetryInvoiceRequest(idInterno, solicitudUsuario, project.EbookConnectionString);
                }

                return message;
            }
            catch (Exception ex)
            {
                // Unlike most wrappers in this class, the original exception is kept as the inner
                // exception.
                throw new Exception("ReintentarSolicitud: " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Reintenta descargar los metadatos a partir de cero, por eso elimina los registros de la tabla de controlsolicitud
        /// </summary>
        /// <param name="internalRequestID"></param>
        /// <param name="centralUserRequest"></param>
        /// <param name="projectConnectionString"></param>
        /// <returns></returns>
        private string RetryMetadataRequest(string internalRequestID, CLS_SolicitudUsuario_Info centralUserRequest, string projectConnectionString)
        {
            try
            {
                var requestsInProjectBAL = new CLS_Solicitud_BAL(projectConnectionString);
                // Only metadata SAT requests in the Detenido state are picked up; others in the
                // same group are left untouched.
                var satRequests = requestsInProjectBAL.GetAllSATRequestsByIDRequest(internalRequestID, "Metadatos").FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido);
                foreach (CLS_SolicitudInfo satRequest in satRequests)
                {
                    // Clearing the SAT identifier, status code, message and verification count
                    // puts each reset request back to Nueva with no trace of its earlier attempts.
                    satRequest.EstatusAuditaNET = SolicitudSAT.Status.Nueva;
                    satRequest.IdSolicitud = string.Empty;
                    satRequest.CodEstatus = string.Empty;
                    satRequest.Mensaje = string.Empty;
                    satRequest.NumVerificaciones = 0;
                    requestsInProjectBAL.Save(satRequest);
                }
                //Actualiza la Solicitud del Usuario
                centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera;
                centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata;

                // The user request is set back to waiting and saved even when no SAT request was
                // reset; the message then reports 0.
                Save(centralUserRequest);
                return string.Format("Solicitudes [Metadatos] restauradas: {0}", satRequests.Count);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Reinserta las Solicitudes Fallidas de las solicitudes SAT
        /// </summary>
        /// <param name="internalRequestID">Id Interno de la Solicitud del Usuario</param>
        /// <param name="centralUserRequest">Solicitud del Central</param>
        /// <param name="projectConnectionString">Conecion del Hijo</param>
        /// <returns></returns>
        private string RetryInvoiceRequest(string internalRequestID, CLS_SolicitudUsuario_Info centralUserRequest, string projectConnectionString)
        {
            try
            {
                // Collects the summary lines returned by the last branch.
                var restauradas = new StringBuilder();
                int contdescartadas = 0;
                var requestsInProjectBAL = new CLS_Solicitud_BAL(projectConnectionString);
                // All CFDI SAT requests for the internal id are loaded; the failed subset is those
                // in Detenido or Desconocido.
                var satRequests = requestsInProjectBAL.GetAllSATRequestsByIDRequest(internalRequestID, "CFDI");
                var satRequestsFails = satRequests.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido || x.EstatusAuditaNET == SolicitudSAT.Status.Desconocido);
                //Si tiene todo el grupo terminado.
                if (satRequests.Count == satRequests.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                {
                    // Reached when every SAT request is Finalizado, which also holds for an empty
                    // list because 0 equals 0; nothing in the project database changes, only the
                    // user request's status.
                    centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                    ReasingInternalStatus(centralUserRequest);
                    Save(centralUserRequest);
                    return "Solicitud de usuario restaurada.";
                }
                //Si todas las solicitudes son por web scraping (cod 5000).
                else if (satRequests.Count == satRequests.Count(x => x.ByWebScraping))
                {
                    // Every SAT request in the group is by web scraping, so all of them, not only
                    // the failed ones, return to Nueva with code 5000 and no message.
                    centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                    ReasingInternalStatus(centralUserRequest);
                    //Update al registro CLS_Solicitud_Info a NUEVA, CodEstatus="5000" Mensaje=""
                    foreach (CLS_SolicitudInfo SolInfo in satRequests)
                    {
                        SolInfo.EstatusAuditaNET = SolicitudSAT.Status.Nueva;
                        SolInfo.Mensaje = string.Empty;
                        SolInfo.CodEstatus = "5000";
                        requestsInProjectBAL.Save(SolInfo);

                    }
                    Save(centralUserRequest);
                    return "Solicitud de usuario restaurada.";
                }

                else
                {
                    // One control-log layer serves both the delete path and the lookup path below.
                    var usrOpsBAL = new CLS_controlsolicitudBAL(string.Empty);

                    // Only failed requests are visited; each one either restarts, resumes from its
                    // last logged step, or is discarded.
                    foreach (var satRequest in satRequestsFails)
                    {
                        //Si la solicitud sat no tiene IdSolicitud el DownloadInvoices es inútil.
                        if (string.IsNullOrWhiteSpace(satRequest.IdSolicitud))
                        {
                            // With no SAT IdSolicitud, the log rows for the user request are
                            // deleted and the SAT request restarts as Nueva.
                            usrOpsBAL.DeleteRegistersByUserRequestID(satRequest.IdSolicitudUsuario);
                            satRequest.EstatusAuditaNET = SolicitudSAT.Status.Nueva;
                            requestsInProjectBAL.Save(satRequest);

                            // The user request is saved inside the loop for each failed SAT
                            // request, so when several are processed the last one decides its
                            // final status.
                            centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                            ReasingInternalStatus(centralUserRequest);
                            Save(centralUserRequest);
                        }
                        else
                        {
                            //El Codigo tiene que tener un orden para escoger el mas indicado
                            //Primero Verificar, luego Esperar, luego MarcarDescargada
                            var claControlSolicitud = usrOpsBAL.GetAllByIdSolicitud(satRequest.IdSolicitud);
                            // Only log rows whose trimmed code is 5000 are considered, newest
                            // first by descending Id.
                            var orderedClaControlSolicitud = claControlSolicitud.Where(x => x.Codigo.Trim().Equals("5000")).OrderByDescending(x => x.Id);

                            CLS_controlsolicitudInfo reg = null;
                            bool found = false;
                            // The first row in that order whose action is Verificar, Esperar,
                            // MarcarDescargada or MarcarExtraido is taken, so the most recent row
                            // among those four actions wins regardless of which action it holds.
                            foreach (CLS_controlsolicitudInfo claControlSolicitudInfo in orderedClaControlSolicitud)
                            {
                                switch (claControlSolicitudInfo.Accion)
                                {
                                    case Acciones.Verificar:
                                    case Acciones.Esperar:
                                    case Acciones.MarcarDescargada:
                                    case Acciones.MarcarExtraido:
                                        reg = claControlSolicitudInfo;
                                        found = true;
                                        break;
                                }
                                // The flag is needed because break inside the switch only leaves
                                // the switch, not the foreach.
                                if (found)
                                {
                                    break;
                                }
                            }

                            //Si no existe la última operación, la solicitud se detiene y se descarta.
                            if (reg == null)
                            {
                                // With no usable log row, both the SAT request and the user
                                // request are stopped with the same message, the user request gets
                                // InternalError, and the request counts as discarded.
                                satRequest.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                                satRequest.Mensaje = "La solicitud no se puede recuperar, realice una nueva solicitud";
                                centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                                centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                                centralUserRequest.Mensaje = satRequest.Mensaje;
                                Save(centralUserRequest);
                                contdescartadas++;

                            }
                            //Si todo es válido hace la restauración normal
                            else
                            {
                                // The chosen log row is saved again with Id 0, a manual-retry
                                // message and the current time, and the SAT request then copies
                                // its AuditaNET status and code, which puts it back at that logged
                                // step.
                                reg.Id = 0;
                                reg.Mensaje = "Reintento manual";
                                reg.InsertDate = Funciones.GetDateTimeNow();
                                usrOpsBAL.Save(reg);
                                satRequest.EstatusAuditaNET = reg.EstatusA;
                                satRequest.CodEstatus = reg.Codigo;
                                satRequest.Mensaje = reg.Mensaje;
                                centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                                ReasingInternalStatus(centralUserRequest);
                                Save(centralUserRequest);

                            }
                            // Each failed SAT request is saved once, after whichever branch ran
                            // for it.
                            requestsInProjectBAL.Save(satRequest); //Ultimo save para minimizar accesos

                        }
                    }
                    // Restored is failures minus discarded, so requests without IdSolicitud count
                    // as restored; for example 5 failures with 2 discarded give 3 restored and a
                    // second line reporting 2 discarded.
                    restauradas.AppendLine(string.Format("Solicitudes [CFDI] restauradas: {0}", (satRequestsFails.Count - contdescartadas)));

                    if (contdescartadas > 0)
                    {
                        restauradas.AppendLine(string.Format("Solicitudes [CFDI] descartadas: {0}", (contdescartadas)));
                    }

                    return restauradas.ToString();
                }

            }
            catch (Exception)
            {
                throw;
            }

        }

        private string RetryCheck(string internalRequestID, CLS_SolicitudUsuario_Info centralUserRequest, string projectConnectionString)
        {
            try
            {
                string resultMessage;
                var requestsInProjectBAL = new CLS_Solicitud_BAL(projectConnectionString);
                // True when any CFDI SAT request for the id is not Finalizado.
                var pendingRequests = requestsInProjectBAL.GetAllSATRequestsByIDRequest(internalRequestID, "CFDI").FindAll(x => x.EstatusAuditaNET != SolicitudSAT.Status.Finalizado).Any();

                if (pendingRequests)
                {
                    // Unfinished work goes through the full invoice retry, including its restore
                    // and discard counts.
                    resultMessage = RetryInvoiceRequest(internalRequestID, centralUserRequest, projectConnectionString);
                }
                else
                {
                    // With every SAT request finished, all four flags must be set for the request
                    // to go straight to processing; otherwise it waits to download metadata again.
                    if (centralUserRequest.CheckMetadatos && centralUserRequest.CheckCFDI && centralUserRequest.CheckSolicitudesSAT && centralUserRequest.DownloadedMetadata)
                    {
                        centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                        centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                    }
                    else
                    {
                        centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera;
                        centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata;
                    }


                    var now = Funciones.GetDateTimeNow();
                    // The processing start is reset to the current time before saving.
                    centralUserRequest.ProcessingStartDate = now;
                    Save(centralUserRequest);

                    resultMessage = "Solicitud de [Repaso] restaurada";
                }

                return resultMessage;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only sets Status on the object; each caller saves it afterwards. Metadata that is both
        /// checked and downloaded means ready for processing; anything else means invoices are
        /// downloaded first.
        /// </summary>
        private void ReasingInternalStatus(CLS_SolicitudUsuario_Info centralUserRequest)
        {

            if (centralUserRequest.CheckMetadatos && centralUserRequest.DownloadedMetadata)
            {
                centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                return;
            }
            centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.DownloadInvoicesFirst;
        }

        public List<CLS_SolicitudUsuario_Info> GetAllUserRequestWithoutCompleted(int projectId = 0)
        {
            return SolicitudUsuarioDAL.GetAllUserRequestWithoutCompleted(projectId);
        }
        /// <summary>
        /// Obtiene todas las solicitudes de usuario a excepción de las completadas y las reprogramadas
        /// </summary>
        /// <returns></returns>
        public List<CLS_SolicitudUsuario_Info> GetAllUserRequest(int projectId = 0, bool includeRescheduled = false)
        {
            return SolicitudUsuarioDAL.GetAllUserRequest(projectId, includeRescheduled);
        }

        public bool VerifyIfUserRequestAlreadyExist(CLS_SolicitudUsuario_Info historicRequest)
        {
            return SolicitudUsuarioDAL.VerifyIfUserRequestAlreadyExist(historicRequest);
        }


        public List<CLS_SolicitudUsuario_Info> GetHistoricalUserRequests(int analysisId, int projectId, int year, int month)
        {
            return SolicitudUsuarioDAL.GetHistoricalUserRequests(analysisId, projectId, year, month);
        }

        public CLS_SolicitudUsuario_Info GetUserRequestByParent(string parentId)
        {
            return SolicitudUsuarioDAL.GetUserRequestByParent(parentId);
        }
        public List<CLS_SolicitudUsuario_Info> GetUserRequestsBySheduledDocument(CLS_SolicitudUsuario_Info userRequest, bool excludeCurrentRequest)
        {
            return SolicitudUsuarioDAL.GetUserRequestsBySheduledDocument(userRequest, excludeCurrentRequest);
        }

        public List<CLS_SolicitudUsuario_Info> GetRescheduledUserRequests()
        {
            return SolicitudUsuarioDAL.GetRescheduledUserRequests();
        }

        /// <summary>
        /// Extrae todas las solicitudes de usuario por Id documento programado
        /// </summary>
        /// <param name="scheduledDocumentId">El id del documento programado a excluir</param>
        /// <param name="projectId">El Id del Proyecto, Si es cero será incluido en la consulta</param>
        public List<CLS_SolicitudUsuario_Info> GetUserRequestsBySheduledDocument(int scheduledDocumentId, int projectId = 0)
        {
            return SolicitudUsuarioDAL.GetUserRequestsBySheduledDocument(scheduledDocumentId, projectId);
        }

        public CLS_SolicitudUsuario_Info GetUserRequestsByFilter(int scheduledDocumentId, CLS_SolicitudUsuario_Info.Tipo_Comprobante invoiceType, DateTime startDate, DateTime endDate)
        {
            return SolicitudUsuarioDAL.GetUserRequestsByFilter(scheduledDocumentId, invoiceType, startDate, endDate);
        }

        public List<CLS_SolicitudUsuario_Info> GetUserRequestToValidate(int projectId)
        {
            return SolicitudUsuarioDAL.GetUserRequestToValidate(projectId);
        }
        /// <summary>
        /// Extrae las solicitudes de usuario que están siendo procesadas
        /// </summary>
        /// <param name="projectId">Id de proyecto, cero significa que no estará en el query</param>
        /// <returns></returns>
        public List<CLS_SolicitudUsuario_Info> GetCfdiUserRequestsInProcess(int projectId = 0)
        {
            return SolicitudUsuarioDAL.GetCfdiUserRequestsInProcess(projectId);
        }
        /// <summary>
        /// Extrae las solicitudes actuales
        /// </summary>
        /// <param name="projectId">Es el id del proyecto a consultar</param>
        /// <returns></returns>
        public List<CLS_SolicitudUsuario_Info> GetCurrentUserRequests(int projectId, CLS_SolicitudUsuario_Info.Tipo_Solicitud requestType = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI)
        {
            return SolicitudUsuarioDAL.GetCurrentUserRequests(projectId, requestType);
        }
        /// <summary>
        /// Extrae las solicitudes a eliminar en base a fecha mínima y al proyecto
        /// </summary>
        /// <param name="projectId">Identificador de proyecto a purgar</param>
        /// <param name="minDate">Fecha mínima que debe mostrar</param>
        /// <returns></returns>
        public List<string> GetHistoricalRequestsToPurge(int projectId, DateTime minDate)
        {
            return SolicitudUsuarioDAL.GetHistoricalRequestsToPurge(projectId, minDate);
        }
        /// <summary>
        /// Quita los registros apartir de una lista recibida
        /// </summary>
        /// <param name="guidsToPurge">es la lista de Guids a eliminar</param>
        public void PurgeHistoricalRequests(List<string> guidsToPurge)
        {
            SolicitudUsuarioDAL.PurgeHistoricalRequests(guidsToPurge);
        }


        public DataTable GetUserRequestsBySheduledDocumentId(int SheduledDocumentId)
        {
            return SolicitudUsuarioDAL.GetUserRequestsBySheduledDocumentId(SheduledDocumentId);
        }

        public DataTable GetUserRequestsBySheduledDocumentIdAndIdProject(int SheduledDocumentId, int IdProject)
        {
            return SolicitudUsuarioDAL.GetUserRequestsBySheduledDocumentIdAndIdProject(SheduledDocumentId, IdProject);
        }


        public int DeleteUserRequestsByScheduledDocument(int scheduledDocumentId)
        {
            return SolicitudUsuarioDAL.DeleteUserRequestsByScheduledDocument(scheduledDocumentId);
        }

        public void CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId()
        {
            SolicitudUsuarioDAL.CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId();
        }

        public void CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject()
        {
            SolicitudUsuarioDAL.CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject();
        }

        #region Book structures
        /// <summary>
        /// Construye la estructura del libro
        /// </summary>
        /// <param name="AssemblyName"></param>
        /// <returns></returns>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {

                // The header table takes the book name and the detail table SolicitudUsuarioDET;
                // the book is flagged as belonging to a module.
                CLS_BookInfo lTipoDocumentoInfo = new CLS_BookInfo();
                lTipoDocumentoInfo.Name = BookName;
                lTipoDocumentoInfo.Description = BookName;
                lTipoDocumentoInfo.HeaderTableName = BookName;
                lTipoDocumentoInfo.DetailTableName = "SolicitudUsuarioDET";
                lTipoDocumentoInfo.IsForModule = true;

                CLS_Template lTemplate = new CLS_Template();
                lTemplate.Description = BookName;
                // Fields come from GetTemplateFieldCollection and the version from
                // TemplateVersion.
                lTemplate.Fields = GetTemplateFieldCollection();
                lTemplate.Version = TemplateVersion;
                return new CLS_BookStructure(AssemblyName, lTipoDocumentoInfo, BookName, lTemplate);
            }
            catch (Exception ex)
            {

                // The method name is prefixed to the message; the original exception is not
                // attached.
                throw new Exception("GetBookStructure: " + ex.Message);
            }
        }



        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection lFieldCollection = new CLS_Template_Field_Collection();
            int lCoord_X = 5;
            int lCoord_Y = 5;

            int lTabIndex = 0;
            int lIntervaloTab = 5;

            // Each entry is one definition with twelve comma-separated positions in the order
            // named by the comment inside the list; parsing splits on commas, so no position may
            // itself contain a comma.
            List<string> lFields = new List<string>() {
          //NombreColumna;NombreCampoEnKepler;TipoCampoPointer;LongitudCampo;Hide(Si/No);Mandatorio(Si/No);CampoBase;MultiLinea(Si/No);SoloLectura(Si/No);SeManda_email(Si/No);ValorDefault;Seccion(E/D)
          string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"IdInterno","Identificador interno", "Texto","50","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"Fecha","Fecha de solicitud","Fecha","0","No","No","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"TipoComprobante","Tipo de solicitud","Numero","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"TipoSolicitud","Tipo de solicitud ","Texto","50","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"FechaInicial","Fecha inicio a solicitar","Fecha","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"FechaFinal","Fecha final a solicitar","Fecha","0","No","Si","0","No","No","No","0","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"ModoEnvio","Modo envio","Numero","0","No","Si","0","No","No","No","0","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"TotalComprobantes","Total comprobantes","Numero","0","No","Si","0","No","No","No","0","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"EstatusSolicitud","Estado de la solicitud","Numero","0","No","Si","0","No","No","No","0","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"Mensaje","Mensaje","Texto","4000","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"Metadatos","Metadatos","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"CFDI","CFDI","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"CheckMetadatos","CheckMetadatos","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"CheckCFDI","CheckCFDI","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"CheckSolicitudesSAT","CheckSolicitudesSAT","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"PorcentajeDescarga","PorcentajeDescarga","Numero","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"idProyecto","idProyecto","Numero","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"NombreProyecto","Mensaje","Texto","4000","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"TipoRepaso","TipoRepaso","Numero","0","No","No","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"IdRepaso","IdRepaso","Numero","0","No","No","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"IsACheck","IsACheck","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"IsAHistoric","IsAHistoric","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"AnalysisID","AnalysisID","Numero","0","No","No","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"LastStatusUpdate","Last Status Update","Fecha","0","No","No","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"IsScheduled","Is Scheduled","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"IsRescheduled","Is Rescheduled","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"ScheduledDocumentID","Scheduled Document ID","Numero","0","No","No","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"ParentUserRequest","Parent User Request","Texto","50","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"DownloadedMetadata","Downloaded Metadata","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"ByWebScraping","By Web Scraping","SINO","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"ProcessingStartDate","Processing Start Date","Fecha","0","No","No","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"Priority","User Request Priority","Numero","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"InternalStatus","Internal Status","Numero","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"GlobalPercentage","Global Percentage","Texto","50","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"DownloadMethod","Download Method","Numero","0","No","Si","0","No","No","No","","E" })
        , string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",new object[]{"DownloadType","Download Type","Numero","0","No","Si","0","No","No","No","","E" })
      };

            // lCoord_X is reused as the vertical step of 20, so the first field sits at Y 25, the
            // second at 45 and so on, while each field's X is fixed at 5.
            lCoord_Y = 5;
            lCoord_X = 20;
            lTabIndex = 0;
            lIntervaloTab = 5;

            foreach (string item in lFields)
            {
                CLS_Template_Fields lItemField = new CLS_Template_Fields();
                string[] items = item.Split(',');

                lCoord_Y += lCoord_X;
                // Tab order advances by 5 per field: 5, 10, 15 and onward.
                lTabIndex += lIntervaloTab;


                lItemField.Coord_X = 5;
                lItemField.Coord_Y = lCoord_Y;
                lItemField.TabIndex = lTabIndex;
                lItemField.Hide = (items[4] == "Si") ? true : false;

                lItemField.isMandatory = (items[5] == "Si") ? true : false;

                lItemField.FieldName = items[0];

                lItemField.Description = items[1];

                // Type names map to upper-case field types; an unknown name leaves FieldType
                // unset, and only numeric fields clear Letter.
                switch (items[2])
                {
                    case "Texto":
                        lItemField.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        lItemField.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        lItemField.FieldType = "NUMERO";
                        lItemField.Letter = "";
                        break;
                    case "Fecha":
                        lItemField.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        lItemField.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        lItemField.FieldType = "SINO";
                        break;
                }

                // Length is set only for a non-zero value, for example 50 for IdInterno and 4000
                // for Mensaje.
                if(items[3] != "0")
                    lItemField.Length = Convert.ToInt32(items[3]);

                // BaseField is 0 in every entry of this list, so it is never set here.
                if (items[6] != "0")
                    lItemField.BaseField = Convert.ToInt32(items[6]);


                lItemField.MultiLine = (items[7] == "Si") ? true : false;

                lItemField.IsEmail = (items[9] == "Si") ? true : false;
                // Width is the length clamped to the range 112 to 500: 0 or 50 gives 112 and 4000
                // gives 500; Convert.ToInt32 throws if position 3 is not a number.
                lItemField.Width = (Convert.ToInt32(items[3]) > 112) ? (Convert.ToInt32(items[3]) > 500) ? 500 : Convert.ToInt32(items[3]) : 112;
                lItemField.Read_Only = (items[8] == "Si") ? true : false;
                lItemField.DefaultValue = items[10];
                // Every entry here uses section E; a value other than E or D would leave
                // SectionType and ActualizaChecka unset.
                if (items[11] == "E")
                {
                    lItemField.SectionType = 'E';
                    lItemField.ActualizaChecka = true;
                }
                else if (items[11] == "D")
                {
                    lItemField.SectionType = 'D';
                    lItemField.ActualizaChecka = true;
                }

                lFieldCollection.Add(lItemField);
            }
            return lFieldCollection;
        }

        /// <summary>
        /// Groups request status names into display buckets; any other text, including null, falls
        /// into Enviadas.
        /// </summary>
        public string GetProcesbyEstatus(string estatus)
        {
            switch (estatus)
            {
                case "Completado":
                    return "OK";
                case "Procesando":
                    return "Procesos Lorvavex";
                case "Detenido":
                    return "No Terminadas";
                default:
                    return "Enviadas";
            }
        }
        /// <summary>
        /// Maps a numeric status to a label in parentheses; codes not listed, such as 35, negatives
        /// or values above 46, return an empty string.
        /// </summary>
        public string ConvertToEstatusCorrespondientes(int numberstatus)
        {
            string Estatus = string.Empty;
            try
            {
                switch (numberstatus)
                {
                    case 0:
                        Estatus = "(Nueva)";
                        break;
                    case 1:
                        Estatus = "(Aceptada)";
                        break;
                    case 2:
                        Estatus = "(En proceso)";
                        break;
                    case 3:
                        Estatus = "(Terminada)";
                        break;
                    case 4:
                        Estatus = "(Error)";
                        break;
                    case 5:
                        Estatus = "(Rechazada)";
                        break;
                    case 6:
                        Estatus = "(Vencida)";
                        break;
                    case 7:
                        Estatus = "(Descargando)";
                        break;
                    case 8:
                        Estatus = "(Extrayendo)";
                        break;
                    case 9:
                        Estatus = "(Importando)";
                        break;
                    case 10:
                        Estatus = "(Espera Descarga)";
                        break;
                    case 11:
                        Estatus = "(Importada)";
                        break;
                    case 12:
                        Estatus = "(Descarga Fallida)";
                        break;
                    case 13:
                        Estatus = "(Extraccion Fallida)";
                        break;
                    case 14:
                        Estatus = "(Importacion Fallida)";
                        break;
                    case 15:
                        Estatus = "(Recuperacion)";
                        break;
                    case 16:
                        Estatus = "(Recuperando)";
                        break;
                    case 17:
                        Estatus = "(Espera Recuperacion)";
                        break;
                    case 18:
                        Estatus = "(Recuperacion Fallida)";
                        break;
                    case 19:
                        Estatus = "(Recuperada)";
                        break;
                    case 20:
                        Estatus = "(Descargada)";
                        break;
                    case 21:
                        Estatus = "(No Respondida)";
                        break;
                    case 22:
                        Estatus = "(Detenido)";
                        break;
                    case 23:
                        Estatus = "(No Logrado)";
                        break;
                    case 24:
                        Estatus = "(Dividida)";
                        break;
                    case 25:
                        Estatus = "(Desconocido)";
                        break;
                    case 26:
                        Estatus = "(En Cola)";
                        break;
                    case 27:
                        Estatus = "(Por Descargar)";
                        break;
                    case 28:
                        Estatus = "(Extraido)";
                        break;
                    case 29:
                        Estatus = "(Finalizado)";
                        break;
                    case 30:
                        Estatus = "(Por Extraer)";
                        break;
                    case 31:
                        Estatus = "(Por Importar)";
                        break;
                    case 32:
                        Estatus = "(Detenido Por Entorno)";
                        break;
                    case 33:
                        Estatus = "(Detenido Por SAT)";
                        break;
                    case 34:
                        Estatus = "(Extraccion Detenido)";
                        break;
                    case 36:
                        Estatus = "(Paquete Incompleto)";
                        break;
                    case 37:
                        Estatus = "(Importacion Detenida)";
                        break;
                    case 38:
                        Estatus = "(Finalizando)";
                        break;
                    case 39:
                        Estatus = "(Reintento)";
                        break;
                    case 40:
                        Estatus = "(No Encontrada)";
                        break;
                    case 41:
                        Estatus = "(Error Interno)";
                        break;
                    case 42:
                        Estatus = "(Dividida)";
                        break;
                    case 43:
                        Estatus = "(Vencida)";
                        break;
                    case 44:
                        Estatus = "(División Maxima Alcanzada)";
                        break;
                    case 45:
                        Estatus = "(Descartada)";
                        break;
                    case 46:
                        Estatus = "(Terminada Sin Verificar)";
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ConvertToEstatusCorrespondiente: {0}", ex.Message));
            }
            return Estatus;
        }
        public DataTable loadDataTable()
        {

            // Returns an empty table with fixed columns: most are strings, with CompanyId as
            // double and ScheduledDocumentId as decimal, so rows added to it carry dates and
            // statuses as text.
            return new DataTable()
            {
                Columns =
                {
                    {"Id", typeof (string) },
                    {"CompanyId", typeof (double) },
                    {"ScheduledDocumentId", typeof (decimal)},
                    {"FechaSolicitud", typeof (string)},
                    {"IdSolicitud", typeof (string)},
                    {"TipoComprobante", typeof (string)},
                    {"FechaInicial", typeof (string)},
                    {"FechaFinal", typeof (string)},
                    {"EstatusShort", typeof (string)},
                    {"EstatusLong", typeof (string)},
                    {"Mensaje", typeof (string)},
                    {"TipoSolicitud", typeof (string)},
                    {"DownloadMethod", typeof (string)},
                    {"DownloadType", typeof (string)},
                    {"ImportationPercentage", typeof (string)},
                    {"InvoicesVsMetadataValidation", typeof (string)},
                    {"DownloadedInvoices", typeof (string)},
                    {"DownloadedMetadata", typeof (string)}
                }
            };
        }

        #endregion
        #endregion
    }
}
