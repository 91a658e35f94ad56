// Stands in for DevExpress (DevExpress.XtraLayout.OptionsView): how a layout control draws while
// the user drags its cells, which this stand-in does not offer.
namespace DevExpress.XtraLayout
{
    public class OptionsView
    {
        public bool UseDefaultDragAndDropRendering { get; set; } = true;
    }
}
