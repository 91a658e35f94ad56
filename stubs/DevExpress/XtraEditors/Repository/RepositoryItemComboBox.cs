// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemComboBox): the items a combo box offers.
using System.Collections.Generic;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public Controls.ComboBoxItemCollection Items { get; } = new Controls.ComboBoxItemCollection();
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public bool AutoComplete { get; set; } = true;
        public bool CaseSensitiveSearch { get; set; }
    }
}
