using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    /// <summary>
    /// The projects of a multi-company installation: a row of DBPROJECTS of the corporate database,
    /// or a Project element of Projects.sys beside the program. Credentials may be kept encrypted
    /// (CLS_Encryption) or in plain text.
    /// </summary>
    public class CLS_Project
    {
        public const string ProjectsFileName = "Projects.sys";

        /// <summary>
        /// The project of a DBPROJECTS row, its credentials in plain text.
        /// </summary>
        public CLS_ProjectInfo GetEntityObjectDecrypt(DataRow Row)
        {
            return Build(Name => Row.Table.Columns.Contains(Name) && Row[Name] != DBNull.Value ? Convert.ToString(Row[Name]) : null);
        }

        /// <summary>
        /// The project with that id in Projects.sys; null when the file or the project is missing.
        /// </summary>
        public CLS_ProjectInfo GetProjectFromSys(int ProjectId)
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectsFileName);
            if (!File.Exists(fileName))
            {
                return null;
            }
            XElement project = XDocument.Load(fileName).Root.Elements("Project").FirstOrDefault(x => (string)x.Element("ProjectId") == ProjectId.ToString());
            if (project == null)
            {
                return null;
            }
            return Build(Name => project.Elements().FirstOrDefault(x => string.Equals(x.Name.LocalName, Name, StringComparison.OrdinalIgnoreCase))?.Value.Trim());
        }

        /// <summary>
        /// Every project of Projects.sys beside the program; none when the file is missing.
        /// </summary>
        public List<CLS_ProjectInfo> DeserializeProjects()
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectsFileName);
            if (!File.Exists(fileName))
            {
                return new List<CLS_ProjectInfo>();
            }
            return XDocument.Load(fileName).Root.Elements("Project")
                .Select(project => Build(Name => project.Elements().FirstOrDefault(x => string.Equals(x.Name.LocalName, Name, StringComparison.OrdinalIgnoreCase))?.Value.Trim()))
                .ToList();
        }

        /// <summary>
        /// The configuration (Lorvavex.sys) that points the program at the project: its name and
        /// code, its databases and their connection strings.
        /// </summary>
        public CLS_Config99 GetConnectionStringsObject(CLS_ProjectInfo Project)
        {
            CLS_Config99 config = new CLS_Config99
            {
                ProjectName = Project.ConfigurationName,
                ProjectCode = Project.Id.ToString(),
                LicenseSerial = Project.LicenseSerial,
                LicenseObjectId = Project.LicenseObjectId,
                Server = Project.EbookServer,
                Username = Project.EbookUser,
                Password = Project.EbookPassword,
                DbSystem = Project.EbookDatabase,
                DbEstuder = Project.EstuderDatabase,
                DbPass = Project.PasswordDatabase,
                SystemConnectionString = SqlHelper.BuildSQLConnectionString(Project.EbookServer, Project.EbookUser, Project.EbookPassword, Project.EbookDatabase),
                EstuderConnectionString = SqlHelper.BuildSQLConnectionString(Project.EstuderServer, Project.EstuderUser, Project.EstuderPassword, Project.EstuderDatabase),
                PassConnectionString = SqlHelper.BuildSQLConnectionString(Project.PasswordServer, Project.PasswordUser, Project.PasswordPassword, Project.PasswordDatabase)
            };
            config.CONN_STRING_BOOK = config.SystemConnectionString;
            config.CONN_STRING_SIST = config.EstuderConnectionString;
            config.CONN_STRING_PASS = config.PassConnectionString;
            return config;
        }

        /// <summary>
        /// True when the eBook, Estuder and password databases of the project all answer.
        /// </summary>
        public bool VerifyConnectionToProjectDatabases(CLS_ProjectInfo Project)
        {
            CLS_Config99 config = GetConnectionStringsObject(Project);
            return SqlHelper.VerifyDatabaseConnection(config.SystemConnectionString)
                && SqlHelper.VerifyDatabaseConnection(config.EstuderConnectionString)
                && SqlHelper.VerifyDatabaseConnection(config.PassConnectionString);
        }

        /// <summary>
        /// Backs up the project's eBook, Estuder and password databases to the backup directory of
        /// the client's configuration, on the database server (DATABASE_yyyyMMddHHmmss.bak); true
        /// when every backup was written, false when no directory is configured.
        /// </summary>
        public bool BackupProject(CLS_Config99 Config)
        {
            string directory = new Estuder.BusinessLayer.CLS_ClientConfiguration { ConnectionString = Config.EstuderConnectionString }.GetConfig().BackupDirectory;
            if (string.IsNullOrWhiteSpace(directory))
            {
                return false;
            }
            string stamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            foreach (var database in new[] { new { Name = Config.DbSystem, ConnectionString = Config.SystemConnectionString },
                                              new { Name = Config.DbEstuder, ConnectionString = Config.EstuderConnectionString },
                                              new { Name = Config.DbPass, ConnectionString = Config.PassConnectionString } })
            {
                if (string.IsNullOrWhiteSpace(database.Name))
                {
                    continue;
                }
                SqlHelper.ExecuteDatatableWithParameters(
                    "DECLARE @Sql NVARCHAR(MAX) = N'BACKUP DATABASE ' + QUOTENAME(@Database) + N' TO DISK = @File WITH INIT'; EXEC sp_executesql @Sql, N'@File NVARCHAR(4000)', @File;",
                    database.ConnectionString,
                    new System.Data.SqlClient.SqlParameter("@Database", database.Name),
                    new System.Data.SqlClient.SqlParameter("@File", string.Format("{0}\\{1}_{2}.bak", directory.TrimEnd('\\', '/'), database.Name, stamp)));
            }
            return true;
        }

        private static CLS_ProjectInfo Build(Func<string, string> Value)
        {
            return new CLS_ProjectInfo
            {
                Id = Convert.ToInt32(Value("PROJECTID")),
                ProjectKey = Value("PROJECTKEY"),
                ConfigurationName = Value("PROJECTNAME"),
                EbookServer = Value("EBOOKSERVER"),
                EbookUser = Value("EBOOKUSER"),
                EbookPassword = CLS_Encryption.Decrypt(Value("EBOOKPASSWORD")),
                EbookDatabase = Value("EBOOKDATABASE"),
                EstuderServer = Value("ESTUDERSERVER"),
                EstuderUser = Value("ESTUDERUSER"),
                EstuderPassword = CLS_Encryption.Decrypt(Value("ESTUDERPASSWORD")),
                EstuderDatabase = Value("ESTUDERDATABASE"),
                PasswordServer = Value("PASSWORDSERVER"),
                PasswordUser = Value("PASSWORDUSER"),
                PasswordPassword = CLS_Encryption.Decrypt(Value("PASSWORDPASSWORD")),
                PasswordDatabase = Value("PASSWORDDATABASE")
            };
        }
    }
}
