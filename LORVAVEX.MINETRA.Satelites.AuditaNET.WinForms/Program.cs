using System;
using System.Threading;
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
            Application.ThreadException += ShowError;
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

        /// <summary>
        /// Shows an error that a screen's event (its Load) did not catch, and the screen stays
        /// open, as .NET's own dialog does; without it Mono closes the screen.
        /// </summary>
        public static void ShowError(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "AuditaNET", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
