// Stands for the maker's central SAT Process service: SATProcessWS.exe PORT DATAFOLDER serves
// http://127.0.0.1:PORT/SATProcessService.svc (wsHttpBinding without security) until stopped.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;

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
            // Under Mono a listener of WSHttpBinding's transaction flow (also the help page's) opens
            // a TransactionScope on the thread that opens the host and leaves it there, where that
            // thread's next SQL connection would enlist: the service's clients flow no transaction.
            BindingElementCollection elements = new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = 5242880 }.CreateBindingElements();
            elements.Remove(elements.Find<TransactionFlowBindingElement>());
            host.AddServiceEndpoint(typeof(ISATProcessServer), new CustomBinding(elements), "");
            host.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
            host.Open();
            return host;
        }
    }
}
