using System.Xml.Linq;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Configuration of the current project, read from Lorvavex.sys (or the file name given):
    /// one server with the eBook (system), password and Estuder databases, the credentials, the
    /// project and its licence data. Read builds the three connection strings.
    /// </summary>
    public class CLS_Config99 : CLS_SysFile
    {
        public const string DefaultFileSysName = "Lorvavex";

        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string UsernameEstuder { get; set; }
        public string PasswordEstuder { get; set; }
        public string DbSystem { get; set; }
        public string DbPass { get; set; }
        public string DbEstuder { get; set; }
        public string ProjectCode { get; set; }
        public string ProjectName { get; set; }
        public string LicenseCode { get; set; }
        public string LicenseSerial { get; set; }
        public string LicenseObjectId { get; set; }

        public string SystemConnectionString { get; set; }
        public string PassConnectionString { get; set; }
        public string EstuderConnectionString { get; set; }
        public string CONN_STRING_SIST { get; set; }
        public string CONN_STRING_PASS { get; set; }
        public string CONN_STRING_BOOK { get; set; }
        public string CLAVE_SISTEMA { get; set; }

        private XDocument Document;

        public CLS_Config99() : this(DefaultFileSysName) { }

        public CLS_Config99(string FileSysName) : this(FileSysName, null) { }

        public CLS_Config99(string FileSysName, string Path) : base(FileSysName, Path) { }

        protected override void Apply(string Name, string Value)
        {
            switch (Name)
            {
                case "Server": Server = Value; break;
                case "Username": Username = Value; break;
                case "Password": Password = Value; break;
                case "UsernameEstuder": UsernameEstuder = Value; break;
                case "PasswordEstuder": PasswordEstuder = Value; break;
                case "DbSystem": DbSystem = Value; break;
                case "DbPass": DbPass = Value; break;
                case "DbEstuder": DbEstuder = Value; break;
                case "ProjectCode": ProjectCode = Value; break;
                case "ProjectName": ProjectName = Value; break;
                case "LicenseCode": LicenseCode = Value; break;
                case "LicenseSerial": LicenseSerial = Value; break;
                case "LicenseObjectId": LicenseObjectId = Value; break;
            }
        }

        /// <summary>
        /// Builds the document of the file from the values held now: the root named after the
        /// file, one element per setting, as Read takes them back.
        /// </summary>
        public void LoadXMLSchema()
        {
            Document = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement(System.IO.Path.GetFileNameWithoutExtension(FullFileName),
                    new XElement("Server", Server ?? ""),
                    new XElement("Username", Username ?? ""),
                    new XElement("Password", Password ?? ""),
                    string.IsNullOrEmpty(UsernameEstuder) ? null : new XElement("UsernameEstuder", UsernameEstuder),
                    string.IsNullOrEmpty(UsernameEstuder) ? null : new XElement("PasswordEstuder", PasswordEstuder ?? ""),
                    new XElement("DbSystem", DbSystem ?? ""),
                    new XElement("DbPass", DbPass ?? ""),
                    new XElement("DbEstuder", DbEstuder ?? ""),
                    new XElement("ProjectCode", ProjectCode ?? ""),
                    new XElement("ProjectName", ProjectName ?? ""),
                    new XElement("LicenseCode", LicenseCode ?? ""),
                    new XElement("LicenseSerial", LicenseSerial ?? ""),
                    new XElement("LicenseObjectId", LicenseObjectId ?? "")));
        }

        /// <summary>
        /// Writes the file (FullFileName) from the document LoadXMLSchema built, building it first
        /// when it was not.
        /// </summary>
        public void Save()
        {
            if (Document == null)
            {
                LoadXMLSchema();
            }
            Document.Save(FullFileName);
        }

        /// <summary>
        /// The Estuder database takes its own credentials when the file gives them.
        /// </summary>
        protected override void AfterRead()
        {
            SystemConnectionString = SqlHelper.BuildSQLConnectionString(Server, Username, Password, DbSystem);
            PassConnectionString = SqlHelper.BuildSQLConnectionString(Server, Username, Password, DbPass);
            EstuderConnectionString = string.IsNullOrEmpty(UsernameEstuder)
                ? SqlHelper.BuildSQLConnectionString(Server, Username, Password, DbEstuder)
                : SqlHelper.BuildSQLConnectionString(Server, UsernameEstuder, PasswordEstuder, DbEstuder);
        }
    }
}
