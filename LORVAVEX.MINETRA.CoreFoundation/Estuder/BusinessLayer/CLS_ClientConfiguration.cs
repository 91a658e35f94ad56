using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    /// <summary>
    /// Reads the client's general configuration (DBCONFIGURATION of the Estuder database, one row).
    /// </summary>
    public class CLS_ClientConfiguration
    {
        public string ConnectionString { get; set; }

        public CLS_ClientConfiguration()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.EstuderConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.EstuderConnectionString;
        }

        /// <summary>
        /// The configuration; with no row yet, an empty one (no mail account, no monitoring).
        /// </summary>
        public CLS_EstuderConfigurationInfo GetConfig()
        {
            CLS_EstuderConfigurationInfo Info = new CLS_EstuderConfigurationInfo();
            DataTable Table = SqlHelper.ExecuteDatatable("SELECT TOP 1 Id, BackupDirectory, SmtpServer, SmtpPort, SmtpLogin, SmtpPass, SmtpSSL, AdministratorEmail, MonitoreoUSR FROM DBCONFIGURATION", ConnectionString);
            if (Table.Rows.Count == 0) return Info;
            DataRow Row = Table.Rows[0];
            Info.Id = Row["Id"] == DBNull.Value ? 0 : Convert.ToInt32(Row["Id"]);
            Info.BackupDirectory = Convert.ToString(Row["BackupDirectory"]);
            Info.SmtpServer = Convert.ToString(Row["SmtpServer"]);
            Info.SmtpPort = Row["SmtpPort"] == DBNull.Value ? 0 : Convert.ToInt32(Row["SmtpPort"]);
            Info.SmtpLogin = Convert.ToString(Row["SmtpLogin"]);
            Info.SmtpPass = Convert.ToString(Row["SmtpPass"]);
            Info.SmtpSSL = Row["SmtpSSL"] != DBNull.Value && Convert.ToBoolean(Row["SmtpSSL"]);
            Info.AdministratorEmail = Convert.ToString(Row["AdministratorEmail"]);
            Info.MonitoreoUSR = Row["MonitoreoUSR"] != DBNull.Value && Convert.ToBoolean(Row["MonitoreoUSR"]);
            return Info;
        }

        /// <summary>
        /// Writes the configuration that GetConfig reads (the row is added when there is none).
        /// Returns the rows written.
        /// </summary>
        public int Save(CLS_EstuderConfigurationInfo Info)
        {
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters("IF EXISTS (SELECT 1 FROM DBCONFIGURATION) " +
                "UPDATE DBCONFIGURATION SET SmtpServer = @SmtpServer, SmtpPort = @SmtpPort, SmtpLogin = @SmtpLogin, SmtpPass = @SmtpPass, SmtpSSL = @SmtpSSL, AdministratorEmail = @AdministratorEmail, MonitoreoUSR = @MonitoreoUSR " +
                "ELSE INSERT INTO DBCONFIGURATION (SmtpServer, SmtpPort, SmtpLogin, SmtpPass, SmtpSSL, AdministratorEmail, MonitoreoUSR) VALUES (@SmtpServer, @SmtpPort, @SmtpLogin, @SmtpPass, @SmtpSSL, @AdministratorEmail, @MonitoreoUSR); SELECT @@ROWCOUNT;",
                ConnectionString,
                new System.Data.SqlClient.SqlParameter("@SmtpServer", (object)Info.SmtpServer ?? DBNull.Value),
                new System.Data.SqlClient.SqlParameter("@SmtpPort", Info.SmtpPort),
                new System.Data.SqlClient.SqlParameter("@SmtpLogin", (object)Info.SmtpLogin ?? DBNull.Value),
                new System.Data.SqlClient.SqlParameter("@SmtpPass", (object)Info.SmtpPass ?? DBNull.Value),
                new System.Data.SqlClient.SqlParameter("@SmtpSSL", Info.SmtpSSL),
                new System.Data.SqlClient.SqlParameter("@AdministratorEmail", (object)Info.AdministratorEmail ?? DBNull.Value),
                new System.Data.SqlClient.SqlParameter("@MonitoreoUSR", Info.MonitoreoUSR));
            return Convert.ToInt32(Table.Rows[0][0]);
        }

        /// <summary>
        /// Makes the file the background image of the suite's main screen: its path in the client's
        /// configuration (DBCONFIGURATION.BackgroundImage), whose row is added when there is none.
        /// Returns the rows written.
        /// </summary>
        public int InstallBackgroundImage(string FullFileName)
        {
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters("IF EXISTS (SELECT 1 FROM DBCONFIGURATION) UPDATE DBCONFIGURATION SET BackgroundImage = @Path " +
                "ELSE INSERT INTO DBCONFIGURATION (BackgroundImage) VALUES (@Path); SELECT @@ROWCOUNT;", ConnectionString, new System.Data.SqlClient.SqlParameter("@Path", FullFileName ?? ""));
            return Convert.ToInt32(Table.Rows[0][0]);
        }
    }
}
