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

        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (ImageOptions.Image != null)
            {
                Image = ImageOptions.Image;
                ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }
    }
}
