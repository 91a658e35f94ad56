using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The taxes withheld by the CFDI.
    /// </summary>
    public class CLS_gRetencionesBAL
    {
        private readonly CLS_gRetencionesDAL RetencionesDAL = new CLS_gRetencionesDAL();

        public string ConnectionString
        {
            get { return RetencionesDAL.ConnectionString; }
            set { RetencionesDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the tax; returns its NUM_DOC.
        /// </summary>
        public int Save(CLS_gRetencionesInfo RetencionesInfo)
        {
            RetencionesInfo.Id = RetencionesDAL.Insert(RetencionesInfo);
            return RetencionesInfo.Id;
        }

        /// <summary>
        /// The withheld taxes' book (gRetenciones), with the fields CLS_gRetencionesDAL writes.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_gRetencionesDAL.m_BookName, "Impuestos retenidos de los comprobantes",
                "IdgMaestra:NUMERO:10", "Impuesto", "TasaOCuota:NUMERO", "Importe:NUMERO", "Local:SINO");
        }
    }
}
