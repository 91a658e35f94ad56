// Stands in for DevExpress (DevExpress.XtraLayout.OptionsFocus): whether the tab order follows the
// layout; the stand-in keeps the designer's TabIndex order.
namespace DevExpress.XtraLayout
{
    public class OptionsFocus
    {
        public bool EnableAutoTabOrder { get; set; } = true;
    }
}
