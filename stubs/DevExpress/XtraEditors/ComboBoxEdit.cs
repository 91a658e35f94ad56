// Stands in for DevExpress (DevExpress.XtraEditors.ComboBoxEdit): picks one of Properties.Items;
// its value is the item picked.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : BaseEdit
    {
        public event System.EventHandler SelectedIndexChanged;
        public event System.EventHandler SelectedValueChanged;

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, System.EventArgs.Empty);
            SelectedValueChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// This list allows no typing; DevExpress lets text be typed unless TextEditStyle is
        /// DisableTextEditor.
        /// </summary>
        private readonly ComboBox List = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public ComboBoxEdit() : base(new RepositoryItemComboBox())
        {
            List.SelectionChangeCommitted += (sender, e) => UserChangedValue(List.SelectedItem);
            List.DropDown += (sender, e) => ApplyProperties();
            Host(List);
        }

        public RepositoryItemComboBox Properties
        {
            get { return (RepositoryItemComboBox)PropertiesBase; }
        }

        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        public object SelectedItem
        {
            get { return SelectedIndex < 0 ? null : EditValue; }
            set { EditValue = value; }
        }

        protected override void ShowValue(object Value)
        {
            ApplyProperties();
            List.SelectedIndex = Properties.Items.IndexOf(Value);
        }

        /// <summary>
        /// Shows the items of Properties.Items as they are now.
        /// </summary>
        public override void ApplyProperties()
        {
            List.Enabled = !Properties.ReadOnly;
            List.Items.Clear();
            List.Items.AddRange(Properties.Items.ToArray());
            List.SelectedIndex = Properties.Items.IndexOf(EditValue);
        }
    }
}
