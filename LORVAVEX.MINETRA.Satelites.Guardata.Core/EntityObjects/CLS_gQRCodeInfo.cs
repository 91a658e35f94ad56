namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A QR code of a printed CFDI (book gQRCode).
    /// </summary>
    public class CLS_gQRCodeInfo
    {
        /// <summary>
        /// The program a QR code is stored under (its IdSec), so the print format of that program
        /// finds it: AuditaNET's or the fiscal vault's (Guardata's).
        /// </summary>
        public enum eQRLocalization
        {
            BOTA = 98,
            AUDITANET = 99
        }
    }
}
