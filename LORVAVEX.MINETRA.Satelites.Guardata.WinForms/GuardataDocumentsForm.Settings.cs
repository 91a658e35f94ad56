using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms
{
    /// <summary>
    /// Guardata's imported CFDI (option GAD): those of the year, month and groupings chosen, in a
    /// grid whose marked rows the ribbon's actions work on. SINF may open it with its session
    /// (SesionId, StringConexionSINF) to take the CFDI the user selects.
    /// </summary>
    public partial class GuardataDocumentsForm
    {
        /// <summary>
        /// What the screen's actions work with.
        /// </summary>
        public struct GeneralSettings
        {
            public string ReportNamegComprobante;
            public string ReportNamegRecibos;
            public CLS_gMaestraBAL m_gMaestraBAL;
            public CLS_AgrupacionesBAL AgrupacionesBAL;
            public CLS_gComprobanteBAL ComprobanteBAL;
            public CLS_gMaestraInfo.FieldNames FieldsMaestra;
        }

        private GeneralSettings CurrentSettings;
        private GridCheckBoxRowSelector TempGridCheckMarkSelection;

        /// <summary>
        /// Relations the DataSet of the CFDI being validated gained while reading it.
        /// </summary>
        private int DataSetCounter;

        /// <summary>
        /// The report the print format action prints.
        /// </summary>
        public CLS_ReportInfo ReportInfo { get; set; }

        /// <summary>
        /// SINF's session and its database, where the CFDI selected is handed over.
        /// </summary>
        public int SesionId { get; set; }
        public string StringConexionSINF { get; set; }

        public GuardataDocumentsForm()
        {
            InitializeComponent();
            CurrentSettings = new GeneralSettings
            {
                ReportNamegComprobante = "GetComprobantes",
                ReportNamegRecibos = "GetRecibos",
                m_gMaestraBAL = new CLS_gMaestraBAL(),
                AgrupacionesBAL = new CLS_AgrupacionesBAL(),
                ComprobanteBAL = new CLS_gComprobanteBAL(),
                FieldsMaestra = new CLS_gMaestraInfo.FieldNames()
            };
            TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ImportGrid1View);
            AnioSpinEdit.EditValue = DateTime.Today.Year;
            MonthComboBoxEdit.SelectedIndex = DateTime.Today.Month - 1;
        }

        private void GuardataDocumentsForm_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = Name;
            try
            {
                FormCtrL_GeneralAgrupaciones.LoadAgrupaciones();
                LoadActualDate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Shows the CFDI of the year and month chosen in the groupings selected (all when none).
        /// </summary>
        private void LoadActualDate()
        {
            SetProgramMessage("Cargando información");
            try
            {
                ImportGrid1Control.DataSource = CurrentSettings.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(AnioSpinEdit.EditValue), Convert.ToString(MonthComboBoxEdit.SelectedItem), FormCtrL_GeneralAgrupaciones.AgrupacionIdList);
            }
            finally
            {
                SetProgramMessage("");
            }
        }

        private void SearchSimpleButton_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void SearchBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            Search();
        }

        private void Search()
        {
            if (!bEnableEvents)
                return;
            bEnableEvents = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                TempGridCheckMarkSelection.ClearSelection();
                LoadActualDate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                Cursor = Cursors.Default;
            }
        }

        private void Relations_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
                DataSetCounter++;
        }
    }
}
