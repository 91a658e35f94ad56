// Stands in for DevExpress (DevExpress.XtraRichEdit.DocumentLayoutUnit): the unit of a rich edit
// control's layout.
namespace DevExpress.XtraRichEdit
{
    public enum DocumentLayoutUnit
    {
        Document,
        Twip,
        Pixel
    }
}
