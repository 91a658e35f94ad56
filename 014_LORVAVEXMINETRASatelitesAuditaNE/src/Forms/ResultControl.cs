using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public class ResultControl : XtraUserControl
    {
        /// <summary>
        /// Public so the host can read the typed addresses after the dialog closes.
        /// </summary>
        public TextBox texto = new TextBox();
        public ResultControl()
        {

            LayoutControl html = new LayoutControl();
            html.Dock = DockStyle.Fill;

            texto.Multiline = true;


            // Hiding the item's label lets the text box span the group's full width; the empty
            // caption would otherwise still reserve label space.
            html.AddGroup("Ingrese los correos").AddItem(string.Empty, texto).TextVisible = false;


            Controls.Add(html);
            this.Height = 210;
            this.Dock = DockStyle.Top;   
        }
    }
}
