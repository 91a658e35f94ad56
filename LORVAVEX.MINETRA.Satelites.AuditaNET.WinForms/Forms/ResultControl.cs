/*
 * Shows a panel docked to the top that holds a multiline text box inside a titled layout group;
 * the parameterless constructor builds an editable box, and the three-count constructor runs it
 * first, then locks the box and fills in the totals.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public class ResultControl : XtraUserControl
    {
        public TextBox texto = new TextBox();
        public ResultControl()
        {

            LayoutControl html = new LayoutControl();
            html.Dock = DockStyle.Fill;

            texto.Multiline = true;


            // The item's caption is empty and hidden, so only the group title labels the box.
            html.AddGroup("Ingrese los correos").AddItem(string.Empty, texto).TextVisible = false;


            Controls.Add(html);
            this.Height = 210;
            this.Dock = DockStyle.Top;   
        }

        /// <summary>
        /// The totals of the ERP payments report: payments, found in SAT, of the company.
        /// </summary>
        public ResultControl(int TotalComplementos, int ExisteSAT, int ExisteEmpresa) : this()
        {
            texto.ReadOnly = true;
            // For counts 10, 8 and 7, the box shows three lines ending in 10, 8 and 7, split by
            // CRLF.
            texto.Text = string.Format("Total de complementos: {0}\r\nExisten en el SAT: {1}\r\nExisten en la empresa: {2}", TotalComplementos, ExisteSAT, ExisteEmpresa);
        }
    }
}
