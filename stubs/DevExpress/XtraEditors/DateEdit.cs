// Stands in for DevExpress (DevExpress.XtraEditors.DateEdit): a date editor on a DateTimePicker;
// its value is a DateTime, or null while no date is chosen (the picker's box unticked).
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class DateEdit : BaseEdit
    {
        protected readonly DateTimePicker Picker = new DateTimePicker { ShowCheckBox = true, Checked = false, Format = DateTimePickerFormat.Short };

        public DateEdit() : this(new RepositoryItemDateEdit())
        {
        }

        protected DateEdit(RepositoryItemButtonEdit Properties) : base(Properties)
        {
            Picker.ValueChanged += (sender, e) => UserChangedValue(Picker.Checked ? (object)Picker.Value : null);
            Host(Picker);
        }

        public RepositoryItemDateEdit Properties
        {
            get { return (RepositoryItemDateEdit)PropertiesBase; }
        }

        /// <summary>
        /// The chosen date; DateTime.MinValue while none is chosen.
        /// </summary>
        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }

        /// <summary>
        /// The date in the mask's format (Short date when there is no mask); empty while none is chosen.
        /// </summary>
        public override string Text
        {
            get
            {
                if (!(EditValue is DateTime))
                {
                    return "";
                }
                if (PropertiesBase.DisplayFormat.FormatType != FormatType.None)
                {
                    return PropertiesBase.GetDisplayText(EditValue);
                }
                return ((DateTime)EditValue).ToString(string.IsNullOrEmpty(Mask) ? "d" : Mask);
            }
            set { EditValue = string.IsNullOrWhiteSpace(value) ? null : (object)Convert.ToDateTime(value); }
        }

        protected virtual string Mask
        {
            get { return Properties.Mask.EditMask; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set { base.EditValue = value == null || value == DBNull.Value ? null : (object)Convert.ToDateTime(value); }
        }

        protected override void ShowValue(object Value)
        {
            // A date the picker can't show (DateTime.MinValue, DevExpress's empty date) shows as none.
            if (Value != null && ((DateTime)Value < Picker.MinDate || (DateTime)Value > Picker.MaxDate))
                Value = null;
            Picker.Checked = Value != null;
            if (Value != null)
            {
                Picker.Value = (DateTime)Value;
            }
        }

        public override void ApplyProperties()
        {
            Picker.Enabled = !PropertiesBase.ReadOnly;
            if (!string.IsNullOrEmpty(Mask))
            {
                Picker.Format = DateTimePickerFormat.Custom;
                Picker.CustomFormat = Mask;
            }
        }
    }
}
