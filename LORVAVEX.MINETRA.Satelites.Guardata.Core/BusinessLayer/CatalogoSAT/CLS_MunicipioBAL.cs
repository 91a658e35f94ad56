using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT
{
    /// <summary>
    /// Los municipios of SAT's catalog c_Municipio (book gC_Municipio).
    /// </summary>
    public class CLS_MunicipioBAL : CLS_CatalogoSATBAL
    {
        public const string m_BookName = "gC_Municipio";

        protected override string BookName
        {
            get { return m_BookName; }
        }

        protected override string CsvFileName
        {
            get { return "c_Municipio.csv"; }
        }

        /// <summary>
        /// The book of the municipalities of SAT's catalog, its columns those of SAT's
        /// catalog (c_Municipio): the headers its CSV file must carry.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, m_BookName, "Catalogo SAT de municipios",
                "c_Municipio:TEXTO:3", "c_Estado:TEXTO:3", "Descripcion:TEXTO:200", "FechaInicioVigencia:FECHA", "FechaFinVigencia:FECHA");
        }
    }
}
