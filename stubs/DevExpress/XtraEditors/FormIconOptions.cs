// Stands in for DevExpress (DevExpress.XtraEditors.FormIconOptions): the icon of a form.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class FormIconOptions
    {
        private readonly Form Owner;

        public FormIconOptions(Form Owner)
        {
            this.Owner = Owner;
        }

        public Icon Icon
        {
            get { return Owner.Icon; }
            set { Owner.Icon = value; }
        }
    }
}
