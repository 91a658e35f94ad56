// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonPage): a tab of a ribbon.
using System.ComponentModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPage : Component
    {
        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection(this);
        }

        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public RibbonPageGroupCollection Groups { get; private set; }

        private bool _Visible = true;

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; Ribbon?.Rebuild(); }
        }

        /// <summary>
        /// The ribbon that shows the page.
        /// </summary>
        public RibbonControl Ribbon { get; internal set; }
    }
}
