// Stands in for DevExpress (DevExpress.XtraLayout.LayoutControlItem): a layout cell holding one
// control and its caption; a disabled cell disables its control.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutControlItem : BaseLayoutItem
    {
        private Control _Control;
        private bool _Enabled = true;

        public Control Control
        {
            get { return _Control; }
            set
            {
                _Control = value;
                if (value != null && !_Enabled)
                {
                    value.Enabled = false;
                }
            }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                _Enabled = value;
                if (_Control != null)
                {
                    _Control.Enabled = value;
                }
            }
        }
    }
}
