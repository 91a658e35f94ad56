namespace LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects
{
    /// <summary>
    /// A project of a multi-company installation (DBPROJECTS of the corporate database, or
    /// Projects.sys): its key and name and the server, user, password and database of its eBook,
    /// Estuder and password databases.
    /// </summary>
    public class CLS_ProjectInfo
    {
        public int Id { get; set; }
        public string ProjectKey { get; set; }
        public string ConfigurationName { get; set; }

        public string EbookServer { get; set; }
        public string EbookUser { get; set; }
        public string EbookPassword { get; set; }
        public string EbookDatabase { get; set; }

        public string EstuderServer { get; set; }
        public string EstuderUser { get; set; }
        public string EstuderPassword { get; set; }
        public string EstuderDatabase { get; set; }

        public string PasswordServer { get; set; }
        public string PasswordUser { get; set; }
        public string PasswordPassword { get; set; }
        public string PasswordDatabase { get; set; }

        /// <summary>
        /// The licence of the project: its serial's key, the serial and the licence object.
        /// </summary>
        public int IdSerial { get; set; }
        public string LicenseSerial { get; set; }
        public string LicenseObjectId { get; set; }
    }
}
