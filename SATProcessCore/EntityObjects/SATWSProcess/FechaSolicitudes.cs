using System;

namespace SATProcessCore.EntityObjects.SATWSProcess
{
    /// <summary>
    /// A date range to request from SAT. RfcReceptor holds the company's RFC for received
    /// invoices and stays empty for issued ones.
    /// </summary>
    public class FechaSolicitudes
    {
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public string RfcReceptor { get; set; }

        public FechaSolicitudes()
        {
        }

        public FechaSolicitudes(DateTime FechaInicial, DateTime FechaFinal, string RfcReceptor)
        {
            this.FechaInicial = FechaInicial;
            this.FechaFinal = FechaFinal;
            this.RfcReceptor = RfcReceptor;
        }
    }
}
