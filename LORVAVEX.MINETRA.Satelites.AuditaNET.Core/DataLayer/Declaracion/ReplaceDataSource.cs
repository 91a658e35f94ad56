namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion
{
    /// <summary>
    /// A data source of a dashboard design to be renamed: the items bound to OldDataSource are bound to
    /// NewDataSource (CLS_IVA_DAL.UpdateDashboardDataSources).
    /// </summary>
    public class ReplaceDataSource
    {
        public string OldDataSource { get; set; }
        public string NewDataSource { get; set; }
    }
}
