using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El XML del comprobante que se le entrega.
    /// </summary>
    public class xANV100010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Read-only with no wrapping and both scroll bars, so long XML lines stay as they are in
        /// the file.
        /// </summary>
        private readonly TextBox XMLTextBox = new TextBox { Name = "XMLTextBox", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

        public xANV100010()
        {
            Name = "xANV100010";
            Text = "Ver XML";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(XMLTextBox);
            Load += xANV100010_Load;
        }

        public CLS_gMaestraInfo gMaestraInfo { get; set; }

        private void xANV100010_Load(object sender, System.EventArgs e)
        {
            // gMaestraInfo has to be set after construction and before Load; when it is null the
            // form opens empty.
            if (gMaestraInfo != null)
            {
                SetProgramMessage(string.Format("UUID: {0}", gMaestraInfo.uuid));
                XMLTextBox.Text = gMaestraInfo.XML;
            }
        }
    }
}
