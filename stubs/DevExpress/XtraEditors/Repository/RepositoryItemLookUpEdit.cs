// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit): the list a
// look-up editor picks its value from.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object _DataSource;

        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        /// <summary>
        /// This stub's editor ignores these columns; DevExpress's drop-down shows them.
        /// </summary>
        public DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection Columns { get; } = new DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection();

        public object DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                OwnerEdit?.ApplyProperties();
            }
        }
    }
}
