using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Business layer of the export to Espirit, over CLS_ExportarEspirit_DAL.
    /// </summary>
    public class CLS_ExportarEspirit_BAL
    {
        private readonly CLS_ExportarEspirit_DAL m_ExportarEspiritDAL = new CLS_ExportarEspirit_DAL();

        /// <summary>
        /// True when the Espirit database answers on that connection.
        /// </summary>
        public bool VerificaConexionEspirit(string StringConexionEspirit)
        {
            return m_ExportarEspiritDAL.VerificaConexionEspirit(StringConexionEspirit);
        }

        /// <summary>
        /// True when the Espirit database holds no data yet.
        /// </summary>
        public bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
        {
            return m_ExportarEspiritDAL.CompruebaBaseVaciaEspirit(StringConexionEspirit);
        }
    }
}
