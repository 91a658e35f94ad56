using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Corporate (multi-company) configuration, read from ConsoftCorp.sys or MinetraCorp.sys: the
    /// server of the corporate databases DbMinetra and DbConsoft and their credentials.
    /// </summary>
    public class CLS_ConfigCorp : CLS_SysFile
    {
        /// <summary>
        /// Used by the parameterless constructor, with a null Path passed on to the base.
        /// </summary>
        public const string DefaultFileSysName = "ConsoftCorp";

        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string DbMinetra { get; set; }
        public string DbConsoft { get; set; }
        public string DbMinetraServer { get; set; }
        public string DbMinetraConnectionString { get; set; }
        public string DbConsoftConnectionString { get; set; }

        public CLS_ConfigCorp() : this(DefaultFileSysName, null) { }

        public CLS_ConfigCorp(string FileSysName, string Path) : base(FileSysName, Path) { }

        protected override void Apply(string Name, string Value)
        {
            // Names are matched exactly, case included. Any other name is ignored, and a name seen
            // twice keeps its later value.
            switch (Name)
            {
                case "Server": Server = Value; break;
                case "Username": Username = Value; break;
                case "Password": Password = Value; break;
                case "DbMinetra": DbMinetra = Value; break;
                case "DbConsoft": DbConsoft = Value; break;
            }
        }

        protected override void AfterRead()
        {
            // Both connection strings share the server and credentials; only the database differs.
            // A key missing from the file leaves its property null when they are built.
            DbMinetraServer = Server;
            DbMinetraConnectionString = SqlHelper.BuildSQLConnectionString(Server, Username, Password, DbMinetra);
            DbConsoftConnectionString = SqlHelper.BuildSQLConnectionString(Server, Username, Password, DbConsoft);
        }
    }
}
