using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The suppliers' catalog (eSupplier), which the CFDI received fill
    /// (CLS_AdditionalComponentsBAL) and where each supplier is given its account; the integrator
    /// follows it (eIntegradorProveedores).
    /// </summary>
    public class CLS_SupplierBAL
    {
        public const string BookName = "eSupplier";
        public const string IntegradorName = "eIntegradorProveedores";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Proveedores", "RFC", "Nombre:TEXTO:500", "CuentaContable");
        }

        public int GetOrCreateDefaultIntegrador()
        {
            return new CLS_IntegradorConfigBAL().GetOrCreate(IntegradorName, "Proveedores", BookName).Id;
        }
    }
}
