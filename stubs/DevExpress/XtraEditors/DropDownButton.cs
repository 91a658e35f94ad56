// Stands in for DevExpress (DevExpress.XtraEditors.DropDownButton): a button with an arrow beside
// it; the button raises Click, the arrow opens DropDownControl (a PopupMenu) under it.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace DevExpress.XtraEditors
{
    public class DropDownButton : UserControl
    {
        private readonly Button Main = new Button { Dock = DockStyle.Fill };
        private readonly Button Arrow = new Button { Dock = DockStyle.Right, Width = 18, Text = "▾" };

        public DropDownButton()
        {
            Main.Click += (sender, e) => OnClick(e);
            Arrow.Click += (sender, e) => (DropDownControl as PopupMenu)?.ShowPopup(PointToScreen(new Point(0, Height)));
            Controls.Add(Main);
            Controls.Add(Arrow);
        }

        public object DropDownControl { get; set; }
        public object MenuManager { get; set; }
        public object StyleController { get; set; }

        public override string Text
        {
            get { return Main.Text; }
            set { Main.Text = value; }
        }
    }
}
