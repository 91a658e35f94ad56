namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    /// <summary>
    /// The outcome of reading the ERP payment layouts: whether any file read had lines with errors.
    /// </summary>
    public class CLS_ResultadoCargaERPInfo
    {
        public bool ErrorLoad { get; set; }
    }
}
