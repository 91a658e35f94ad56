// Stands in for DevExpress (DevExpress.XtraLayout.TextAlignModeItem): how a layout item's caption
// width is set (AutoSize: the caption's own; CustomSize: TextSize).
namespace DevExpress.XtraLayout
{
    public enum TextAlignModeItem
    {
        UseParentOptions,
        AlignInGroups,
        AutoSize,
        CustomSize
    }
}
