// Stands in for DevExpress (DevExpress.XtraRichEdit.RichEditViews): the views of a rich edit control.
namespace DevExpress.XtraRichEdit
{
    public class RichEditViews
    {
        public SimpleView SimpleView { get; } = new SimpleView();
    }
}
