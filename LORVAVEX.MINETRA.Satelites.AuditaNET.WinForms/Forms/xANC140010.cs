/*
 * Moves a list of CFDI to one grouping: on load a look-up is filled with the groupings and a grid
 * with the list, and Aceptar writes the chosen grouping Id into each item and saves it. The
 * groupings and the saves both go through business objects taken from the settings the caller
 * assigns. The caller sets gMaestraInfoList and the settings before showing the form, because they
 * are read when it loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Moves the CFDI selected in a CFDI screen (gMaestraInfoList) to another grouping: the user
    /// picks one of the satellite's groupings and each CFDI is saved with it. The screen hands its
    /// settings (CurrentSettings, or CurrentSettings_BCI from xANC110112); without them the
    /// groupings and CFDI are AuditaNET's.
    /// </summary>
    public class xANC140010 : eBookGeneralRibbonForm
    {
        private readonly LookUpEdit AgrupacionLookUpEdit = new LookUpEdit { Name = "AgrupacionLookUpEdit", Dock = DockStyle.Top };
        private readonly GridControl ComprobantesGridControl = new GridControl { Name = "ComprobantesGridControl", Dock = DockStyle.Fill };
        private readonly SimpleButton AceptarSimpleButton = new SimpleButton { Name = "AceptarSimpleButton", Text = "Aceptar", Dock = DockStyle.Right };
        private readonly SimpleButton CancelarSimpleButton = new SimpleButton { Name = "CancelarSimpleButton", Text = "Cancelar", Dock = DockStyle.Right };

        public xANC140010()
        {
            Name = "xANC140010";
            Text = "Cambiar agrupación";
            FormNameBarStaticItem.Caption = Name;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(AceptarSimpleButton);
            buttons.Controls.Add(CancelarSimpleButton);
            // The Fill grid is added before the top and bottom controls, so docking places those
            // first and the grid takes the space left.
            ClientPanel.Controls.Add(ComprobantesGridControl);
            ClientPanel.Controls.Add(AgrupacionLookUpEdit);
            ClientPanel.Controls.Add(buttons);
            AceptarSimpleButton.Click += AceptarSimpleButton_Click;
            // Cancelar closes without setting DialogResult, so ShowDialog returns Cancel.
            CancelarSimpleButton.Click += (sender, e) => Close();
            Load += xANC140010_Load;
        }

        public List<CLS_gMaestraInfo> gMaestraInfoList { get; set; }
        public xANC110012.GeneralSettings CurrentSettings { get; set; }
        public xANC110112.GeneralSettings CurrentSettings_BCI { get; set; }

        /// <summary>
        /// CurrentSettings' object is used first, then CurrentSettings_BCI's when it is null, then
        /// a new SAT object when both are null.
        /// </summary>
        private CLS_AgrupacionesBAL AgrupacionesBAL
        {
            get { return CurrentSettings.AgrupacionesBAL ?? CurrentSettings_BCI.AgrupacionesBAL ?? new CLS_AgrupacionesSAT_BAL(); }
        }

        private CLS_gMaestraBAL gMaestraBAL
        {
            get { return CurrentSettings.m_gMaestraBAL ?? CurrentSettings_BCI.m_gMaestraBAL ?? new CLS_gMaestraSAT_BAL(); }
        }

        private void xANC140010_Load(object sender, EventArgs e)
        {
            try
            {
                // The look-up shows Nombre, and its EditValue is the Id read by Aceptar.
                AgrupacionLookUpEdit.Properties.DisplayMember = "Nombre";
                AgrupacionLookUpEdit.Properties.ValueMember = "Id";
                AgrupacionLookUpEdit.Properties.DataSource = AgrupacionesBAL.GetEntityObjects();
                AgrupacionLookUpEdit.ApplyProperties();
                ComprobantesGridControl.DataSource = gMaestraInfoList;
            }
            catch (Exception ex)
            {
                // A load failure is only reported, and the form stays open.
                MessageBox.Show(string.Format("xANC140010_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Saves each CFDI with the grouping chosen.
        /// </summary>
        private void AceptarSimpleButton_Click(object sender, EventArgs e)
        {
            // With no grouping picked, the form stays open and nothing is saved.
            if (AgrupacionLookUpEdit.EditValue == null)
            {
                MessageBox.Show("Seleccione una agrupación.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                int agrupacionId = Convert.ToInt32(AgrupacionLookUpEdit.EditValue);
                // Read once, so a newly created fallback object serves every save.
                CLS_gMaestraBAL maestraBAL = gMaestraBAL;
                // A null list counts as empty: nothing is saved and the form still closes with OK.
                foreach (CLS_gMaestraInfo info in gMaestraInfoList ?? new List<CLS_gMaestraInfo>())
                {
                    if (info == null)
                        continue;
                    // The caller's object is changed before Save, so it keeps the new Id in memory
                    // even if Save throws.
                    info.AgrupacionId = agrupacionId;
                    maestraBAL.Save(info);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // A failed save stops the loop: earlier items stay saved, DialogResult is not set
                // to OK and the form stays open.
                MessageBox.Show(string.Format("AceptarSimpleButton_Click: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
