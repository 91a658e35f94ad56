using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The viewer of SAT's portal: the book of the CFDI the portal lists for the company, and the
    /// date it was last brought up to date (project variable of Guardata, section VisorPortalSAT).
    /// </summary>
    public class CLS_VisorPortalSATBAL
    {
        public const string BookName = "VisorPortalSAT";
        public const string SectionName = "VisorPortalSAT";

        /// <summary>
        /// Nothing in Guardata writes this book yet: its fields are those of the portal's list.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Visor del portal del SAT",
                "UUID:TEXTO:36", "RFCEmisor", "NombreEmisor:TEXTO:500", "RFCReceptor", "NombreReceptor:TEXTO:500", "FechaEmision:FECHA", "FechaCertificacion:FECHA",
                "PACCertifico", "Total:NUMERO", "EfectoComprobante", "Estatus", "FechaCancelacion:FECHA", "Origen", "Anio:NUMERO", "Mes:NUMERO");
        }

        public void CreateVarEnvLastUpdate()
        {
            CLS_VisoresSATBAL.CreateVarEnv(SectionName, CLS_VisoresSATBAL.VarLastUpdate, 0);
        }
    }
}
