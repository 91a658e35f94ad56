// Stands in for DevExpress (DevExpress.XtraEditors.Mask.MaskProperties): the input mask of an editor.
namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
