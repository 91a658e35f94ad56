using System.Diagnostics;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute
    {
        /// <summary>
        /// Runs an option in a new AuditaNET.exe, as the suite's menu does (the IVA detail opens
        /// VERXML and VERPDF so): option is "USER PASS OPTIONKEY [parameters]", path the folder of
        /// the program (this one's when empty); Id names the request, as in Guardata's.
        /// </summary>
        public void ExecuteOption(string Id = null, string option = "", string path = "")
        {
            Process.Start(new ProcessStartInfo(System.IO.Path.Combine(string.IsNullOrEmpty(path) ? Application.StartupPath : path, "AuditaNET.exe"), option) { UseShellExecute = false });
        }
    }
}
