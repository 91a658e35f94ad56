namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>
    /// The client's general configuration in the Estuder database: the mail account the products
    /// send their notices from, who receives them (AdministratorEmail, ';'-separated) and whether
    /// the users' actions are logged (MonitoreoUSR); Id is 0 while no row is saved, and
    /// BackupDirectory is the folder on the database server the backups are written to.
    /// </summary>
    public class CLS_EstuderConfigurationInfo
    {
        public int Id { get; set; }
        public string BackupDirectory { get; set; } = string.Empty;
        public string SmtpServer { get; set; } = string.Empty;
        public int SmtpPort { get; set; }
        public string SmtpLogin { get; set; } = string.Empty;
        public string SmtpPass { get; set; } = string.Empty;
        public bool SmtpSSL { get; set; }
        public string AdministratorEmail { get; set; } = string.Empty;
        public bool MonitoreoUSR { get; set; }
    }
}
