// Stands for the maker's article 69 / 69-B list services (Facturak and Dalvatix):
// FacturakService.exe [PORT] LISTFILE serves http://127.0.0.1:PORT/FacturakService.asmx and
// http://127.0.0.1:PORT/DalvatixService.asmx until the process is stopped.
using System;
using System.Threading;

namespace FacturakService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Uso: FacturakService.exe [PUERTO] ARCHIVO (líneas 69|RFC|Nombre|Tipo|... o 69B|RFC|Nombre|Tipo|...; puerto {0} si falta)", CLS_ListasNegrasServer.DefaultPort);
                return 1;
            }
            int port = args.Length > 1 ? int.Parse(args[0]) : CLS_ListasNegrasServer.DefaultPort;
            var server = new CLS_ListasNegrasServer(port, args[args.Length - 1]);
            server.Start();
            Console.WriteLine("Listas 69 y 69-B en {0}FacturakService.asmx y {0}DalvatixService.asmx", server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
