using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT
{
    /// <summary>
    /// Los estados of SAT's catalog c_Estado (book gC_Estado).
    /// </summary>
    public class CLS_EstadoBAL : CLS_CatalogoSATBAL
    {
        public const string m_BookName = "gC_Estado";

        protected override string BookName
        {
            get { return m_BookName; }
        }

        protected override string CsvFileName
        {
            get { return "c_Estado.csv"; }
        }

        /// <summary>
        /// The book of the states of SAT's catalog, its columns those of SAT's
        /// catalog (c_Estado): the headers its CSV file must carry.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, m_BookName, "Catalogo SAT de estados",
                "c_Estado:TEXTO:3", "c_Pais:TEXTO:3", "NombreEstado:TEXTO:200", "FechaInicioVigencia:FECHA", "FechaFinVigencia:FECHA");
        }
    }
}
