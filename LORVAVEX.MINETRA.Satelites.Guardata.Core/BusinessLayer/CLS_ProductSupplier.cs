using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The catalog of each supplier's products (eProductSupplier: the supplier's RFC and the
    /// product), which the CFDI received fill (CLS_AdditionalComponentsBAL), with the account of
    /// each (menu option "Ctas contables Prod-Proveedores").
    /// </summary>
    public class CLS_ProductSupplier
    {
        public const string BookName = "eProductSupplier";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Productos por proveedor", "RFC", "Clave", "Descripcion:TEXTO:1000", "CuentaContable");
        }

        /// <summary>
        /// Widens the products' descriptions to NVARCHAR(MAX).
        /// </summary>
        public void AltergProductSupplier()
        {
            new CLS_CatalogDAL(BookName).AlterColumnsToMax("Descripcion");
        }
    }
}
