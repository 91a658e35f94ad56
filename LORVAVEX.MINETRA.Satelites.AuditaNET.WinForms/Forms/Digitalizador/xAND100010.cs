using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Digitalizador
{
    /// <summary>
    /// Los documentos adjuntos (digitalización) del RFC que se indica en la lista del artículo que se indica.
    /// </summary>
    public class xAND100010 : eBookGeneralRibbonForm
    {
        public xAND100010()
        {
            Name = "xAND100010";
            Text = "Digitalización de Documentos";
            FormNameBarStaticItem.Caption = Name;
            Load += xAND100010_Load;
        }

        public string RFC { get; set; }

        public string Origen { get; set; }

        public OPTIONS_ARTICULO69 Articulo { get; set; }

        private void xAND100010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("RFC: {0}; Origen: {1}; Articulo: {2}", RFC, Origen, Articulo));
        }
    }
}
