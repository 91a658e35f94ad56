// Stands for SAT's CFDI status service: SATConsultaCFDI.exe PORT LISTFILE serves
// http://127.0.0.1:PORT/ConsultaCFDIService.svc until the process is stopped.
using System;
using System.Threading;

namespace SATConsultaCFDI
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Uso: SATConsultaCFDI.exe PUERTO ARCHIVO (líneas UUID|Estado|EsCancelable|EstatusCancelacion)");
                return 1;
            }
            var server = new CLS_ConsultaCFDIServer(int.Parse(args[0]), CLS_ConsultaCFDIServer.ReadEstatusFile(args[1]));
            server.Start();
            Console.WriteLine("ConsultaCFDI en {0}", server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
