using System.Collections.Generic;

namespace SATProcessCore.EntityObjects.DownloadCenter.Calculations
{
    /// <summary>
    /// Los rangos que se pueden solicitar para un proyecto de un documento programado y el método
    /// con que se solicita cada uno.
    /// </summary>
    public class CLS_ProcessRange_Info
    {
        public int ProjectId { get; set; }
        public List<RequestRange> DateRanges { get; set; } = new List<RequestRange>();
    }
}
