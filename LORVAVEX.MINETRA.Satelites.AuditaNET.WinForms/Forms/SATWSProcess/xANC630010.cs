using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.WinForms;
using SATProcessCore.EntityObjects.Enums;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La búsqueda de UUID en el SAT por descarga masiva (opción ANEH): Buscar lista los metadatos
    /// del SAT del periodo, emitidos o recibidos por la empresa, que no tienen su comprobante en
    /// los libros (CLS_MetadatosSAT_DAL.GetDBMissingInvoicesByDates); con IsAuto busca al abrirse
    /// con las fechas y tipos que se le entregan.
    /// </summary>
    public class xANC630010 : eBookGeneralRibbonForm
    {
        private readonly GridControl FaltantesGridControl = new GridControl { Name = "FaltantesGridControl", Dock = DockStyle.Fill };
        private readonly PanelControl CapturaPanelControl = new PanelControl { Name = "CapturaPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly DateEdit InicialDateEdit = new DateEdit { Name = "InicialDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly DateEdit FinalDateEdit = new DateEdit { Name = "FinalDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly CheckEdit EmitidosCheckEdit = new CheckEdit { Name = "EmitidosCheckEdit", Text = "Emitidos", Dock = DockStyle.Left, Checked = true };
        private readonly CheckEdit RecibidosCheckEdit = new CheckEdit { Name = "RecibidosCheckEdit", Text = "Recibidos", Dock = DockStyle.Left, Checked = true };
        private readonly SimpleButton BuscarSimpleButton = new SimpleButton { Name = "BuscarSimpleButton", Text = "Buscar", Dock = DockStyle.Left };

        public xANC630010()
        {
            Name = "xANC630010";
            Text = "Búsqueda de UUID (WS)";
            FormNameBarStaticItem.Caption = Name;
            // Listed in reverse of on-screen order: with Dock Left the last control added sits at
            // the far left, so the row reads dates, types, then Buscar.
            CapturaPanelControl.Controls.AddRange(new Control[] { BuscarSimpleButton, RecibidosCheckEdit, EmitidosCheckEdit, FinalDateEdit, InicialDateEdit });
            // The Fill grid is added before the Top panel so the panel is docked first and the
            // grid takes only the space left.
            ClientPanel.Controls.Add(FaltantesGridControl);
            ClientPanel.Controls.Add(CapturaPanelControl);
            BuscarSimpleButton.Click += BuscarSimpleButton_Click;
            Load += xANC630010_Load;
        }

        /// <summary>
        /// The four values below are read only when IsAuto is set, and only at Load, so they must
        /// be set before the form is shown.
        /// </summary>
        public DateTime InitialDate { get; set; }

        public DateTime FinalDate { get; set; }

        public bool SaveInvoice { get; set; }

        public bool SaveReceived { get; set; }

        public bool showMesssages { get; set; }

        public bool IsAuto { get; set; }

        private void xANC630010_Load(object sender, EventArgs e)
        {
            // Today is the default; with IsAuto it is overwritten by the given dates.
            InicialDateEdit.DateTime = DateTime.Today;
            FinalDateEdit.DateTime = DateTime.Today;
            if (IsAuto)
            {
                InicialDateEdit.DateTime = InitialDate;
                FinalDateEdit.DateTime = FinalDate;
                EmitidosCheckEdit.Checked = SaveInvoice;
                RecibidosCheckEdit.Checked = SaveReceived;
                // Runs the same handler as a user click, so its errors also end in the message
                // box.
                BuscarSimpleButton.PerformClick();
            }
        }

        private void BuscarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // With neither box checked this falls through to Received.
                Search.FindBy By = EmitidosCheckEdit.Checked && RecibidosCheckEdit.Checked ? Search.FindBy.Both : EmitidosCheckEdit.Checked ? Search.FindBy.Emited : Search.FindBy.Received;
                CLS_MetadatosSAT_DAL MetadatosDAL = new CLS_MetadatosSAT_DAL();
                // The end is widened to the last second of the final day: a final day of the 31st
                // becomes the 31st at 23:59:59.
                FaltantesGridControl.DataSource = MetadatosDAL.GetDBMissingInvoicesByDates(InicialDateEdit.DateTime.Date, FinalDateEdit.DateTime.Date.AddDays(1).AddSeconds(-1), new CLS_CompaniaBAL().GetCompaniaInfo().Rfc, By);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("BuscarSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
