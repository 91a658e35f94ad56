// Stands in for DevExpress (DevExpress.XtraBars.BarEditItem): an editor on a bar; its value is EditValue.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarEditItem : BarItem
    {
        private object _EditValue;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;

        public object EditValue
        {
            get { return _EditValue; }
            set { _EditValue = value; UpdateLinks(); }
        }

        /// <summary>
        /// Shows the caption followed by the value.
        /// </summary>
        protected override void UpdateLink(ToolStripItem Link)
        {
            base.UpdateLink(Link);
            string value = Edit == null ? System.Convert.ToString(EditValue) : Edit.GetDisplayText(EditValue);
            Link.Text = string.IsNullOrEmpty(Caption) ? value : Caption + " " + value;
        }

        protected override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripStatusLabel { AutoSize = false, Width = EditWidth };
        }
    }
}
