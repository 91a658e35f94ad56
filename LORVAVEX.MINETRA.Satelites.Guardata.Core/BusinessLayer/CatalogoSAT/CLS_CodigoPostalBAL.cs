using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT
{
    /// <summary>
    /// Los códigos postales of SAT's catalog c_CodigoPostal (book gC_CodigoPostal).
    /// </summary>
    public class CLS_CodigoPostalBAL : CLS_CatalogoSATBAL
    {
        public const string m_BookName = "gC_CodigoPostal";

        protected override string BookName
        {
            get { return m_BookName; }
        }

        protected override string CsvFileName
        {
            get { return "c_CodigoPostal.csv"; }
        }

        /// <summary>
        /// The book of the postal codes of SAT's catalog, its columns those of SAT's
        /// catalog (c_CodigoPostal): the headers its CSV file must carry.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, m_BookName, "Catalogo SAT de codigos postales",
                "c_CodigoPostal:TEXTO:5", "c_Estado:TEXTO:3", "c_Municipio:TEXTO:3", "c_Localidad:TEXTO:2", "EstimuloFranjaFronteriza:TEXTO:1", "FechaInicioVigencia:FECHA", "FechaFinVigencia:FECHA");
        }
    }
}
