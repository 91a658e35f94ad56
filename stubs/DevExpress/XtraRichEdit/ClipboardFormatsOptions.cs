// Stands in for DevExpress (DevExpress.XtraRichEdit.ClipboardFormatsOptions): which formats a paste
// takes; the stand-in's RichTextBox pastes what the clipboard offers.

namespace DevExpress.XtraRichEdit
{
    public class ClipboardFormatsOptions
    {
        public bool AllowRtf { get; set; } = true;
    }
}
