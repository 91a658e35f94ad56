using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The taxes transferred by the CFDI.
    /// </summary>
    public class CLS_gTrasladosBAL
    {
        private readonly CLS_gTrasladosDAL TrasladosDAL = new CLS_gTrasladosDAL();

        public string ConnectionString
        {
            get { return TrasladosDAL.ConnectionString; }
            set { TrasladosDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the tax; returns its NUM_DOC.
        /// </summary>
        public int Save(CLS_gTrasladosInfo TrasladosInfo)
        {
            TrasladosInfo.Id = TrasladosDAL.Insert(TrasladosInfo);
            return TrasladosInfo.Id;
        }

        /// <summary>
        /// The transferred taxes' book (gTraslados), with the fields CLS_gTrasladosDAL writes.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gTrasladosDAL.m_BookName, "Impuestos trasladados de los comprobantes",
                "IdgMaestra:NUMERO:10", "Impuesto", "TipoFactor", "TasaOCuota:NUMERO", "Importe:NUMERO", "Local:SINO");
        }
    }
}
