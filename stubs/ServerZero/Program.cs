// Stands for the maker's ServerZero: ServerZero.exe PORT [SECONDS] listens on 127.0.0.1:PORT, asks the
// registered processes for their status every SECONDS (60 by default) and writes what happens to
// the console until stopped.
using System;
using System.Threading;

namespace ServerZero
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Uso: ServerZero.exe PUERTO [SEGUNDOS]");
                return 1;
            }
            int seconds = args.Length > 1 ? int.Parse(args[1]) : 60;
            using (CLS_ServerZeroServer server = new CLS_ServerZeroServer(int.Parse(args[0]), TimeSpan.FromSeconds(seconds)))
            {
                server.OnLog += Console.WriteLine;
                server.Start();
                Console.WriteLine("ServerZero en 127.0.0.1:{0}", server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
