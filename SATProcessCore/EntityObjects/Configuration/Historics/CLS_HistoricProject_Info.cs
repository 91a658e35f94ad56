namespace SATProcessCore.EntityObjects.Configuration.Historics
{
    /// <summary>
    /// Un proyecto del repaso histórico: si se procesa, el periodo que se revisa (hasta la fecha
    /// actual o hasta un año y mes) y si se importan las incidencias encontradas.
    /// </summary>
    public class CLS_HistoricProject_Info
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool Process { get; set; }
        public int StartYear { get; set; }
        public int StartMonth { get; set; }
        public bool UntilActualDate { get; set; }
        public int EndYear { get; set; }
        public int EndMonth { get; set; }
        public bool ImportIncidents { get; set; }
    }
}
