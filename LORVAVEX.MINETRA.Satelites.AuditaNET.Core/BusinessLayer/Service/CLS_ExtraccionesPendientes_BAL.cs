/*
 * Keeps a registry of pending SAT requests in one static list that every instance of the class
 * shares. Each member locks that list before touching it, so adds, removes, lookups and counts
 * from different threads run one at a time. Requests enter once per IdSolicitud through Add. They
 * leave through a Remove overload keyed by object, by IdSolicitud text, or by Id plus ProjectId.
 * Lookups and counts read the list without changing it.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;
using System.Collections.Generic;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    internal class CLS_ExtraccionesPendientes_BAL
    {
        /// <summary>
        /// Static, so every instance sees the same entries; it is also the lock object, so
        /// replacing it would leave threads locking different objects.
        /// </summary>
        public static List<CLS_SolicitudInfo> _SolicitudesSat = new List<CLS_SolicitudInfo>();

        public void Add(CLS_SolicitudInfo solicitudSat)
        {
            lock (_SolicitudesSat)
            {
                if (_SolicitudesSat != null)
                {
                    // The duplicate check ignores case, so "ABC" and "abc" count as one request. A
                    // stored entry with a null IdSolicitud never counts as a duplicate.
                    if (_SolicitudesSat.Find(x => x.IdSolicitud != null && x.IdSolicitud.Equals(solicitudSat.IdSolicitud, System.StringComparison.OrdinalIgnoreCase)) is null)
                    {
                        _SolicitudesSat.Add(solicitudSat);
                    }
                }
            }
        }

        public void Remove(CLS_SolicitudInfo solicitudSat)
        {
            lock (_SolicitudesSat)
            {
                // Contains and Remove compare with the element type's Equals, and only the first
                // equal entry is removed.
                if (_SolicitudesSat != null && _SolicitudesSat.Count > 0 && _SolicitudesSat.Contains(solicitudSat))
                {
                    _SolicitudesSat.Remove(solicitudSat);
                }
            }
        }

        public void Remove(string idSolicitudSat)
        {
            lock (_SolicitudesSat)
            {
                if (_SolicitudesSat != null && _SolicitudesSat.Count > 0)
                {
                    // Unlike Add, this match is case-sensitive, so with "ABC" stored,
                    // Remove("abc") leaves it in place; blank stored ids never match, and only the
                    // first match goes.
                    CLS_SolicitudInfo solicitud = _SolicitudesSat.Find(x => !string.IsNullOrWhiteSpace(x.IdSolicitud) && x.IdSolicitud == idSolicitudSat);
                    if (solicitud != null)
                    {
                        _SolicitudesSat.Remove(solicitud);
                    }
                }
            }
        }

        public void Remove(int Id, int ProjectId)
        {
            lock (_SolicitudesSat)
            {
                if (_SolicitudesSat != null && _SolicitudesSat.Count > 0)
                {
                    // Both stored values must be positive, so Remove(0, 0) removes nothing even
                    // when FindByIdAndIdProject(0, 0) would return an entry.
                    CLS_SolicitudInfo solicitud = _SolicitudesSat.Find(x => x.Id > 0 && x.Id == Id && x.ProjectId > 0 && x.ProjectId == ProjectId);
                    if (solicitud != null)
                    {
                        _SolicitudesSat.Remove(solicitud);
                    }
                }
            }
        }

        public CLS_SolicitudInfo Find(string idSolicitudSat)
        {
            lock (_SolicitudesSat)
            {
                if (_SolicitudesSat != null && _SolicitudesSat.Count > 0)
                {
                    // There is no blank guard here, so Find(null) returns the first entry whose
                    // IdSolicitud is null.
                    return _SolicitudesSat.Find(x => x.IdSolicitud == idSolicitudSat);
                }

                return null;
            }
        }

        public CLS_SolicitudInfo FindById(int Id)
        {
            lock (_SolicitudesSat)
            {
                if (_SolicitudesSat != null && _SolicitudesSat.Count > 0)
                {
                    // ProjectId is ignored, so when two projects share an Id the entry nearer the
                    // front of the list wins.
                    return _SolicitudesSat.Find(x => x.Id == Id);
                }

                return null;
            }
        }

        public CLS_SolicitudInfo FindByIdAndIdProject(int Id, int IdProject)
        {
            lock (_SolicitudesSat)
            {
                if (_SolicitudesSat != null && _SolicitudesSat.Count > 0)
                {
                    return _SolicitudesSat.Find(x => x.Id == Id && x.ProjectId == IdProject);
                }

                return null;
            }
        }

        public int Count()
        {
            lock (_SolicitudesSat)
            {
                return _SolicitudesSat.Count;
            }
        }

        public int Count(int projectId)
        {
            lock (_SolicitudesSat)
            {
                return _SolicitudesSat.Count(x => x.ProjectId == projectId);
            }
        }

        public int Count(int projectId, SolicitudSAT.InvoiceType invoiceType)
        {
            lock (_SolicitudesSat)
            {
                return _SolicitudesSat.Count(x => x.ProjectId == projectId && x.InvoiceType == invoiceType);
            }
        }

        public List<CLS_SolicitudInfo> GetAll(bool cloneList = false)
        {
            lock (_SolicitudesSat)
            {
                // With cloneList false the caller gets the live shared list, and the lock ends at
                // return; the clone is a shallow copy holding the same entry objects.
                return cloneList ? new List<CLS_SolicitudInfo>(_SolicitudesSat) : _SolicitudesSat;
            }
        }

        public bool Any()
        {
            lock (_SolicitudesSat)
            {
                return _SolicitudesSat.Any();
            }
        }

        public bool Any(int projectId)
        {
            lock (_SolicitudesSat)
            {
                return _SolicitudesSat.Any(x => x.ProjectId == projectId);
            }
        }
    }
}
