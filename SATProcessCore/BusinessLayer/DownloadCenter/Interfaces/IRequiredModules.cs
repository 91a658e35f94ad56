using System.Collections.Generic;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Módulos que necesita cada tipo de documento del centro de descargas.
    /// </summary>
    public interface IRequiredModules
    {
        List<CLS_RequiredModules_Info> GetEntityObjects();
        int Save(CLS_RequiredModules_Info RequiredModulesInfo);
    }
}
