using System;

namespace SATProcessCore.EntityObjects.SATWSProcess
{
    /// <summary>
    /// A day whose issued invoices in the database do not match SAT's count.
    /// </summary>
    public class DiarioEmitidos
    {
        public string RfcEmisor { get; set; }
        public DateTime FechaEmision { get; set; }

        public DiarioEmitidos(string RfcEmisor, DateTime FechaEmision)
        {
            this.RfcEmisor = RfcEmisor;
            this.FechaEmision = FechaEmision;
        }
    }
}
