using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The employees' catalog (eEmployee), which the payroll receipts fill
    /// (CLS_AdditionalComponentsBAL) and where each employee is given its account; the integrator
    /// follows it (eIntegradorEmployee).
    /// </summary>
    public class CLS_EmployeeBAL
    {
        public const string BookName = "eEmployee";
        public const string IntegradorName = "eIntegradorEmployee";

        public CLS_BookStructure GetEmployeeBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Trabajadores", "RFC", "Nombre:TEXTO:500", "CuentaContable");
        }

        public int GetOrCreateDefaultIntegrador()
        {
            return new CLS_IntegradorConfigBAL().GetOrCreate(IntegradorName, "Trabajadores", BookName).Id;
        }
    }
}
