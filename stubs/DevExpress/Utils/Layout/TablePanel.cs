// Stands in for DevExpress (DevExpress.Utils.Layout.TablePanel): a panel that lays its controls out
// in the cells of its columns and rows; a TableLayoutPanel.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils.Layout
{
    public class TablePanel : TableLayoutPanel, ISupportInitialize
    {
        public TablePanel()
        {
            Columns = new TablePanelEntityCollection(column =>
            {
                ColumnStyles.Add(new ColumnStyle(column.SizeType, column.Size));
                ColumnCount = ColumnStyles.Count;
            });
            Rows = new TablePanelEntityCollection(row =>
            {
                RowStyles.Add(new RowStyle(row.SizeType, row.Size));
                RowCount = RowStyles.Count;
            });
        }

        public TablePanelEntityCollection Columns { get; private set; }
        public TablePanelEntityCollection Rows { get; private set; }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(true);
        }
    }
}
