/*
 * Defines a ribbon form that sets its name and title, shows the name in the status caption, and
 * reports the InicioAutomatico value as a program message when it loads.
 */
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// La importación de Paper SAT (opción CANBK).
    /// </summary>
    public class xANP100010 : eBookGeneralRibbonForm
    {
        public xANP100010()
        {
            Name = "xANP100010";
            Text = "Importación Paper SAT";
            FormNameBarStaticItem.Caption = Name;
            // InicioAutomatico is read only in the Load handler, so it must be set before the form
            // is shown for the message to reflect it.
            Load += xANP100010_Load;
        }

        public bool InicioAutomatico { get; set; }

        private void xANP100010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("InicioAutomatico: {0}", InicioAutomatico));
        }
    }
}
