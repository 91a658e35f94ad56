// Stands in for DevExpress (DevExpress.XtraVerticalGrid.VGridControl): rows of captions and values,
// shown one a line in a two-column DataGridView; a category's caption in bold over its rows, which
// are indented by OptionsView.LevelIndent.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public class VGridControl : UserControl, ISupportInitialize
    {
        private readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, ColumnHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private int InitCount;

        public VGridControl()
        {
            Grid.Columns.Add("Caption", "");
            Grid.Columns.Add("Value", "");
            Rows.Changed += ShowRows;
            Controls.Add(Grid);
        }

        public VGridRows Rows { get; } = new VGridRows();
        public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
        /// <summary>
        /// LayoutStyle is only stored here, while in DevExpress it picks how records are laid out.
        /// </summary>
        public LayoutViewStyle LayoutStyle { get; set; }

        public void BeginInit()
        {
            InitCount++;
        }

        public void EndInit()
        {
            if (InitCount > 0)
            {
                InitCount--;
            }
            ShowRows();
        }

        private void ShowRows()
        {
            if (InitCount > 0)
            {
                return;
            }
            Grid.Rows.Clear();
            foreach (BaseRow row in Rows)
            {
                AddRow(row, 0);
            }
        }

        private void AddRow(BaseRow Row, int Level)
        {
            int index = Grid.Rows.Add(Row.Properties.Caption, Row is CategoryRow ? "" : Convert.ToString(Row.Properties.Value));
            DataGridViewCellStyle captionStyle = Grid.Rows[index].Cells[0].Style;
            captionStyle.Padding = new Padding(Level * OptionsView.LevelIndent, 0, 0, 0);
            if (Row is CategoryRow)
            {
                Grid.Rows[index].DefaultCellStyle.Font = new Font(Grid.Font, FontStyle.Bold);
                Grid.Rows[index].DefaultCellStyle.BackColor = SystemColors.Control;
            }
            foreach (BaseRow child in Row.ChildRows)
            {
                AddRow(child, Level + 1);
            }
        }
    }
}
