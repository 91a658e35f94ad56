using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.Service;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// Imports into AuditaNET's books (gMaestraSAT) the CFDI the SAT handed over for a download
    /// request, through the download center's import (CLS_ImportacionCFDI_BAL).
    /// </summary>
    public class CLS_ImportarCFDISATv2
    {
        private readonly string ConnectionString;

        public CLS_ImportarCFDISATv2(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Imports the packages downloaded for the request (its NUM_DOC) of the project selected;
        /// the import's log is kept apart per project and request.
        /// </summary>
        public void ImportWeb(int ProjectId, int SolicitudId)
        {
            new CLS_ImportacionCFDI_BAL(ConnectionString) { LogIdentifier = string.Format("ImportWeb_{0}_{1}", ProjectId, SolicitudId) }.StartProcess(SolicitudId);
        }

        /// <summary>
        /// Imports the CFDI of a package (zip) or folder of XML as the request says (overwrite the
        /// CFDI already imported, keep the files); an error when the import fails.
        /// </summary>
        public void StartImport(CLS_SolicitudInfo Solicitud, string Path)
        {
            int ProjectId = Solicitud.ProjectId;
            if (ProjectId <= 0 && PROCNASA.GLOBAL.CONFIG != null)
                int.TryParse(PROCNASA.GLOBAL.CONFIG.ProjectCode, out ProjectId);
            IResult Result = new CLS_ImportacionCFDI_BAL(ConnectionString).ImportacionStartProcess(Solicitud, Path, ProjectId);
            if (Result != null && Result.Result == eTypeResult.Failed)
                throw new Exception(string.Format("StartImport: {0}", Result.Message));
        }
    }
}
