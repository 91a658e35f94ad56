// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItem): the settings of an
// editor, shared by a stand-alone editor (its Properties) and a grid column (its ColumnEdit).
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int InitCount;

        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public bool AllowFocused { get; set; } = true;
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }

        /// <summary>
        /// The editor whose Properties these are; null for a grid's repository item.
        /// </summary>
        public BaseEdit OwnerEdit { get; internal set; }

        public void BeginInit()
        {
            InitCount++;
        }

        /// <summary>
        /// Puts what the designer set in use on the owning editor.
        /// </summary>
        public void EndInit()
        {
            if (InitCount > 0)
            {
                InitCount--;
            }
            if (InitCount == 0)
            {
                OwnerEdit?.ApplyProperties();
            }
        }

        /// <summary>
        /// The grid column that shows the values of a column edited with this item.
        /// </summary>
        public virtual DataGridViewColumn CreateGridColumn()
        {
            return new DataGridViewTextBoxColumn();
        }

        /// <summary>
        /// The text a cell shows for a value.
        /// </summary>
        public virtual string GetDisplayText(object Value)
        {
            return DisplayFormat.GetDisplayText(Value);
        }
    }
}
