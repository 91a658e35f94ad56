using SATProcessCore.BusinessLayer.Service;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// Downloads from the SAT the packages of a download request (its NUM_DOC) of the project
    /// selected, through the download center (CLS_DescargaCFDI_BAL); the download runs as the
    /// object is built.
    /// </summary>
    public class CLS_DownloadCFDIs
    {
        public CLS_DownloadCFDIs(int SolicitudId)
        {
            new CLS_DescargaCFDI_BAL(PROCNASA.GLOBAL.CONFIG.SystemConnectionString).StartProcess(SolicitudId);
        }
    }
}
