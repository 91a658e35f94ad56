using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.EntityObjects.SATWSProcess
{
    /// <summary>
    /// Where a SAT request goes after a step of the smart engine: the status it takes, the action
    /// the step is recorded as (Nada or ErrorInterno when no transition fits) and the message it
    /// carries.
    /// </summary>
    public class Route
    {
        public SolicitudSAT.Status NewStatus { get; set; }
        public Acciones Accion { get; set; }
        public string Message { get; set; }
    }
}
