using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The configuration of the ERP's web service the CFDI are listed from (option of xGDC330010 and
    /// ComprobanteImportForm).
    /// </summary>
    public class CLS_gConfiguracionWS_BAL
    {
        private readonly CLS_gConfiguracionWS_DAL ConfiguracionWSDAL = new CLS_gConfiguracionWS_DAL();

        public string ConnectionString
        {
            get { return ConfiguracionWSDAL.ConnectionString; }
            set { ConfiguracionWSDAL.ConnectionString = value; }
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gConfiguracionWS_DAL.m_BookName, "Configuracion del servicio web",
                "URL:TEXTO:1000", "UserName", "Password", "wsSing", "wsOption");
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CLS_gConfiguracionWS_Info GetEntityObject()
        {
            return ConfiguracionWSDAL.GetEntityObject();
        }

        /// <summary>
        /// Returns the configuration's Id.
        /// </summary>
        public int Save(CLS_gConfiguracionWS_Info Info)
        {
            return ConfiguracionWSDAL.Save(Info);
        }

        /// <summary>
        /// Adds the configuration's document, empty, when there is none, so the screen has one to
        /// fill.
        /// </summary>
        public void InsertDefaultRegisters()
        {
            if (GetEntityObject() == null)
                Save(new CLS_gConfiguracionWS_Info());
        }
    }
}
