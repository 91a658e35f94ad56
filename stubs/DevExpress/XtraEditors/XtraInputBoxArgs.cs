// Stands in for DevExpress (DevExpress.XtraEditors.XtraInputBoxArgs): what XtraInputBox asks for and with which editor.
namespace DevExpress.XtraEditors
{
    public class XtraInputBoxArgs
    {
        public string Caption { get; set; } = "";
        public string Prompt { get; set; } = "";
        public object DefaultResponse { get; set; }
        public BaseEdit Editor { get; set; }
    }
}
