// Stands for the maker's requests web service: RequestService.exe PORT DATAFOLDER serves
// http://127.0.0.1:PORT/Service.asmx until stopped.
using System;
using System.Threading;

namespace RequestService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Uso: RequestService.exe PUERTO CARPETA_DE_DATOS");
                return 1;
            }
            using (CLS_RequestServer server = new CLS_RequestServer(int.Parse(args[0]), args[1]))
            {
                server.Start();
                Console.WriteLine("RequestService en {0}", server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
