// Stands in for DevExpress (DevExpress.XtraEditors.SpinEdit): a number editor on a NumericUpDown;
// its value is a decimal.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class SpinEdit : BaseEdit
    {
        private readonly NumericUpDown Spin = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };

        public SpinEdit() : base(new RepositoryItemSpinEdit())
        {
            Spin.ValueChanged += (sender, e) => UserChangedValue(Spin.Value);
            Host(Spin);
            base.EditValue = 0m;
        }

        public RepositoryItemSpinEdit Properties
        {
            get { return (RepositoryItemSpinEdit)PropertiesBase; }
        }

        public decimal Value
        {
            get { return Convert.ToDecimal(EditValue); }
            set { EditValue = value; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set { base.EditValue = value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value); }
        }

        protected override void ShowValue(object Value)
        {
            Spin.Value = (decimal)Value;
        }

        /// <summary>
        /// A range only applies when the designer gave one (MaxValue above MinValue).
        /// </summary>
        public override void ApplyProperties()
        {
            Spin.ReadOnly = Properties.ReadOnly;
            // This stub always steps by 1, unlike DevExpress, which steps by Properties.Increment.
            Spin.Increment = 1;
            Spin.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
            if (Properties.MaxValue > Properties.MinValue)
            {
                Spin.Minimum = Properties.MinValue;
                Spin.Maximum = Properties.MaxValue;
            }
        }
    }
}
