using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Las facturas del pago con el UUID que se indica (opción VERFACTURA), del satélite que se
    /// indica: los pagos y documentos relacionados de ese UUID (GetFacturasPagosGeneric) en los
    /// libros de AuditaNET o de Guardata.
    /// </summary>
    public class xANC500010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        private readonly GridControl FacturasGridControl = new GridControl { Name = "FacturasGridControl", Dock = DockStyle.Fill };

        public xANC500010()
        {
            Name = "xANC500010";
            Text = "Facturas";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(FacturasGridControl);
            Load += xANC500010_Load;
        }

        public string UUID { get; set; }

        /// <summary>
        /// Defaults to Guardata. Set it, and UUID, before showing the form, since the query runs on
        /// Load.
        /// </summary>
        public SatelliteType CurrentSatellite { get; set; }

        private void xANC500010_Load(object sender, EventArgs e)
        {
            try
            {
                SetProgramMessage(string.Format("UUID: {0}", UUID));
                bool AuditaNET = CurrentSatellite == SatelliteType.AuditaNET;
                // (int)CurrentSatellite sends the enum position: Guardata 0, AuditaNET 1.
                // Reordering the enum changes what is sent. All three field-name sets must come
                // from the same satellite as that flag.
                FacturasGridControl.DataSource = new CLS_gMaestraSAT_BAL().GetFacturasPagosGeneric((int)CurrentSatellite, UUID,
                    AuditaNET ? new CLS_PagoSATFieldsName() : new CLS_Pago.FieldNames(),
                    AuditaNET ? new CLS_DoctoRelacionadoSATFieldsName() : new CLS_DoctoRelacionado.FieldNames(),
                    AuditaNET ? new CLS_gMaestraSATFieldNames() : new CLS_gMaestraInfo.FieldNames());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
