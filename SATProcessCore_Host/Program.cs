/*
 * Runs the program as a Windows service by handing one SATProcessCore_Host instance to
 * ServiceBase.Run.
 */
using System.ServiceProcess;

namespace SATProcessCore_Host
{
    static class Program
    {
        static void Main(string[] args)
        {
            ServiceBase[] ServicesToRun = new ServiceBase[]
            {
                new SATProcessCore_Host()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
