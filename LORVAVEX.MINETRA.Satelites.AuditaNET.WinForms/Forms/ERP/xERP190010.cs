using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// Pide el motivo de forzar (o quitar) la conciliación de los pagos elegidos en xERP140011:
    /// Aceptar cierra con DialogResult Yes y el motivo en descripcion.
    /// </summary>
    public class xERP190010 : eBookGeneralRibbonForm
    {
        private readonly MemoEdit DescripcionMemoEdit = new MemoEdit { Name = "DescripcionMemoEdit", Dock = DockStyle.Fill };
        private readonly SimpleButton AceptarSimpleButton = new SimpleButton { Name = "AceptarSimpleButton", Text = "Aceptar", Dock = DockStyle.Bottom };

        public xERP190010()
        {
            Name = "xERP190010";
            Text = "Motivo de la conciliación manual";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(DescripcionMemoEdit);
            ClientPanel.Controls.Add(AceptarSimpleButton);
            AceptarSimpleButton.Click += AceptarSimpleButton_Click;
        }

        public string descripcion { get; set; }

        private void AceptarSimpleButton_Click(object sender, System.EventArgs e)
        {
            descripcion = DescripcionMemoEdit.Text;
            DialogResult = DialogResult.Yes;
            Close();
        }
    }
}
