namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// La bitácora de las descargas de las opiniones de cumplimiento del centro de descargas (book SPBitacoraOpinionCumplimiento).
    /// </summary>
    public class BitacoraOpinionCumplimientoBAL : BitacoraDocumentoBAL
    {
        public const string BookName = "SPBitacoraOpinionCumplimiento";

        public BitacoraOpinionCumplimientoBAL(string connectionString) : base(connectionString, BookName)
        {
        }
    }
}
