/*
 * Runs the inherited resource checks with debug mode off and adds a database check over every
 * configured connection string. Internet, disk, folder-permission and RAM checks defer to the base
 * class, and the CPU check does nothing. For each connection, a failure whose message mentions the
 * SQL transaction log triggers an attempt to shrink that log instead of being reported directly.
 * All other failures, and failed cleanups, are collected and raised together as one exception.
 */
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Text;

namespace SATProcessCore.BusinessLayer.SystemResources
{
    internal class CLS_CustomVerifyResources : CLS_VerifyResources
    {
        /// <summary>
        /// When this is null or empty, VerifyDataBase checks nothing and never throws.
        /// </summary>
        public List<string> ConnectionStrings { get; set; }

        public CLS_CustomVerifyResources() : base()
        {
            this.SetAsDebugMode(false);
        }

        protected override void VerifyInternet()
        {
            base.VerifyInternet();
        }

        protected override void VerifyDiskSpace()
        {
            base.VerifyDiskSpace();
        }

        protected override void VerifyFolderPermissions()
        {
            base.VerifyFolderPermissions();
        }

        protected override void VerifyCpuUsage()
        {
            //no implementation
        }

        protected override void VerifyRamUsage()
        {
            base.VerifyRamUsage();
        }

        protected override void VerifyDataBase()
        {
            // Messages are gathered across all connections so that one failing database does not
            // stop the checks on the rest.
            var generalErrorMessage = string.Empty;

            if (this.ConnectionStrings != null && this.ConnectionStrings.Count > 0)
            {
                foreach (var connectionString in this.ConnectionStrings)
                {
                    try
                    {
                        // These run in order, so a failed connection check skips the size and log
                        // checks for that connection string.
                        VerifyDataBaseConnection(connectionString);
                        VerifySizeOfDatabaseDriveUnit(connectionString, 1024);
                        VerifyDataBaseTransactionLog(connectionString, 99.7F);
                    }
                    catch (Exception ex)
                    {
                        Funciones.Log($"Database Error: {ex.Message}", "VerifyResources");

                        // A full log is recognised only by this text in the message. When the
                        // cleanup succeeds it returns an empty string, and that database then adds
                        // no error.
                        if (ex.Message.Contains("SQL Transaction Log"))
                        {
                            generalErrorMessage += TryToCleanDataBaseLogFile(connectionString);
                        }
                        else
                        {
                            generalErrorMessage += ex.Message;
                        }
                    }
                }

                // Raised once, after every connection string has been tried.
                if (!string.IsNullOrWhiteSpace(generalErrorMessage))
                {
                    throw new Exception(generalErrorMessage);
                }
            }
        }

        private string TryToCleanDataBaseLogFile(string connectionString)
        {
            try
            {
                // The log file name below is built as the database name plus "_Log", so the shrink
                // only finds a log file that follows that naming.
                var database = this.GetDataBaseConnectionObject(connectionString);
                var sqlInstructions = new StringBuilder();

                sqlInstructions.AppendLine($"ALTER DATABASE {QuoteName(database.DataBase)}"); //WE SET THE DATABASE INTO SIMPLE RECOVERY MODE
                sqlInstructions.AppendLine($"SET RECOVERY SIMPLE;");
                // The shrink runs between the two recovery-mode changes, so the database ends back
                // in full recovery only if every statement in the batch succeeds.
                sqlInstructions.AppendLine($"DBCC SHRINKFILE({QuoteName(database.DataBase + "_Log")}, 1);"); //WE CLEAN THE LOG FILE
                sqlInstructions.AppendLine($"ALTER DATABASE {QuoteName(database.DataBase)}"); //WE SET THE DATABASE INTO FULL RECOVERY MODE
                sqlInstructions.AppendLine($"SET RECOVERY FULL;");

                SqlHelper.ExecuteNonQuery(sqlInstructions.ToString(), connectionString);

                return string.Empty;
            }
            catch (Exception ex)
            {
                // Failures are returned as text rather than thrown, so VerifyDataBase adds them to
                // its combined message.
                return $"{nameof(TryToCleanDataBaseLogFile)}: {ex.Message}";
            }
        }

        private static string QuoteName(string identifier)
        {
            // Brackets the identifier and doubles any closing bracket. For example, "a]b" becomes
            // "[a]]b]", and null becomes "[]".
            return "[" + (identifier ?? string.Empty).Replace("]", "]]") + "]";
        }

        public override bool IsResourceEnabledToBeVerified(eResources resourceToCheck = eResources.ALL_RESOURCES)
        {
            var result = base.IsResourceEnabledToBeVerified(resourceToCheck);
            return result;
        }
    }
}
