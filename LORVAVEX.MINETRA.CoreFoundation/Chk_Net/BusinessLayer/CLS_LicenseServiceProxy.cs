using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    /// <summary>
    /// The licence server (MinetraLicenseService) as the programs use it: the projects it knows and
    /// the licences of their serials. LicenseServiceActive opens the client before the other calls.
    /// The server keeps one server, user and password per project, for its three databases.
    /// </summary>
    public class CLS_LicenseServiceProxy
    {
        private MinetraLicenseService.Service m_Service;

        /// <summary>
        /// Opens the client of the licence server.
        /// </summary>
        public void LicenseServiceActive()
        {
            if (m_Service == null)
            {
                m_Service = new MinetraLicenseService.Service { AuthSoapHdValue = new MinetraLicenseService.AuthSoapHd() };
            }
        }

        /// <summary>
        /// The project with that id as the licence server keeps it; null when it has none.
        /// </summary>
        public CLS_ProjectInfo GetProject(int ProjectId)
        {
            LicenseServiceActive();
            MinetraLicenseService.CLS_ProjectInfo project = m_Service.GetProject(ProjectId);
            if (project == null)
            {
                return null;
            }
            return new CLS_ProjectInfo
            {
                Id = project.Id,
                ConfigurationName = project.ConfigurationName,
                EbookServer = project.PasswordServer,
                EbookUser = project.PasswordUser,
                EbookPassword = project.PasswordPassword,
                EbookDatabase = project.EbookDatabase,
                EstuderServer = project.PasswordServer,
                EstuderUser = project.PasswordUser,
                EstuderPassword = project.PasswordPassword,
                EstuderDatabase = project.EstuderDatabsase,
                PasswordDatabase = project.PasswordDatabase,
                PasswordServer = project.PasswordServer,
                PasswordUser = project.PasswordUser,
                PasswordPassword = project.PasswordPassword,
                LicenseObjectId = project.LicenseObjectId,
                LicenseSerial = string.Empty
            };
        }

        /// <summary>
        /// Updates the licence of the serial from the licence server.
        /// </summary>
        public void GetLicense(string LicenseSerial)
        {
            LicenseServiceActive();
            m_Service.GetLicense(LicenseSerial);
        }
    }
}
