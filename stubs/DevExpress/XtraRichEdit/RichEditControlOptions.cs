// Stands in for DevExpress (DevExpress.XtraRichEdit.RichEditControlOptions): the options of a rich
// edit control the screens set.
namespace DevExpress.XtraRichEdit
{
    public class RichEditControlOptions
    {
        public ClipboardFormatsOptions ClipboardFormats { get; } = new ClipboardFormatsOptions();
    }
}
