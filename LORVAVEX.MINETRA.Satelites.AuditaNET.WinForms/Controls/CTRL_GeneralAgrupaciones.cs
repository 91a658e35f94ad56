using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPivotGrid;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls
{
    /// <summary>
    /// The summary of the CFDI of a month (or a year) by grouping: a pivot of the summary table
    /// (rows Origen and Agrupacion, columns Estatus, cells the Comprobantes). Focusing a cell selects
    /// the groupings (AgrupacionIdList) and statuses (EstatusList) it sums, and raises
    /// FocuserRowChanged so the screen loads their CFDI.
    /// </summary>
    public class CTRL_GeneralAgrupaciones : XtraUserControl
    {
        public delegate void FocuserRowChangedEventHandler(object sender, EventArgs e);

        public event FocuserRowChangedEventHandler FocuserRowChanged;

        public PivotGridControl pivot;
        private readonly LabelControl PeriodoLabelControl;
        private List<string> _EstatusList = new List<string>();
        private bool Loading;

        public CTRL_GeneralAgrupaciones()
        {
            pivot = new PivotGridControl { Name = "pivot", Dock = DockStyle.Fill };
            pivot.FocusedCellChanged += (sender, e) =>
            {
                if (!Loading)
                    FocusedCellChanged();
            };
            PeriodoLabelControl = new LabelControl { Name = "PeriodoLabelControl", Dock = DockStyle.Top, AutoSize = false, Height = 20 };
            Controls.Add(pivot);
            Controls.Add(PeriodoLabelControl);
        }

        /// <summary>
        /// The year and the month (its name, or the months chosen) the summary is of.
        /// </summary>
        public int m_anio { get; set; }
        public string m_Mes { get; set; }

        /// <summary>
        /// Whether the statuses (Vigente, Cancelado) show as columns of the summary.
        /// </summary>
        public bool FieldEstatusVisible { get; set; } = true;

        /// <summary>
        /// Whether the cancelled CFDI are in the summary.
        /// </summary>
        public bool IsCancelledVisible { get; set; }

        /// <summary>
        /// Whether the summary is of a whole year (its months as columns).
        /// </summary>
        public bool IsResumenAnual { get; set; }

        /// <summary>
        /// The groupings of the focused cell; setting it is kept until another cell is focused.
        /// </summary>
        public List<int> AgrupacionIdList { get; set; } = new List<int>();

        /// <summary>
        /// The statuses of the focused cell (empty when it sums every status).
        /// </summary>
        public List<string> EstatusList
        {
            get { return _EstatusList ?? new List<string>(); }
            set { _EstatusList = value; }
        }

        /// <summary>
        /// Shows the summary table of the month: one row per grouping, the statuses as columns.
        /// </summary>
        public void LoadPivotGridData(DataTable Data)
        {
            PeriodoLabelControl.Text = IsResumenAnual ? string.Format("Resumen anual {0}", m_anio) : string.Format("Resumen {0} {1}", m_Mes, m_anio);
            DataTable data = Data ?? new DataTable();
            if (!IsCancelledVisible && data.Columns.Contains("Estatus"))
            {
                DataView vigentes = new DataView(data) { RowFilter = "Estatus <> 'Cancelado'" };
                data = vigentes.ToTable();
            }
            Loading = true;
            try
            {
                pivot.BeginInit();
                pivot.Fields.Clear();
                int rowIndex = 0;
                foreach (string column in new[] { "Origen", data.Columns.Contains("Agrupacion") ? "Agrupacion" : "AgrupacionId" }.Where(data.Columns.Contains))
                {
                    pivot.Fields.Add(new PivotGridField { Name = column + "PivotGridField", FieldName = column, Caption = column, Area = PivotArea.RowArea, AreaIndex = rowIndex++ });
                }
                int columnIndex = 0;
                if (IsResumenAnual && data.Columns.Contains("Mes"))
                {
                    pivot.Fields.Add(new PivotGridField { Name = "MesPivotGridField", FieldName = "Mes", Caption = "Mes", Area = PivotArea.ColumnArea, AreaIndex = columnIndex++ });
                }
                if (FieldEstatusVisible && data.Columns.Contains("Estatus"))
                {
                    pivot.Fields.Add(new PivotGridField { Name = "EstatusPivotGridField", FieldName = "Estatus", Caption = "Estatus", Area = PivotArea.ColumnArea, AreaIndex = columnIndex++ });
                }
                pivot.Fields.Add(new PivotGridField { Name = "ComprobantesPivotGridField", FieldName = "Comprobantes", Caption = "Comprobantes", Area = PivotArea.DataArea });
                pivot.DataSource = data;
                pivot.EndInit();
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Takes the groupings and statuses of the focused cell (all of them when none is focused)
        /// and tells the screen.
        /// </summary>
        public void FocusedCellChanged()
        {
            PivotCellEventArgs cell = pivot.Cells.GetFocusedCellInfo();
            IEnumerable<PivotDrillDownDataRow> rows = cell != null ? cell.CreateDrillDownDataSource() : (IEnumerable<PivotDrillDownDataRow>)new PivotDrillDownDataRow[0];
            DataTable data = pivot.DataSource as DataTable;
            if (cell == null && data != null)
            {
                AgrupacionIdList = data.Columns.Contains("AgrupacionId") ? data.AsEnumerable().Select(row => Convert.ToInt32(row["AgrupacionId"])).Distinct().ToList() : new List<int>();
                EstatusList = new List<string>();
            }
            else
            {
                AgrupacionIdList = rows.Select(row => row["AgrupacionId"]).Where(id => id != null && id != DBNull.Value).Select(Convert.ToInt32).Distinct().ToList();
                List<string> estatus = rows.Select(row => Convert.ToString(row["Estatus"])).Where(value => !string.IsNullOrEmpty(value)).Distinct().ToList();
                bool allStatuses = data == null || !data.Columns.Contains("Estatus") || estatus.Count == data.AsEnumerable().Select(row => Convert.ToString(row["Estatus"])).Distinct().Count();
                EstatusList = allStatuses ? new List<string>() : estatus;
            }
            FocuserRowChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
