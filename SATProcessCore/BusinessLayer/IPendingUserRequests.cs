using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System.Collections.Generic;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// The in-memory list of user requests the monitor is working on (one for CFDI downloads,
    /// one for metadata downloads).
    /// </summary>
    public interface IPendingUserRequests
    {
        void Add(CLS_SolicitudUsuario_Info userRequest);
        void Remove(CLS_SolicitudUsuario_Info userRequest);
        CLS_SolicitudUsuario_Info Find(string internalId);
        int Count();
        int Count(int projectId);
        int Count(int projectId, CLS_SolicitudUsuario_Info.RequestPriority requestPriority);
        int Count(int projectId, CLS_SolicitudUsuario_Info.RequestPriority requestPriority, CLS_SolicitudUsuario_Info.Tipo_Comprobante invoiceType);
        List<CLS_SolicitudUsuario_Info> GetAll(bool onlyInProcess);
        bool Any();
    }
}
