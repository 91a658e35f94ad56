using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT
{
    /// <summary>
    /// Las localidades of SAT's catalog c_Localidad (book gC_Localidad).
    /// </summary>
    public class CLS_LocalidadBAL : CLS_CatalogoSATBAL
    {
        public const string m_BookName = "gC_Localidad";

        protected override string BookName
        {
            get { return m_BookName; }
        }

        protected override string CsvFileName
        {
            get { return "c_Localidad.csv"; }
        }

        /// <summary>
        /// The book of the localities of SAT's catalog, its columns those of SAT's
        /// catalog (c_Localidad): the headers its CSV file must carry.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, m_BookName, "Catalogo SAT de localidades",
                "c_Localidad:TEXTO:2", "c_Estado:TEXTO:3", "Descripcion:TEXTO:200", "FechaInicioVigencia:FECHA", "FechaFinVigencia:FECHA");
        }
    }
}
