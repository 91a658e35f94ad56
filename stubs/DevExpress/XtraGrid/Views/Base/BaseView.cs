// Stands in for DevExpress (DevExpress.XtraGrid.Views.Base.BaseView): how a GridControl shows its
// data; the view fills the control's DataGridView.
using System;
using System.ComponentModel;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _GridControl;
        private int InitCount;

        /// <summary>
        /// Raised when the user moves or resizes a column.
        /// </summary>
        public event EventHandler Layout;

        /// <summary>
        /// Raised when the user double-clicks a cell of the view.
        /// </summary>
        public event EventHandler DoubleClick;

        public string Name { get; set; } = "";
        public string ViewCaption { get; set; } = "";

        public GridControl GridControl
        {
            get { return _GridControl; }
            set
            {
                _GridControl = value;
                Refill();
            }
        }

        protected bool Initializing
        {
            get { return InitCount > 0; }
        }

        public void BeginInit()
        {
            InitCount++;
        }

        public void EndInit()
        {
            EndInitCore();
            Refill();
        }

        /// <summary>
        /// Ends a BeginInit without showing the data again.
        /// </summary>
        protected void EndInitCore()
        {
            if (InitCount > 0)
            {
                InitCount--;
            }
        }

        /// <summary>
        /// Shows the grid control's data source again.
        /// </summary>
        public void RefreshData()
        {
            Refill();
        }

        /// <summary>
        /// Fills the grid control with the data, unless the designer is still setting the view up
        /// or it is not the control's main view.
        /// </summary>
        internal void Refill()
        {
            if (!Initializing && GridControl != null && GridControl.MainView == this)
            {
                Fill(GridControl);
            }
        }

        protected abstract void Fill(GridControl Control);

        protected void OnLayout()
        {
            Layout?.Invoke(this, EventArgs.Empty);
        }

        internal void OnDoubleClick()
        {
            DoubleClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
