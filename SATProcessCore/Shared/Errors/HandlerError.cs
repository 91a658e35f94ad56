using System;
using SATProcessCore.Global;

namespace SATProcessCore.Shared.Errors
{
    /// <summary>
    /// Records an error with what was being done, in the service log (ServiceLog\date\Errors.txt).
    /// </summary>
    public static class HandlerError
    {
        public static void Message(Exception ex, string context)
        {
            Funciones.Log(string.Format("{0}: {1}", context, ex?.Message), "Errors", false);
        }
    }
}
