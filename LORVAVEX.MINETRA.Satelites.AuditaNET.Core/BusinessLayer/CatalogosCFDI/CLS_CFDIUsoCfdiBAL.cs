using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CatalogosCFDI;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CatalogosCFDI
{
    /// <summary>
    /// The SAT's catalogue of the uses of a CFDI (UsoCFDI) in the books UsoCFDISAT_ENC/_DET.
    /// </summary>
    public class CLS_CFDIUsoCfdiBAL
    {
        /// <summary>
        /// Replaces the catalogue with the SAT's workbook.
        /// </summary>
        public void ImportFromExcel()
        {
            new CLS_CFDIUsoCfdiDAL().InsertByExcelData();
        }
    }
}
