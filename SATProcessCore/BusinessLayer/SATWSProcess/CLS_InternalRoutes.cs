using System.Collections.Generic;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.SATWSProcess;
using Status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// The smart engine's transitions: after a step (action) ends with a result code, the status
    /// the SAT request takes. Which action follows a status is the route table's (rutasolicitudes)
    /// decision. Code 5000 is a step that went through; 1001 (no internet) and 1002 (wait in the
    /// download queue) leave the request as it is; 304 (certificate expired or revoked) stops it.
    /// A verification that went through leaves the status SAT gave the request.
    /// </summary>
    public class CLS_InternalRoutes
    {
        /// <summary>
        /// An action registered with this code matches any code that has no entry of its own.
        /// </summary>
        private const string AnyCode = "*";
        private static readonly object LockObject = new object();
        /// <summary>
        /// The table is built once under the lock and is only read afterwards, so concurrent
        /// GetNextRoute calls share it.
        /// </summary>
        private static CLS_InternalRoutes Instance;

        private readonly Dictionary<string, Status> Transitions = new Dictionary<string, Status>();

        public static CLS_InternalRoutes GetInstance()
        {
            lock (LockObject)
            {
                if (Instance == null) Instance = new CLS_InternalRoutes();
                return Instance;
            }
        }

        private CLS_InternalRoutes()
        {
            Add(Acciones.Enviar, "5000", Status.Aceptada);
            Add(Acciones.Enviar, "999", Status.Error);
            Add(Acciones.Dividir, "5000", Status.Dividida);
            Add(Acciones.Dividir, "1015", Status.DivisionMaximaAlcanzada);
            Add(Acciones.Verificar, "1008", Status.Vencida);
            Add(Acciones.Verificar, "1016", Status.NoEncontrada);
            Add(Acciones.Verificar, "404", Status.NoRespondida);
            Add(Acciones.Verificar, "999", Status.Error);
            Add(Acciones.PrepararDescarga, "5000", Status.EsperaDescarga);
            Add(Acciones.Esperar, "5000", Status.PorDescargar);
            Add(Acciones.Descargar, "5000", Status.Descargando);
            Add(Acciones.ValidarAvance, "5000", Status.Descargada);
            Add(Acciones.DeterminarFalla, AnyCode, Status.DescargaFallida);
            Add(Acciones.ReintentarDescarga, "5000", Status.PorDescargar);
            Add(Acciones.MarcarDescargada, "5000", Status.PorExtraer);
            Add(Acciones.Extraer, "5000", Status.Extrayendo);
            Add(Acciones.ValidarAvanceExtraccion, "5000", Status.Extraido);
            Add(Acciones.DeterminarFallaExtraccion, AnyCode, Status.ExtraccionFallida);
            Add(Acciones.ReintentarExtraccion, AnyCode, Status.PorExtraer);
            Add(Acciones.MarcarExtraido, "5000", Status.PorImportar);
            Add(Acciones.Importar, "5000", Status.Importando);
            Add(Acciones.ValidarImportacion, "5000", Status.Importada);
            Add(Acciones.DeterminarFallaImportacion, AnyCode, Status.ImportacionFallida);
            // The exact code beats the wildcard above: 1006 sends the request back to Nueva, and
            // any other code gives ImportacionFallida.
            Add(Acciones.DeterminarFallaImportacion, "1006", Status.Nueva);
            Add(Acciones.ReintentarImportacion, AnyCode, Status.PorImportar);
            Add(Acciones.MarcarImportado, "5000", Status.aFinalizar);
            Add(Acciones.Terminar, "5000", Status.Finalizado);
            Add(Acciones.IntentarNuevo, "5000", Status.Nueva);
            Add(Acciones.Recuperada, "5000", Status.Recuperada);
            Add(Acciones.Detener, "5000", Status.Detenido);
            Add(Acciones.MarcarDetenido, "5000", Status.Detenido);
            Add(Acciones.Descartar, "5000", Status.Descartada);
            Add(Acciones.DeterminarError, "5003", Status.PorDividir);
            Add(Acciones.DeterminarError, "5004", Status.NoEncontrada);
            Add(Acciones.DeterminarError, "5005", Status.Rechazada);
            Add(Acciones.DeterminarError, "999", Status.NoLogrado);
            foreach (string Code in new[] { "999", "1003", "1005", "1009", "1010", "1018" }) Add(Acciones.ValidarAvance, Code, Status.DescargaFallida);
            foreach (string Code in new[] { "999", "1004", "1009", "1010" }) Add(Acciones.ValidarAvanceExtraccion, Code, Status.ExtraccionFallida);
            foreach (string Code in new[] { "999", "1017" }) Add(Acciones.ValidarImportacion, Code, Status.ImportacionFallida);
        }

        /// <summary>
        /// The indexer overwrites an existing key, so a later Add for the same action and code
        /// wins.
        /// </summary>
        private void Add(Acciones Action, string Code, Status NewStatus)
        {
            Transitions[Key(Action, Code)] = NewStatus;
        }

        private static string Key(Acciones Action, string Code)
        {
            // For example, Enviar with "5000" gives the key "Enviar|5000".
            return Action + "|" + Code;
        }

        /// <summary>
        /// The route of a step. CurrentStatus is the request's status after the step (for a
        /// verification, the one SAT reported).
        /// </summary>
        public Route GetNextRoute(string Code, Status CurrentStatus, Acciones Action)
        {
            // A null code counts as empty, and spaces around the code are ignored.
            Code = (Code ?? string.Empty).Trim();
            // These codes are checked before the action, so they never change the status, whatever
            // the step.
            if (Code == "1001" || Code == "1002")
            {
                return new Route { NewStatus = CurrentStatus, Accion = Action, Message = Code == "1001" ? "Sin conexión a internet." : "En espera de turno para descargar." };
            }
            // 304 stops the request for every action, ahead of the table.
            if (Code == "304")
            {
                return new Route { NewStatus = Status.Detenido, Accion = Action, Message = "Certificado revocado o caduco." };
            }
            // Verificar codes 5000 and 5003 are handled here instead of in the table. A 5000 keeps
            // the status SAT reported.
            if (Action == Acciones.Verificar && Code == "5000")
            {
                return new Route { NewStatus = CurrentStatus, Accion = Action, Message = "Solicitud verificada: " + CurrentStatus + "." };
            }
            if (Action == Acciones.Verificar && Code == "5003")
            {
                return new Route { NewStatus = Status.PorDividir, Accion = Action, Message = "La solicitud excede el tope de comprobantes." };
            }

            Status NewStatus;
            // The exact code is looked up first, then the action's wildcard.
            if (Transitions.TryGetValue(Key(Action, Code), out NewStatus) || Transitions.TryGetValue(Key(Action, AnyCode), out NewStatus))
            {
                return new Route { NewStatus = NewStatus, Accion = Action, Message = NewStatus + "." };
            }
            // Reached only when the action has neither a 999 entry nor a wildcard; then the
            // route's action also becomes ErrorInterno.
            if (Code == "999")
            {
                return new Route { NewStatus = Status.ErrorInterno, Accion = Acciones.ErrorInterno, Message = "Error interno." };
            }
            // With no route, the status is unchanged and the action is Nada; the message names the
            // action and the code.
            return new Route { NewStatus = CurrentStatus, Accion = Acciones.Nada, Message = string.Format("Sin ruta para la acción {0} con el código {1}.", Action, Code) };
        }
    }
}
