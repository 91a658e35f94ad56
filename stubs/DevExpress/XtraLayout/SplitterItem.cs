// Stands in for DevExpress (DevExpress.XtraLayout.SplitterItem): a splitter between cells of a
// layout control; the stand-in keeps the cells at the sizes the designer gave them.
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public class SplitterItem : BaseLayoutItem
    {
        public DefaultBoolean IsCollapsible { get; set; } = DefaultBoolean.Default;
        public BaseLayoutItemCustomizationOptions OptionsCustomization { get; } = new BaseLayoutItemCustomizationOptions();
    }
}
