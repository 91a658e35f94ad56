namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    /// <summary>
    /// An OLAP cube of the project (dbolap_cube): a pivot view over the rows of the report
    /// ReportSourceId; its layout is kept as an attached file (ProgramSec OlapCubeLayout).
    /// </summary>
    public class CLS_OLAPCubeInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ReportSourceId { get; set; }
        public bool AllowExportExcel { get; set; }
        public bool AllowPrintPreview { get; set; }
    }
}
