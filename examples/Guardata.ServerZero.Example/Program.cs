using System;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Classes;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace Guardata.ServerZero.Example
{
    /// <summary>
    /// ServerZero's part: hands Guardata's headless entry a command line ("USER PASS CODE params")
    /// and the folder of its configuration (Lorvavex.sys), and prints the response.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Uso: Guardata.ServerZero.Example.exe \"USUARIO CONTRASEÑA OPCION [parámetros]\" [carpeta de Lorvavex.sys]");
                return 2;
            }
            string path = args.Length > 1 ? args[1] : AppDomain.CurrentDomain.BaseDirectory;
            CLS_ServerZeroClient.Response response = new CLS_Execute().ExecuteOption(Guid.NewGuid().ToString(), args[0], path);
            Console.WriteLine("OK: {0}", response.OK);
            Console.WriteLine("Description: {0}", response.Description);
            return response.OK ? 0 : 1;
        }
    }
}
