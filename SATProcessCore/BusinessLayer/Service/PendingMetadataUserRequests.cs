/*
 * Keeps an in-memory queue of user metadata requests that several threads can add to, search,
 * count and remove from. Every member locks the list itself, so each operation reads and changes
 * it atomically. The GetAll overloads hand back new lists so callers can iterate without holding
 * the lock, but the elements in them are still the same objects as in the queue. Removal and
 * lookup overloads match by reference, internal id, id, or id plus project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

namespace SATProcessCore.BusinessLayer.Service
{
    class PendingMetadataUserRequests : IPendingUserRequests
    {
        /// <summary>
        /// Doubles as the lock object for every member, which relies on this readonly reference
        /// never changing.
        /// </summary>
        private readonly List<CLS_SolicitudUsuario_Info> metadataUserRequests = new List<CLS_SolicitudUsuario_Info>();

        public void Add(CLS_SolicitudUsuario_Info userRequest)
        {
            lock (metadataUserRequests)
            {
                metadataUserRequests.Add(userRequest);
            }
        }

        public void Remove(CLS_SolicitudUsuario_Info userRequest)
        {
            lock (metadataUserRequests)
            {
                // Removes by object equality; the Contains check makes a missing request a no-op,
                // and only the first equal entry is removed.
                if (!metadataUserRequests.Any() || !metadataUserRequests.Contains(userRequest))
                    return;
                metadataUserRequests.Remove(userRequest);
            }
        }

        public void Remove(string internalId)
        {
            lock (metadataUserRequests)
            {
                if (!metadataUserRequests.Any()) return;
                // Entries with a blank IdInterno never match, so a null or whitespace internalId
                // removes nothing; only the first match is removed.
                var request = metadataUserRequests.Find(x =>
                    !string.IsNullOrWhiteSpace(x.IdInterno) && x.IdInterno == internalId);
                if (request == null) return;
                metadataUserRequests.Remove(request);
            }
        }

        public void Remove(int id)
        {
            lock (metadataUserRequests)
            {
                if (!metadataUserRequests.Any()) return;
                // Requiring Id > 0 means Remove(0) or a negative id removes nothing, even though
                // FindById(0) can still return an entry with Id 0.
                var request = metadataUserRequests.Find(x =>
                    x.Id > 0 && x.Id == id);
                if (request == null) return;
                metadataUserRequests.Remove(request);
            }
        }

        public void Remove(int id, int projectId)
        {
            lock (metadataUserRequests)
            {
                if (!metadataUserRequests.Any()) return;
                // Both Id and IdProject must be positive to match, so entries with a zero or
                // negative Id or IdProject cannot be removed this way.
                var request = metadataUserRequests.Find(x =>
                    x.Id > 0 && x.Id == id && x.IdProject > 0 && x.IdProject == projectId);
                if (request == null) return;
                metadataUserRequests.Remove(request);
            }
        }

        public CLS_SolicitudUsuario_Info Find(string internalId)
        {
            lock (metadataUserRequests)
            {
                // Unlike Remove(string), there is no blank check here: Find(null) returns the
                // first entry whose IdInterno is null.
                return metadataUserRequests.Any() ? metadataUserRequests.Find(x => x.IdInterno == internalId) : null;
            }
        }

        public CLS_SolicitudUsuario_Info FindById(int id)
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Any() ? metadataUserRequests.Find(x => x.Id == id) : null;
            }
        }

        public CLS_SolicitudUsuario_Info FindByIdAndProjectId(int id, int projectId)
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Any()
                    ? metadataUserRequests.Find(x => x.Id == id && x.IdProject == projectId)
                    : null;
            }
        }

        public int Count()
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Count;
            }
        }

        public int Count(int projectId)
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Count(x => x.IdProject == projectId);
            }
        }

        public int Count(int projectId, CLS_SolicitudUsuario_Info.RequestPriority requestPriority)
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Count(x => x.IdProject == projectId && x.Priority == requestPriority);
            }
        }

        public int Count(int projectId, CLS_SolicitudUsuario_Info.RequestPriority requestPriority,
            CLS_SolicitudUsuario_Info.Tipo_Comprobante invoiceType)
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Count(x =>
                    x.IdProject == projectId && x.Priority == requestPriority && x.TipoComprobante == invoiceType);
            }
        }

        public List<CLS_SolicitudUsuario_Info> GetAll()
        {
            lock (metadataUserRequests)
            {
                return new List<CLS_SolicitudUsuario_Info>(metadataUserRequests);
            }
        }

        public List<CLS_SolicitudUsuario_Info> GetAll(bool onlyInProcess)
        {
            lock (metadataUserRequests)
            {
                // Returns requests that are waiting in EnEspera or have status 0, are not yet
                // marked CheckMetadatos, and are in the ReadyForDownloadMetadata internal state.
                return metadataUserRequests.FindAll(x =>
                    (x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera ||
                     x.EstatusSolicitud == 0) && !x.CheckMetadatos &&
                    x.Status == CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata);
            }
        }

        public List<CLS_SolicitudUsuario_Info> GetAll(int projectId)
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.FindAll(x => x.IdProject == projectId);
            }
        }

        public void Clear()
        {
            lock (metadataUserRequests)
            {
                metadataUserRequests.Clear();
            }
        }

        public void Clear(int projectId)
        {
            lock (metadataUserRequests)
            {
                // Entries of the project that are still marked Processing are kept, so requests
                // being processed stay in the queue.
                metadataUserRequests.RemoveAll(x => x.IdProject == projectId && !x.Processing);
            }
        }

        public bool Any()
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Any();
            }
        }

        public bool Any(int projectId)
        {
            lock (metadataUserRequests)
            {
                return metadataUserRequests.Any(x => x.IdProject == projectId);
            }
        }
    }
}
