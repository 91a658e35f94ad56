/*
 * Keeps an in-memory list of pending CFDI user requests that callers add to, look up, count,
 * filter and remove from, keyed by internal id, numeric id or project. Every member locks the same
 * list, so calls from several threads run one at a time against it. Lookups return the stored
 * objects themselves, while the GetAll overloads return new lists, so a caller can iterate a
 * snapshot without holding the lock.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System.Collections.Generic;
using System.Linq;

namespace SATProcessCore.BusinessLayer
{
    internal class PendingCfdiUserRequests : IPendingUserRequests
    {
        /// <summary>
        /// Single backing store and also the lock object for every member; being readonly it is
        /// never replaced, so all callers lock the same instance.
        /// </summary>
        private readonly List<CLS_SolicitudUsuario_Info> cfdiUserRequests = new List<CLS_SolicitudUsuario_Info>();

        /// <summary>
        /// Duplicates are not checked, so adding the same request twice stores it twice.
        /// </summary>
        public void Add(CLS_SolicitudUsuario_Info userRequest)
        {
            lock (cfdiUserRequests)
            {
                cfdiUserRequests.Add(userRequest);
            }
        }
        /// <summary>
        /// Matches by the list's equality check and removes only the first occurrence, so a request
        /// added twice needs two calls; an absent request is ignored without error.
        /// </summary>
        public void Remove(CLS_SolicitudUsuario_Info userRequest)
        {
            lock (cfdiUserRequests)
            {
                if (cfdiUserRequests is null || cfdiUserRequests.Count == 0 || !cfdiUserRequests.Contains(userRequest))
                {
                    return;
                }
                cfdiUserRequests.Remove(userRequest);
            }
        }
        /// <summary>
        /// Entries with a null, empty or whitespace IdInterno never match, so Remove(null) or
        /// Remove("") changes nothing; only the first match is removed.
        /// </summary>
        public void Remove(string internalId)
        {
            lock (cfdiUserRequests)
            {
                if (cfdiUserRequests is null || cfdiUserRequests.Count == 0)
                {
                    return;
                }
                CLS_SolicitudUsuario_Info userRequest = cfdiUserRequests.Find(
                        x => !string.IsNullOrWhiteSpace(x.IdInterno) && x.IdInterno == internalId);
                if (userRequest is null)
                {
                    return;
                }
                cfdiUserRequests.Remove(userRequest);
            }
        }
        /// <summary>
        /// Ids of zero or below never match, so Remove(0) does nothing even if an entry has Id 0.
        /// </summary>
        public void Remove(int id)
        {
            lock (cfdiUserRequests)
            {
                if (cfdiUserRequests is null || cfdiUserRequests.Count == 0)
                {
                    return;
                }
                CLS_SolicitudUsuario_Info userRequest = cfdiUserRequests.Find(
                        x => x.Id > 0 && x.Id == id);
                if (userRequest is null)
                {
                    return;
                }
                cfdiUserRequests.Remove(userRequest);
            }
        }
        /// <summary>
        /// Both ids must be positive and equal to the arguments; for example Remove(5, 0) never
        /// removes anything.
        /// </summary>
        public void Remove(int id, int projectId)
        {
            lock (cfdiUserRequests)
            {
                if (cfdiUserRequests is null || cfdiUserRequests.Count == 0)
                {
                    return;
                }
                CLS_SolicitudUsuario_Info userRequest = cfdiUserRequests.Find(
                        x => x.Id > 0 && x.Id == id &&
                        x.IdProject > 0 && x.IdProject == projectId);
                if (userRequest is null)
                {
                    return;
                }
                cfdiUserRequests.Remove(userRequest);
            }
        }
        /// <summary>
        /// Unlike Remove(string) there is no blank-id guard, so Find(null) returns the first
        /// request whose IdInterno is null; null is returned when nothing matches.
        /// </summary>
        public CLS_SolicitudUsuario_Info Find(string internalId)
        {
            lock (cfdiUserRequests)
            {
                if (cfdiUserRequests is null || cfdiUserRequests.Count == 0)
                {
                    return null;
                }
                return cfdiUserRequests.Find(x => x.IdInterno == internalId);
            }
        }
        /// <summary>
        /// Unlike Remove(int), any id matches here, including zero or negative values.
        /// </summary>
        public CLS_SolicitudUsuario_Info FindById(int id)
        {
            lock (cfdiUserRequests)
            {
                if (cfdiUserRequests is null || cfdiUserRequests.Count == 0)
                {
                    return null;
                }
                return cfdiUserRequests.Find(x => x.Id == id);
            }
        }
        /// <summary>
        /// Returns the first request matching both values, or null, with no positive-value guard as
        /// in Remove(int, int).
        /// </summary>
        public CLS_SolicitudUsuario_Info FindByIdAndProjectId(int id, int projectId)
        {
            lock (cfdiUserRequests)
            {
                if (cfdiUserRequests is null || cfdiUserRequests.Count == 0)
                {
                    return null;
                }
                return cfdiUserRequests.Find(x => x.Id == id && x.IdProject == projectId);
            }
        }
        public int Count()
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.Count;
            }
        }
        /// <summary>
        /// Each Count overload narrows the previous one by one more equality filter: project, then
        /// priority, then invoice type; a project with no entries gives 0.
        /// </summary>
        public int Count(int projectId)
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.Count(x => x.IdProject == projectId);
            }
        }
        public int Count(int projectId, CLS_SolicitudUsuario_Info.RequestPriority requestPriority)
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.Count(x => x.IdProject == projectId && x.Priority == requestPriority);
            }
        }
        public int Count(int projectId, CLS_SolicitudUsuario_Info.RequestPriority requestPriority, CLS_SolicitudUsuario_Info.Tipo_Comprobante invoiceType)
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.Count(x => x.IdProject == projectId &&
                x.Priority == requestPriority &&
                x.TipoComprobante == invoiceType);
            }
        }
        /// <summary>
        /// Copies the list under the lock so later adds and removes do not change what the caller
        /// holds; the request objects inside are the same instances.
        /// </summary>
        public List<CLS_SolicitudUsuario_Info> GetAll()
        {
            lock (cfdiUserRequests)
            {
                return new List<CLS_SolicitudUsuario_Info>(cfdiUserRequests);
            }
        }
        /// <summary>
        /// Selects requests waiting for metadata download: status EnEspera or reset to 0, metadata
        /// not yet checked, and internal status ReadyForDownloadMetadata. The flag passed in does
        /// not change the result.
        /// </summary>
        public List<CLS_SolicitudUsuario_Info> GetAll(bool onlyInProcess)
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.FindAll(x =>
                (x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera ||
                 (int)x.EstatusSolicitud == 0) && //Si el valor del estatus fue reseteado a 0
                !x.CheckMetadatos &&
                (x.Status == CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata));
            }
        }
        public List<CLS_SolicitudUsuario_Info> GetAll(int projectId)
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.FindAll(x => x.IdProject == projectId);
            }
        }
        public void Clear()
        {
            lock (cfdiUserRequests)
            {
                cfdiUserRequests.Clear();
            }
        }
        /// <summary>
        /// Requests of the project whose Processing flag is set stay in the list and only idle ones
        /// are dropped, whereas Clear() with no argument drops everything.
        /// </summary>
        public void Clear(int projectId)
        {
            lock (cfdiUserRequests)
            {
                cfdiUserRequests.RemoveAll(x => x.IdProject == projectId && !x.Processing);
            }
        }
        public bool Any()
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.Any();
            }
        }
        /// <summary>
        /// True if at least one request of any status belongs to the project.
        /// </summary>
        public bool Any(int projectId)
        {
            lock (cfdiUserRequests)
            {
                return cfdiUserRequests.Any(x => x.IdProject == projectId);
            }
        }
    }
}
