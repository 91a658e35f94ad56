// Stand-in for SAT's mass-download web services: starts CLS_SATDescargaMasiva on 127.0.0.1.
using System;
using System.Threading;

namespace SATDescargaMasiva
{
    /// <summary>
    /// SATDescargaMasiva.exe PORT CFDI_FOLDER [PROCESSING_SECONDS]: serves the four services on
    /// http://127.0.0.1:PORT/ until Ctrl+C, with the CFDI XML files of CFDI_FOLDER.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Uso: SATDescargaMasiva.exe PUERTO CARPETA_CFDI [SEGUNDOS_DE_PROCESO]");
                return 1;
            }
            var processing = TimeSpan.FromSeconds(args.Length > 2 ? int.Parse(args[2]) : 0);
            using (var server = new CLS_SATDescargaMasiva(int.Parse(args[0]), args[1], processing))
            {
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                server.Start();
                Console.WriteLine("SATDescargaMasiva escuchando en " + server.BaseAddress);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
