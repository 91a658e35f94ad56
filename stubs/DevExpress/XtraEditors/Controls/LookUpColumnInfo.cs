// Stands in for DevExpress (DevExpress.XtraEditors.Controls.LookUpColumnInfo): a column a look-up
// editor's drop-down list shows.
namespace DevExpress.XtraEditors.Controls
{
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string FieldName, string Caption)
        {
            this.FieldName = FieldName;
            this.Caption = Caption;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
    }
}
