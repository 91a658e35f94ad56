using System;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms
{
    /// <summary>
    /// AuditaNET.exe USER PASS OPTIONKEY [parameters]: runs the option, then keeps the program
    /// running while a screen it opened without waiting is still open.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            try
            {
                new CLS_Execute { LoadedFromApplicationEvents = true }.Start(args);
                while (Application.OpenForms.Count > 0)
                {
                    Application.Run(Application.OpenForms[0]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "AuditaNET", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
