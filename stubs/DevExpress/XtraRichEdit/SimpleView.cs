// Stands in for DevExpress (DevExpress.XtraRichEdit.SimpleView): the flowing-text view of a rich
// edit control; the stand-in shows no line numbers.
namespace DevExpress.XtraRichEdit
{
    public class SimpleView
    {
        public bool AllowDisplayLineNumbers { get; set; }
    }
}
