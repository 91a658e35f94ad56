// Stands in for DevExpress (DevExpress.XtraEditors.SimpleButton): a push button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        /// <summary>
        /// The layout control that gives the button its look.
        /// </summary>
        public object StyleController { get; set; }
    }
}
