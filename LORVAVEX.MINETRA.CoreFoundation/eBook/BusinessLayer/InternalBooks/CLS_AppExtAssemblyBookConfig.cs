using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The modules (assemblies) installed in a project: book AppExtAssemblyBookConfig of its eBook
    /// database, one document per module, its name in AssemblyName.
    /// </summary>
    public class CLS_AppExtAssemblyBookConfig
    {
        public const string BookName = "AppExtAssemblyBookConfig";
        public const string AssemblyNameField = "AssemblyName";

        /// <summary>
        /// The names of the modules installed in the project of that configuration (none when the
        /// project has no such book).
        /// </summary>
        public static List<string> GetInstalledAssemblies(CLS_Config99 Config)
        {
            string TableName = new CLS_MAESTRA { ConnectionString = Config.SystemConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(TableName))
                return new List<string>();
            return SqlHelper.ExecuteDatatable("SELECT " + AssemblyNameField + " FROM [" + TableName + "] WHERE NUM_DOC > 0", Config.SystemConnectionString)
                .Rows.Cast<DataRow>().Select(Row => System.Convert.ToString(Row[AssemblyNameField]).Trim()).Where(Name => Name.Length > 0).ToList();
        }
    }
}
