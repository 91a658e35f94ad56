// Stands in for DevExpress (DevExpress.Utils.TextOptions): how a caption's text is aligned.
namespace DevExpress.Utils
{
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }
}
