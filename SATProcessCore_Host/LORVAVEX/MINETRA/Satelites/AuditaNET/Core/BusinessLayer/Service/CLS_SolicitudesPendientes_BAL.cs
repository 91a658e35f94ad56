using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System.Collections.Generic;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    /// <summary>
    /// The SAT requests the monitor follows before they move to the download, extraction or
    /// importation lists. Like those lists, every instance shares one static list, which is also
    /// the lock object of every method.
    /// </summary>
    internal class CLS_SolicitudesPendientes_BAL
    {
        public static List<CLS_SolicitudInfo> _SolicitudesSat = new List<CLS_SolicitudInfo>();

        public void Add(CLS_SolicitudInfo solicitudSat)
        {
            lock (_SolicitudesSat)
            {
                if (_SolicitudesSat.Find(x => x.IdSolicitud != null && x.IdSolicitud.Equals(solicitudSat.IdSolicitud, System.StringComparison.OrdinalIgnoreCase)) is null)
                {
                    _SolicitudesSat.Add(solicitudSat);
                }
            }
        }

        /// <summary>
        /// True when a request with that id was in the list and is taken out.
        /// </summary>
        public bool Remove(string idSolicitudSat)
        {
            lock (_SolicitudesSat)
            {
                CLS_SolicitudInfo solicitud = _SolicitudesSat.Find(x => !string.IsNullOrWhiteSpace(x.IdSolicitud) && x.IdSolicitud == idSolicitudSat);
                return solicitud != null && _SolicitudesSat.Remove(solicitud);
            }
        }

        public void Remove(int Id, int ProjectId)
        {
            lock (_SolicitudesSat)
            {
                CLS_SolicitudInfo solicitud = _SolicitudesSat.Find(x => x.Id > 0 && x.Id == Id && x.ProjectId > 0 && x.ProjectId == ProjectId);
                if (solicitud != null)
                {
                    _SolicitudesSat.Remove(solicitud);
                }
            }
        }

        public CLS_SolicitudInfo Find(string idSolicitudSat)
        {
            lock (_SolicitudesSat)
            {
                return _SolicitudesSat.Find(x => x.IdSolicitud == idSolicitudSat);
            }
        }

        public CLS_SolicitudInfo FindByIdAndIdProject(int Id, int IdProject)
        {
            lock (_SolicitudesSat)
            {
                return _SolicitudesSat.Find(x => x.Id == Id && x.ProjectId == IdProject);
            }
        }

        public List<CLS_SolicitudInfo> GetAll(bool cloneList = false)
        {
            lock (_SolicitudesSat)
            {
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
    }
}
