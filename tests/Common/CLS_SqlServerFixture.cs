using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// SQL Server's replacement as the build leaves it (stubs/SqlServer/bin/Release/SqlServer.exe),
    /// started under mono on a free port of 127.0.0.1 with a data folder of its own, where it makes
    /// the project's eBook, password and Estuder databases from the schema (Database/*.sql). The
    /// Lorvavex.sys of Folder points at it. On Dispose the server stops and its folder goes.
    /// </summary>
    public class CLS_SqlServerFixture : IDisposable
    {
        public const string DbSystem = "eBook";
        public const string DbPass = "Password";
        public const string DbEstuder = "Estuder";

        private readonly Process Server;
        private readonly StringBuilder Output = new StringBuilder();

        public CLS_SqlServerFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Suite.slnx")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SqlServer." + Guid.NewGuid().ToString("N"))).FullName;
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            StringBuilder arguments = new StringBuilder(string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(root, "stubs", "SqlServer", "bin", "Release", "SqlServer.exe"), Port, Directory.CreateDirectory(Path.Combine(Folder, "data")).FullName));
            foreach (var database in new[] { new { Name = DbSystem, Script = "eBook.sql" }, new { Name = DbPass, Script = "Password.sql" }, new { Name = DbEstuder, Script = "Estuder.sql" } })
            {
                arguments.AppendFormat(" \"{0}={1}\"", database.Name, Path.Combine(root, "Database", database.Script));
            }
            Server = new Process { StartInfo = new ProcessStartInfo("mono", arguments.ToString()) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true } };
            Server.OutputDataReceived += (sender, e) => { lock (Output) Output.AppendLine(e.Data); };
            Server.ErrorDataReceived += (sender, e) => { lock (Output) Output.AppendLine(e.Data); };
            Server.Start();
            Server.BeginOutputReadLine();
            Server.BeginErrorReadLine();
            WaitForDatabases();

            new CLS_Config99(CLS_Config99.DefaultFileSysName, Folder)
            {
                Server = "127.0.0.1," + Port, Username = "sa", Password = "", DbSystem = DbSystem, DbPass = DbPass, DbEstuder = DbEstuder,
                ProjectCode = "1", ProjectName = "Pruebas"
            }.Save();
        }

        /// <summary>
        /// The folder of Lorvavex.sys (and of the databases, under data).
        /// </summary>
        public string Folder { get; }
        public int Port { get; }

        public string ConnectionString(string Database)
        {
            return SqlHelper.BuildSQLConnectionString("127.0.0.1," + Port, "sa", "", Database);
        }

        /// <summary>
        /// Adds a user to the password database, as the README's INSERT does.
        /// </summary>
        public void AddUser(string Initials, string Login, string Password, string Name)
        {
            SqlHelper.ExecuteDatatableWithParameters("INSERT INTO " + CLS_USUARIO.TableName + " (INICPW, LOGINPW, PASSPW, NOMPW) VALUES (@Initials, @Login, @Password, @Name)",
                ConnectionString(DbPass), new SqlParameter("@Initials", Initials), new SqlParameter("@Login", Login), new SqlParameter("@Password", Password), new SqlParameter("@Name", Name));
        }

        /// <summary>
        /// Points GLOBAL.CONFIG at the Lorvavex.sys of Folder, not read yet, as a program's start
        /// finds it beside the program; disposing the result puts back the configuration and the
        /// signed-in user there were before.
        /// </summary>
        public IDisposable UseConfig()
        {
            CLS_Config99 config = GLOBAL.CONFIG;
            CLS_USUARIO user = GLOBAL.gUsuario;
            GLOBAL.CONFIG = new CLS_Config99(CLS_Config99.DefaultFileSysName, Folder);
            return new Restore(() =>
            {
                GLOBAL.CONFIG = config;
                GLOBAL.gUsuario = user;
            });
        }

        /// <summary>
        /// Waits until the server takes a connection to each database; a server that ends first, or
        /// takes none in a minute, fails the tests with what it printed.
        /// </summary>
        private void WaitForDatabases()
        {
            Stopwatch waited = Stopwatch.StartNew();
            foreach (string database in new[] { DbSystem, DbPass, DbEstuder })
            {
                while (!SqlHelper.VerifyDatabaseConnection(ConnectionString(database), 2))
                {
                    if (Server.HasExited || waited.Elapsed > TimeSpan.FromMinutes(1))
                    {
                        Dispose();
                        lock (Output) throw new Exception("SQL Server's replacement did not start: " + Output);
                    }
                    Thread.Sleep(200);
                }
            }
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            if (!Server.HasExited)
            {
                Server.Kill();
                Server.WaitForExit(10000);
            }
            Server.Dispose();
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action Undo;

            public Restore(Action Undo)
            {
                this.Undo = Undo;
            }

            public void Dispose()
            {
                Undo();
            }
        }
    }

    /// <summary>
    /// The tests that sign in against the replacement share one server and run alone, since they
    /// change the process's configuration (GLOBAL).
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class CLS_SqlServerCollection : ICollectionFixture<CLS_SqlServerFixture>
    {
        public const string Name = "SQL Server";
    }
}
