// Stands in for DevExpress (DevExpress.XtraRichEdit.RichEditControl): a text document the user reads
// and edits; a RichTextBox holding its Text.
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : RichTextBox
    {
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public RichEditViews Views { get; } = new RichEditViews();
        public object MenuManager { get; set; }
    }
}
