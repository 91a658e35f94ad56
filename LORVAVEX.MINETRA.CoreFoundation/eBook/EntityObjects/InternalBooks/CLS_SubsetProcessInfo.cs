namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    /// <summary>
    /// A process a subset offers (dbsubset_process): its caption and what it runs, a program and
    /// its parameters (the same kinds as the menu options: DLL, EXE, REPORT, ...).
    /// </summary>
    public class CLS_SubsetProcessInfo
    {
        public int Id { get; set; }
        public int SubsetId { get; set; }
        public string Caption { get; set; }
        public string ProcessType { get; set; }
        public string Program { get; set; }
        public string Parameters { get; set; }
    }
}
