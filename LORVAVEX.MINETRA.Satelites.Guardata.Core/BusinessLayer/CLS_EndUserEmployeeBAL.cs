using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The book of the employees (eEmployee) each user of the suite may see, by user initials
    /// and the employee's RFC. Nothing in the code reads or writes it yet: its fields are the
    /// plainest its name implies.
    /// </summary>
    public class CLS_EndUserEmployeeBAL
    {
        public const string BookName = "gEndUserEmployee";

        public CLS_BookStructure GetEndUserEmployeeBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Trabajadores por usuario",
                "Usuario", "RFC", "Nombre:TEXTO:500");
        }
    }
}
