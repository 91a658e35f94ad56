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
