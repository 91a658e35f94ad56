// Stands in for DevExpress (DevExpress.XtraEditors.TimeEdit): a time editor; its value is a DateTime.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TimeEdit : DateEdit
    {
        public TimeEdit() : base(new RepositoryItemTimeEdit())
        {
            Picker.Format = DateTimePickerFormat.Time;
            Picker.ShowUpDown = true;
        }

        public new RepositoryItemTimeEdit Properties
        {
            get { return (RepositoryItemTimeEdit)PropertiesBase; }
        }

        protected override string Mask
        {
            get { return string.IsNullOrEmpty(Properties.Mask.EditMask) ? "HH:mm:ss" : Properties.Mask.EditMask; }
        }
    }
}
