using System;

namespace SATProcessCore.DataLayer.SatCFDIDiario
{
    /// <summary>
    /// Volumen diario de comprobantes de un proyecto (book SAT_CFDI_Diario).
    /// </summary>
    public interface ISatCFDIDiario
    {
        double averageVolumeEmitted(DateTime startDate, DateTime endDate);
        double averageVolumeReceived(DateTime startDate, DateTime endDate);
        bool findLast3MonthIssued();
        bool findLast3MonthReceived();
    }
}
