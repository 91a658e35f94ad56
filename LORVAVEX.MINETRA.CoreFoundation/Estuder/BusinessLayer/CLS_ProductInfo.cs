using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    /// <summary>
    /// The product (satellite) installed in a project's Estuder database: the top node of its menu
    /// (DBNIVMEN00, program code GLOBAL.SateliteProductName) and the version the program runs.
    /// </summary>
    public class CLS_ProductInfo
    {
        public string ConnectionString { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string ProgramCode { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// The product of the running program in the database of ConnectionString; null when the
        /// project does not have it installed.
        /// </summary>
        public CLS_ProductInfo GetEntityObject()
        {
            string programCode = PROCNASA.GLOBAL.SateliteProductName ?? string.Empty;
            CLS_MenuInfo menu = new CLS_MENU { ConnectionString = ConnectionString }.FindBy(new CLS_MenuInfo { ParentId = 0, ProgramCode = programCode }).FirstOrDefault();
            if (menu == null)
            {
                return null;
            }
            return new CLS_ProductInfo
            {
                ConnectionString = ConnectionString,
                Id = menu.Id,
                Name = menu.OptionName,
                ProgramCode = menu.ProgramCode,
                Version = PROCNASA.GLOBAL.SateliteProductVersion
            };
        }
    }
}
