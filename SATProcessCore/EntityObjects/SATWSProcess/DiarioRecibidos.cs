using System;

namespace SATProcessCore.EntityObjects.SATWSProcess
{
    /// <summary>
    /// A day whose received invoices in the database do not match SAT's count.
    /// </summary>
    public class DiarioRecibidos
    {
        public string RfcReceptor { get; set; }
        public DateTime FechaRecibido { get; set; }

        public DiarioRecibidos(string RfcReceptor, DateTime FechaRecibido)
        {
            this.RfcReceptor = RfcReceptor;
            this.FechaRecibido = FechaRecibido;
        }
    }
}
