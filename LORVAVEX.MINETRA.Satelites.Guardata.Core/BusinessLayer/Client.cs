using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The clients' catalog (eClient), which the CFDI issued fill (CLS_AdditionalComponentsBAL)
    /// and where each client is given its account; the integrator follows it (eIntegradorClientes).
    /// </summary>
    public class Client
    {
        public const string BookName = "eClient";
        public const string IntegradorName = "eIntegradorClientes";

        public CLS_BookStructure GetClientsBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Clientes", "RFC", "Nombre:TEXTO:500", "CuentaContable");
        }

        public int GetOrCreateDefaultIntegrador()
        {
            return new CLS_IntegradorConfigBAL().GetOrCreate(IntegradorName, "Clientes", BookName).Id;
        }
    }
}
