using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using LORVAVEX.PROCNASA.Classes;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls
{
    /// <summary>
    /// The filters of the advanced CFDI search: the period (year and months, a range of dates or
    /// none), the origins, types and statuses checked, the RFC, UUID, series and folio (free text,
    /// several separated by commas) and the total compared with an amount. The screen reads them.
    /// </summary>
    public class SearchFilters : XtraUserControl
    {
        private static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        public event EventHandler<LookUpEditAutoSuggestEventArgs> UUIDLookUpEditAutoSuggest;
        public event EventHandler<LookUpEditAutoSuggestEventArgs> RFCEmisorLookUpEditAutoSuggest;
        public event EventHandler<LookUpEditAutoSuggestEventArgs> RFCReceptorLookUpEditAutoSuggest;
        public event EventHandler<LookUpEditAutoSuggestEventArgs> SerieLookUpEditAutoSuggest;
        public event EventHandler<LookUpEditAutoSuggestEventArgs> FolioLookUpEditAutoSuggest;

        public RadioButton AñoyMesRadioButton = new RadioButton { Name = "AñoyMesRadioButton", Text = "Año y mes", Checked = true, AutoSize = true };
        public RadioButton FechasRadioButton = new RadioButton { Name = "FechasRadioButton", Text = "Fechas", AutoSize = true };
        public RadioButton SinespecificarRadioButton = new RadioButton { Name = "SinespecificarRadioButton", Text = "Sin especificar", AutoSize = true };
        public SpinEdit AñoSpinEdit = new SpinEdit { Name = "AñoSpinEdit", Width = 70 };
        public CheckedComboBoxEdit MesCheckedComboBoxEdit = new CheckedComboBoxEdit { Name = "MesCheckedComboBoxEdit", Width = 110 };
        public DateEdit FechaInicialDateEdit = new DateEdit { Name = "FechaInicialDateEdit", Width = 110 };
        public DateEdit FechaFinalDateEdit = new DateEdit { Name = "FechaFinalDateEdit", Width = 110 };
        public CheckedComboBoxEdit OrigenCheckedComboBoxEdit = new CheckedComboBoxEdit { Name = "OrigenCheckedComboBoxEdit", Width = 130 };
        public CheckedComboBoxEdit TipoCheckedComboBoxEdit = new CheckedComboBoxEdit { Name = "TipoCheckedComboBoxEdit", Width = 100 };
        public CheckedComboBoxEdit EstatusCheckedComboBoxEdit = new CheckedComboBoxEdit { Name = "EstatusCheckedComboBoxEdit", Width = 100 };
        public LookUpEdit RFCEmisorLookUpEdit = new LookUpEdit { Name = "RFCEmisorLookUpEdit", Width = 120 };
        public LookUpEdit RFCReceptorLookUpEdit = new LookUpEdit { Name = "RFCReceptorLookUpEdit", Width = 120 };
        public LookUpEdit UUIDLookUpEdit = new LookUpEdit { Name = "UUIDLookUpEdit", Width = 240 };
        public LookUpEdit SerieLookUpEdit = new LookUpEdit { Name = "SerieLookUpEdit", Width = 80 };
        public LookUpEdit FolioLookUpEdit = new LookUpEdit { Name = "FolioLookUpEdit", Width = 80 };
        public ComboBoxEdit TotalComboBoxEdit = new ComboBoxEdit { Name = "TotalComboBoxEdit", Width = 50 };
        public SpinEdit CantidadTextEdit = new SpinEdit { Name = "CantidadTextEdit", Width = 100 };

        public SearchFilters()
        {
            // Items are keyed 1–12. Only the current month starts checked.
            for (int i = 0; i < Meses.Length; i++)
                MesCheckedComboBoxEdit.Properties.Items.Add(i + 1, Meses[i], i + 1 == DateTime.Now.Month ? CheckState.Checked : CheckState.Unchecked, true);
            foreach (string origen in new[] { "Clientes", "Proveedores", "Recibos de Nómina" })
                OrigenCheckedComboBoxEdit.Properties.Items.Add(origen, origen, CheckState.Checked, true);
            foreach (string tipo in new[] { "Ingreso", "Egreso", "Traslado", "Pago" })
                TipoCheckedComboBoxEdit.Properties.Items.Add(tipo.ToLower(), tipo, CheckState.Checked, true);
            // Status keys are the strings "0" and "1", not numbers.
            EstatusCheckedComboBoxEdit.Properties.Items.Add("0", "Vigente", CheckState.Checked, true);
            EstatusCheckedComboBoxEdit.Properties.Items.Add("1", "Cancelado", CheckState.Checked, true);
            TotalComboBoxEdit.Properties.Items.AddRange(new object[] { ">=", "<=", "=", ">", "<" });
            TotalComboBoxEdit.EditValue = ">=";
            AñoSpinEdit.EditValue = DateTime.Now.Year;
            // The default range runs from the first day of this month to now, time of day
            // included.
            FechaInicialDateEdit.DateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            FechaFinalDateEdit.DateTime = DateTime.Now;

            // The lambda reads the event when the edit changes, so handlers added after the
            // constructor are still raised. Passing the event's value here would capture null.
            Suggest(UUIDLookUpEdit, () => UUIDLookUpEditAutoSuggest);
            Suggest(RFCEmisorLookUpEdit, () => RFCEmisorLookUpEditAutoSuggest);
            Suggest(RFCReceptorLookUpEdit, () => RFCReceptorLookUpEditAutoSuggest);
            Suggest(SerieLookUpEdit, () => SerieLookUpEditAutoSuggest);
            Suggest(FolioLookUpEdit, () => FolioLookUpEditAutoSuggest);

            // The order of this array is the order on screen. The panel wraps it and scrolls when
            // it does not fit.
            FlowLayoutPanel panel = new FlowLayoutPanel { Name = "FiltersFlowLayoutPanel", Dock = DockStyle.Fill, AutoScroll = true };
            panel.Controls.AddRange(new Control[]
            {
                AñoyMesRadioButton, AñoSpinEdit, MesCheckedComboBoxEdit,
                FechasRadioButton, FechaInicialDateEdit, FechaFinalDateEdit, SinespecificarRadioButton,
                Caption("Origen"), OrigenCheckedComboBoxEdit, Caption("Tipo"), TipoCheckedComboBoxEdit, Caption("Estatus"), EstatusCheckedComboBoxEdit,
                Caption("RFC emisor"), RFCEmisorLookUpEdit, Caption("RFC receptor"), RFCReceptorLookUpEdit, Caption("UUID"), UUIDLookUpEdit,
                Caption("Serie"), SerieLookUpEdit, Caption("Folio"), FolioLookUpEdit, Caption("Total"), TotalComboBoxEdit, CantidadTextEdit
            });
            Controls.Add(panel);
        }

        /// <summary>
        /// Only the origins the user holds permission over can be searched: AuditaNET's permissions
        /// 0, 1 and 2 and Guardata's 2, 3 and 4 are customers, suppliers and payroll receipts.
        /// </summary>
        public void UpdateUserPermissions(CLS_PERMISOS Permissions, string Satellite)
        {
            // Origin i, in the order Clientes, Proveedores, Recibos de Nómina, maps to permission
            // first + i. For example, Proveedores under Guardata reads permission 3. Any satellite
            // other than exactly "Guardata" starts at 0.
            int first = Satellite == "Guardata" ? 2 : 0;
            for (int i = 0; i < OrigenCheckedComboBoxEdit.Properties.Items.Count; i++)
            {
                CheckedListBoxItem item = OrigenCheckedComboBoxEdit.Properties.Items[i];
                item.Enabled = Permissions[first + i];
                // A disabled origin is also unchecked, so it is left out of the search while the
                // user cannot tick it again.
                if (!item.Enabled)
                    item.CheckState = CheckState.Unchecked;
            }
        }

        private void Suggest(LookUpEdit Edit, Func<EventHandler<LookUpEditAutoSuggestEventArgs>> Handler)
        {
            // Raised on every change of the value, carrying the text shown rather than the value.
            Edit.EditValueChanged += (sender, e) => Handler()?.Invoke(this, new LookUpEditAutoSuggestEventArgs(Edit.Text));
        }

        private static LabelControl Caption(string Text)
        {
            return new LabelControl { Text = Text, AutoSize = true };
        }
    }
}
