namespace SATProcessCore.EntityObjects.Permissions
{
    /// <summary>
    /// A project the service user may work on, with the connections to its eBook, Estuder and
    /// password databases; fiel, ciec and path tell whether its FIEL, SAT password and download
    /// folders are in place (Funciones.VerifyResources).
    /// </summary>
    public class Project
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public string EbookConnectionString { get; set; }
        public string EstuderConnectionString { get; set; }
        public string PasswordConnectionString { get; set; }
        public bool fiel { get; set; }
        public bool ciec { get; set; }
        public bool path { get; set; }
    }
}
