// Part of SQL Server's replacement (stubs/SqlServer): the engine: the databases of the data folder
// (DATAFOLDER/<name>.db, one SQLite file each), their creation from a T-SQL script, the sessions
// opened on them and what the sessions share (parsed batches and procedure texts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public sealed class CLS_Engine
    {
        private static readonly object RegisterLock = new object();
        private static bool Registered;

        private readonly object DatabasesLock = new object();
        private readonly object ParsedLock = new object();
        private readonly Dictionary<string, CLS_ParsedScript> Parsed = new Dictionary<string, CLS_ParsedScript>(StringComparer.Ordinal);
        private readonly Dictionary<string, Tuple<int, DateTime>> DatabaseInfo = new Dictionary<string, Tuple<int, DateTime>>(StringComparer.OrdinalIgnoreCase);
        private int NextSpid = 50;

        /// <summary>
        /// The system databases SQL Server always lists (sys.databases, DB_ID); they hold no user data here.
        /// </summary>
        internal static readonly string[] SystemDatabases = { "master", "tempdb", "model", "msdb" };

        public string DataFolder { get; }

        public CLS_Engine(string DataFolder)
        {
            this.DataFolder = Path.GetFullPath(DataFolder);
            Directory.CreateDirectory(this.DataFolder);
            Register();
        }

        /// <summary>
        /// The SQLite functions and the collation every connection uses, registered once before the
        /// first connection opens.
        /// </summary>
        private static void Register()
        {
            lock (RegisterLock)
            {
                if (Registered)
                {
                    return;
                }
                CLS_Builtins.Register();
                SqliteFunction.RegisterFunction(typeof(CLS_NoCaseCollation));
                SqliteFunction.RegisterFunction(typeof(CLS_CatalogFunction));
                SqliteFunction.RegisterFunction(typeof(CLS_UserFunction));
                Registered = true;
            }
        }

        public bool DatabaseExists(string Name) => GetDatabaseFile(Name) != null;

        /// <summary>
        /// The file of a database, its name compared without regard to case; null when there is none.
        /// </summary>
        internal string GetDatabaseFile(string Name)
        {
            if (string.IsNullOrWhiteSpace(Name) || Name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return null;
            }
            return Directory.GetFiles(DataFolder, "*.db").FirstOrDefault(x => Path.GetFileNameWithoutExtension(x).Equals(Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The user databases, named as their files are.
        /// </summary>
        internal List<string> GetDatabaseNames() =>
            Directory.GetFiles(DataFolder, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList();

        /// <summary>
        /// A database's id (DB_ID) and creation date, as its file records them.
        /// </summary>
        internal Tuple<int, DateTime> GetDatabaseInfo(string Name)
        {
            int system = Array.FindIndex(SystemDatabases, x => x.Equals(Name, StringComparison.OrdinalIgnoreCase));
            if (system >= 0)
            {
                return Tuple.Create(system + 1, new DateTime(2003, 4, 8, 9, 13, 36, 390));
            }
            lock (DatabasesLock)
            {
                if (DatabaseInfo.TryGetValue(Name, out Tuple<int, DateTime> info))
                {
                    return info;
                }
                string file = GetDatabaseFile(Name);
                if (file == null)
                {
                    return null;
                }
                using (SqliteConnection connection = OpenConnection(file))
                {
                    info = Tuple.Create(CLS_Catalog.GetDatabaseId(connection, "main"), CLS_Catalog.GetDatabaseCreateDate(connection, "main"));
                }
                DatabaseInfo[Name] = info;
                return info;
            }
        }

        /// <summary>
        /// The name of the database of that id, null when there is none.
        /// </summary>
        internal string GetDatabaseName(int Id)
        {
            if (Id >= 1 && Id <= SystemDatabases.Length)
            {
                return SystemDatabases[Id - 1];
            }
            return GetDatabaseNames().FirstOrDefault(x => GetDatabaseInfo(x)?.Item1 == Id);
        }

        /// <summary>
        /// Creates the database DATAFOLDER/Name.db when it doesn't exist and runs the script (T-SQL
        /// batches separated by GO lines) in it; does nothing when it exists. A script that fails
        /// leaves no database behind.
        /// </summary>
        public void CreateDatabase(string Name, string ScriptPath)
        {
            lock (DatabasesLock)
            {
                if (DatabaseExists(Name))
                {
                    return;
                }
                if (string.IsNullOrWhiteSpace(Name) || Name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Name.IndexOf('.') >= 0)
                {
                    throw new CLS_SqlError(15151, string.Format("Cannot create the database '{0}': the name can't be a file name.", Name));
                }
                string file = Path.Combine(DataFolder, Name + ".db");
                try
                {
                    int id = Math.Max(SystemDatabases.Length, GetDatabaseNames().Select(x => GetDatabaseInfo(x)?.Item1 ?? 0).DefaultIfEmpty(0).Max()) + 1;
                    using (SqliteConnection connection = OpenConnection(file))
                    {
                        CLS_Catalog.Initialize(connection, "main", id);
                    }
                    if (ScriptPath != null)
                    {
                        using (CLS_Session session = (CLS_Session)OpenSession(Name, "sa"))
                        {
                            session.ExecuteScript(File.ReadAllText(ScriptPath));
                        }
                    }
                }
                catch
                {
                    DatabaseInfo.Remove(Name);
                    foreach (string part in new[] { file, file + "-wal", file + "-shm" })
                    {
                        if (File.Exists(part))
                        {
                            File.Delete(part);
                        }
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// A session on the database, as the login asked for it; CLS_SqlError 4060 when the database
        /// doesn't exist.
        /// </summary>
        public ICLS_Session OpenSession(string Database, string Login)
        {
            string file = GetDatabaseFile(Database);
            if (file == null)
            {
                throw new CLS_SqlError(4060, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", Database), 11, 1);
            }
            return new CLS_Session(this, Path.GetFileNameWithoutExtension(file), Login, Interlocked.Increment(ref NextSpid));
        }

        /// <summary>
        /// A connection to a database file: WAL (synced at checkpoints), and a writer waits for another
        /// session's transaction until it ends, as under SQL Server's default LOCK_TIMEOUT (-1); the
        /// client's command timeout is what ends a longer wait.
        /// </summary>
        internal static SqliteConnection OpenConnection(string File)
        {
            // Mono.Data.Sqlite sets the journal mode it is given on every open (DELETE when none is).
            SqliteConnection connection = new SqliteConnection("Data Source=" + File + ";Version=3;Journal Mode=WAL;Synchronous=Normal;");
            connection.Open();
            CLS_Catalog.Execute(connection, "PRAGMA busy_timeout = " + int.MaxValue);
            return connection;
        }

        /// <summary>
        /// A batch or procedure text parsed once and shared by the sessions (parsed trees are only read).
        /// </summary>
        internal CLS_ParsedScript Parse(string Sql)
        {
            lock (ParsedLock)
            {
                if (Parsed.TryGetValue(Sql, out CLS_ParsedScript cached))
                {
                    return cached;
                }
            }
            TSqlParser parser = new TSql160Parser(true);
            TSqlFragment fragment;
            using (StringReader reader = new StringReader(Sql))
            {
                fragment = parser.Parse(reader, out IList<ParseError> errors);
                if (errors.Count > 0)
                {
                    throw new CLS_SqlError(102, errors[0].Message, 15, 1) { LineNumber = errors[0].Line };
                }
            }
            CLS_ParsedScript parsed = new CLS_ParsedScript { Script = (TSqlScript)fragment, Text = Sql };
            lock (ParsedLock)
            {
                if (Parsed.Count > 2000)
                {
                    Parsed.Clear();
                }
                Parsed[Sql] = parsed;
            }
            return parsed;
        }
    }

    /// <summary>
    /// A parsed T-SQL text with the text its fragments' offsets point into.
    /// </summary>
    internal sealed class CLS_ParsedScript
    {
        public TSqlScript Script;
        public string Text;

        public string TextOf(TSqlFragment Fragment) =>
            Fragment == null || Fragment.StartOffset < 0 ? "" : Text.Substring(Fragment.StartOffset, Math.Min(Fragment.FragmentLength, Text.Length - Fragment.StartOffset));
    }
}
