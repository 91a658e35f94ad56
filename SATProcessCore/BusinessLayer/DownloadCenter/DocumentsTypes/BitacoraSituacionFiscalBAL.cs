namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// La bitácora de las descargas de las constancias de situación fiscal del centro de descargas (book SPBitacoraSituacionFiscal).
    /// </summary>
    public class BitacoraSituacionFiscalBAL : BitacoraDocumentoBAL
    {
        public const string BookName = "SPBitacoraSituacionFiscal";

        public BitacoraSituacionFiscalBAL(string connectionString) : base(connectionString, BookName)
        {
        }
    }
}
