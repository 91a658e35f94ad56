// Stands in for DevExpress (DevExpress.XtraLayout.SizeConstraintsType): whether a layout item keeps
// the control's own size limits or its MinSize and MaxSize.
namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType
    {
        Default,
        SupportHorzAlignment,
        Custom
    }
}
