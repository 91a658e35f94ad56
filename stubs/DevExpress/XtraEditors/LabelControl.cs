// Stands in for DevExpress (DevExpress.XtraEditors.LabelControl): a caption; a Label that sizes
// itself to its text and takes the font and colours its Appearance sets.
using System;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// The layout control that gives the label its look.
        /// </summary>
        public object StyleController { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Appearance.ApplyTo(this);
        }
    }
}
