// Stands in for DevExpress (DevExpress.XtraRichEdit.RichEditViewType): how a rich edit control lays
// out its document; the stand-in shows it as plain flowing text (Simple).
namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType
    {
        Simple,
        Draft,
        PrintLayout
    }
}
