// Stands for the maker's central SAT Process service: SATProcessWS.exe PORT DATAFOLDER serves
// http://127.0.0.1:PORT/SATProcessService.svc (wsHttpBinding without security) until stopped.
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace SATProcessWS
{
    public static class Program
    {
        public const string ServicePath = "/SATProcessService.svc";

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Uso: SATProcessWS.exe PUERTO CARPETA_DE_DATOS");
                return 1;
            }
            using (ServiceHost host = Start(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("SATProcessService en {0}", host.BaseAddresses[0]);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public static ServiceHost Start(int Port, string DataFolder)
        {
            ServiceHost host = new ServiceHost(new CLS_SATProcessServer(new CLS_Store(DataFolder)), new Uri(string.Format("http://127.0.0.1:{0}{1}", Port, ServicePath)));
            host.AddServiceEndpoint(typeof(ISATProcessServer), new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = 5242880 }, "");
            // Mono's ServiceHost.Open leaves an ambient transaction on the thread that opens it, in
            // which the thread's next SQL connection would ask to enlist: it opens on a thread of its own.
            Task.Factory.StartNew(host.Open, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Wait();
            return host;
        }
    }
}
