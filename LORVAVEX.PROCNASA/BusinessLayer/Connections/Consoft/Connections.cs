namespace LORVAVEX.PROCNASA.BusinessLayer.Connections.Consoft
{
    /// <summary>
    /// The eBook (Consoft) database a data class works on: the connection string it was given, or
    /// the current project's when it was given none.
    /// </summary>
    public static class Connections
    {
        public static string GetConnectionString(string ConnectionString)
        {
            return string.IsNullOrWhiteSpace(ConnectionString) ? GLOBAL.CONFIG.SystemConnectionString : ConnectionString;
        }
    }
}
