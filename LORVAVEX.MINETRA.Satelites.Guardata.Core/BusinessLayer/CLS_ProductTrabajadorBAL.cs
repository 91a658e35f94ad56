using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The payroll concepts of each employee (perceptions, deductions, other payments), filled from
    /// the receipts imported (CLS_AdditionalComponentsBAL), with the account each one is posted to
    /// (menu option "Ctas contables Per-Ded-Trabajador").
    /// </summary>
    public class CLS_ProductTrabajadorBAL
    {
        public const string BookName = "eProductTrabajador";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Percepciones y deducciones por trabajador",
                "RFC", "Tipo", "Clave", "Concepto:TEXTO:500", "CuentaContable");
        }
    }
}
