// Part of SQL Server's replacement (stubs/SqlServer): SqlServer.exe PORT DATAFOLDER [DBNAME=SCRIPT.sql ...]
// creates each named database from its script when it doesn't exist yet, then serves SQL Server's
// protocol on 127.0.0.1:PORT until the process is stopped.
using System;
using System.Linq;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port) || port < 0 || port > 65535 || args[1].Length == 0
                || args.Skip(2).Any(x => x.IndexOf('=') <= 0 || x.EndsWith("=")))
            {
                Console.Error.WriteLine("Uso: SqlServer.exe PUERTO CARPETA_DATOS [BASE=SCRIPT.sql ...]");
                return 1;
            }
            CLS_Engine engine = new CLS_Engine(args[1]);
            for (int i = 2; i < args.Length; i++)
            {
                int equals = args[i].IndexOf('=');
                engine.CreateDatabase(args[i].Substring(0, equals), args[i].Substring(equals + 1));
            }
            CLS_TdsServer server = new CLS_TdsServer(engine, port);
            server.Start();
            Console.WriteLine("SQL Server en 127.0.0.1,{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
