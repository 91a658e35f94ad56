// Stands in for DevExpress (DevExpress.Utils.Layout.TablePanelEntity): a column or row of a table
// panel, sized as its Style says.
using System.Windows.Forms;

namespace DevExpress.Utils.Layout
{
    public abstract class TablePanelEntity
    {
        protected TablePanelEntity(TablePanelEntityStyle Style, float Size)
        {
            this.Style = Style;
            this.Size = Size;
        }

        public TablePanelEntityStyle Style { get; set; }
        public float Size { get; set; }

        internal SizeType SizeType
        {
            get { return Style == TablePanelEntityStyle.Absolute ? SizeType.Absolute : Style == TablePanelEntityStyle.Relative ? SizeType.Percent : SizeType.AutoSize; }
        }
    }
}
