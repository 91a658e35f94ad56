// Stands for the project the maker's licence server (MinetraLicenseService) answers with.
namespace LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService
{
    public class CLS_ProjectInfo
    {
        public int Id { get; set; }
        public string ConfigurationName { get; set; }
        public string EbookDatabase { get; set; }
        public string EstuderDatabsase { get; set; }
        public string PasswordDatabase { get; set; }
        public string PasswordServer { get; set; }
        public string PasswordUser { get; set; }
        public string PasswordPassword { get; set; }
        public string LicenseObjectId { get; set; }
    }
}
