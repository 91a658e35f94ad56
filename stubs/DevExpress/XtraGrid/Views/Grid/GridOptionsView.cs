// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsView): what a grid view shows.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        private readonly Action Changed;
        private bool _ColumnAutoWidth = true;
        private bool _ShowPreview;
        private bool _ShowFooter;
        private bool _ShowViewCaption;

        public GridOptionsView(Action Changed)
        {
            this.Changed = Changed;
        }

        public bool UseDefaultDragAndDropRendering { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool AutoCalcPreviewLineCount { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowPreviewRowLines { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public GroupFooterShowMode GroupFooterShowMode { get; set; }

        private bool _ShowIndicator = true;
        private DevExpress.Utils.DefaultBoolean _ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.Default;
        private DevExpress.Utils.DefaultBoolean _ShowVerticalLines = DevExpress.Utils.DefaultBoolean.Default;

        /// <summary>
        /// The row headers show.
        /// </summary>
        public bool ShowIndicator
        {
            get { return _ShowIndicator; }
            set { _ShowIndicator = value; Changed(); }
        }

        public DevExpress.Utils.DefaultBoolean ShowHorizontalLines
        {
            get { return _ShowHorizontalLines; }
            set { _ShowHorizontalLines = value; Changed(); }
        }

        public DevExpress.Utils.DefaultBoolean ShowVerticalLines
        {
            get { return _ShowVerticalLines; }
            set { _ShowVerticalLines = value; Changed(); }
        }

        /// <summary>
        /// Columns share the grid's width instead of keeping their own.
        /// </summary>
        public bool ColumnAutoWidth
        {
            get { return _ColumnAutoWidth; }
            set { _ColumnAutoWidth = value; Changed(); }
        }

        /// <summary>
        /// Each row shows the text of the view's PreviewFieldName under its cells.
        /// </summary>
        public bool ShowPreview
        {
            get { return _ShowPreview; }
            set { _ShowPreview = value; Changed(); }
        }

        /// <summary>
        /// The columns' summaries show under the rows.
        /// </summary>
        public bool ShowFooter
        {
            get { return _ShowFooter; }
            set { _ShowFooter = value; Changed(); }
        }

        public bool ShowViewCaption
        {
            get { return _ShowViewCaption; }
            set { _ShowViewCaption = value; Changed(); }
        }
    }
}
