// Stands in for DevExpress (DevExpress.XtraEditors.Controls.ButtonPressedEventArgs): the button of an editor that was pressed.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class ButtonPressedEventArgs : EventArgs
    {
        public EditorButton Button { get; private set; }

        public ButtonPressedEventArgs(EditorButton Button)
        {
            this.Button = Button;
        }
    }
}
