using System;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms
{
    /// <summary>
    /// Guardata.exe USER PASS OPTIONKEY [parameters]: runs the option, then keeps the program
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
                new CLS_Execute().Start(args);
                while (Application.OpenForms.Count > 0)
                {
                    Application.Run(Application.OpenForms[0]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Guardata", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
