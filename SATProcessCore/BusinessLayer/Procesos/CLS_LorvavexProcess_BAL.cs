using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.BusinessLayer.Procesos
{
    /// <summary>
    /// Business object of the suite's processes (CLS_LorvavexProcess_Info), bound to the project's
    /// system database.
    /// </summary>
    public class CLS_LorvavexProcess_BAL
    {
        public string ConnectionString { get; set; }

        public CLS_LorvavexProcess_BAL(string ConnectionString = "")
        {
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
        }
    }
}
