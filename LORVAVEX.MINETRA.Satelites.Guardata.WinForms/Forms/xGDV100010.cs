using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Shows the XML of a CFDI (gMaestraInfo.XML).
    /// </summary>
    public class xGDV100010 : eBookGeneralRibbonForm
    {
        internal MemoEdit XMLMemoEdit;

        public xGDV100010()
        {
            Name = "xGDV100010";
            Text = "Comprobante XML";
            FormNameBarStaticItem.Caption = Name;
            XMLMemoEdit = new MemoEdit { Name = "XMLMemoEdit", Dock = DockStyle.Fill, ReadOnly = true };
            ClientPanel.Controls.Add(XMLMemoEdit);
            Load += xGDV100010_Load;
        }

        /// <summary>
        /// Read only on Load, so it must be set before the form is shown.
        /// </summary>
        public CLS_gMaestraInfo gMaestraInfo { get; set; }

        private void xGDV100010_Load(object sender, EventArgs e)
        {
            // Without a gMaestraInfo the form opens with its default title and an empty, read-only
            // box.
            if (gMaestraInfo != null)
            {
                // The title names the CFDI by its uuid.
                Text = string.Format("Comprobante {0}", gMaestraInfo.uuid);
                XMLMemoEdit.EditValue = gMaestraInfo.XML;
            }
        }
    }
}
