using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Bitácora de control de las solicitudes SAT (book controlsolicitud): un registro por paso del
    /// motor de solicitudes, con el estatus anterior y el nuevo, la acción y sus intentos.
    /// </summary>
    public class CLS_controlsolicitudBAL
    {
        public const string TemplateVersion = "1.0.0.2";
        private readonly CLS_controlsolicitudDAL controlsolicitudDAL;

        public CLS_controlsolicitudBAL(string ConnectionString)
        {
            controlsolicitudDAL = new CLS_controlsolicitudDAL(ConnectionString);
        }

        /// <summary>
        /// Agrega el registro si aún no está guardado (Id 0) o lo actualiza. Devuelve su Id.
        /// </summary>
        public int Save(CLS_controlsolicitudInfo controlsolicitud)
        {
            try
            {
                // A null record throws, where CLS_Descarga_BAL.Save returns 0.
                if (controlsolicitud == null) throw new Exception("No recibí el parámetro correcto para guardar los datos.");
                // Whether to insert or update depends on ExistOnDb, not on the value of Id.
                if (controlsolicitud.ExistOnDb)
                {
                    controlsolicitudDAL.Update(controlsolicitud);
                }
                else
                {
                    // The new Id is written back so that later saves of the same object can use
                    // it.
                    controlsolicitud.Id = controlsolicitudDAL.Insert(controlsolicitud);
                }
                return controlsolicitud.Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Save: " + ex.Message);
            }
        }

        /// <summary>
        /// El registro del paso que se acaba de ejecutar. Si el último registro de la solicitud en el
        /// estatus actual es de la misma acción, es un intento más de ese paso: se devuelve ese
        /// registro (ya guardado) con un intento más; si no, uno nuevo por guardar. El resultado es
        /// OK cuando hubo conexión, ERROR cuando no.
        /// </summary>
        public CLS_controlsolicitudInfo BuildControlSolicitud(CLS_SolicitudInfo solicitudSAT, SolicitudSAT.Status currentStatus, SolicitudSAT.Status newStatus, Acciones action, string message, bool connectionStatus)
        {
            try
            {
                // One timestamp is taken, so Fecha, UpdateDate and, for a new record, InsertDate
                // are equal.
                DateTime now = SATProcessCore.Global.Funciones.GetDateTimeNow();
                CLS_controlsolicitudInfo control = controlsolicitudDAL.GetLastControlSolicitudwithEstatus(solicitudSAT.IdSolicitudUsuario, solicitudSAT.IdSolicitud, currentStatus);
                // The same action in the same current status counts as a retry. The stored record
                // keeps its EstatusA and InsertDate, and Intentos goes up by one, so a third run
                // in a row gives 3. Any other action, or no record, starts a new record at 1.
                if (control != null && control.Accion == action)
                {
                    control.Intentos++;
                }
                else
                {
                    control = new CLS_controlsolicitudInfo
                    {
                        Idsolicitud = solicitudSAT.IdSolicitud,
                        IdSolicitudUsuario = solicitudSAT.IdSolicitudUsuario,
                        Accion = action,
                        EstatusA = currentStatus,
                        Intentos = 1,
                        InsertDate = now
                    };
                }
                // These fields are overwritten on every attempt, so a retried record shows only
                // the latest result, code and message.
                control.EstatusN = newStatus;
                control.Fecha = now;
                control.Resultado = connectionStatus ? "OK" : "ERROR";
                control.EnCola = solicitudSAT.PrioridadEnCola;
                control.Codigo = solicitudSAT.CodEstatus;
                control.Mensaje = message;
                control.UpdateDate = now;
                // Nothing is written here. The caller has to pass the result to Save.
                return control;
            }
            catch (Exception ex)
            {
                // Only the message is kept. The inner exception is not kept.
                throw new Exception("BuildControlSolicitud: " + ex.Message);
            }
        }

        public CLS_controlsolicitudInfo GetLastControlSolicitudInfo(string idSolicitudUsuario, string idSolicitudSAT)
        {
            return controlsolicitudDAL.GetLastControlSolicitud(idSolicitudUsuario, idSolicitudSAT);
        }

        /// <summary>
        /// Los registros de la solicitud en ese estatus (-1 cuando no hay ninguno).
        /// </summary>
        public int GetCantidadDeIntentos(string idSolicitudUsuario, string idSolicitud, SolicitudSAT.Status Estatus)
        {
            return controlsolicitudDAL.GetCantidadIntentos(idSolicitudUsuario, idSolicitud, Estatus);
        }

        public List<CLS_controlsolicitudInfo> GetAllByIdSolicitud(string idSolicitud)
        {
            return controlsolicitudDAL.GetAllByIdSolicitud(idSolicitud);
        }

        public int EliminarRegistro(string idSolicitud)
        {
            return controlsolicitudDAL.EliminarRegistro(idSolicitud);
        }

        public int DeleteRegistersByUserRequestID(string UserRequestID)
        {
            return controlsolicitudDAL.DeleteRegistersByUserRequestID(UserRequestID);
        }

        public bool UpdateAttemptNumber(int id, int attempt, DateTime insertDate, DateTime updateDate)
        {
            return controlsolicitudDAL.UpdateAttemptNumber(id, attempt, insertDate, updateDate);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                // The header table is named after the DAL's BookName, and the detail table adds
                // "DET".
                CLS_BookInfo bookInfo = new CLS_BookInfo
                {
                    Name = CLS_controlsolicitudDAL.BookName,
                    Description = CLS_controlsolicitudDAL.BookName,
                    HeaderTableName = CLS_controlsolicitudDAL.BookName,
                    DetailTableName = CLS_controlsolicitudDAL.BookName + "DET",
                    IsForModule = true
                };
                CLS_Template template = new CLS_Template
                {
                    Version = TemplateVersion,
                    Description = CLS_controlsolicitudDAL.BookName,
                    Fields = CLS_SATWSBookFields.Header(
                        "idsolicitud,Id solicitud SAT,TEXTO,50",
                        "idSolicitudUsuario,Id solicitud de usuario,TEXTO,50",
                        "accion,Acción,NUMERO,0",
                        "estatusA,Estatus anterior,NUMERO,0",
                        "estatusN,Estatus nuevo,NUMERO,0",
                        "Fecha,Fecha,FECHA,0",
                        "resultado,Resultado,TEXTO,50",
                        "intentos,Intentos,NUMERO,0",
                        "encola,En cola,NUMERO,0",
                        "codigo,Código,TEXTO,50",
                        "mensaje,Mensaje,TEXTO,4000",
                        "InsertDate,Fecha de alta,FECHA,0",
                        "UpdateDate,Fecha de cambio,FECHA,0")
                };
                return new CLS_BookStructure(AssemblyName, bookInfo, CLS_controlsolicitudDAL.BookName, template);
            }
            catch (Exception ex)
            {
                throw new Exception("GetBookStructure: " + ex.Message);
            }
        }
    }
}
