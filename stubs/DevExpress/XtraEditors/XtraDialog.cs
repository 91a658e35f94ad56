// Stands in for DevExpress (DevExpress.XtraEditors.XtraDialog): shows a control in a modal dialog
// with the buttons asked for, and returns the button pressed.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraDialog
    {
        public static DialogResult Show(Control Content, string Caption, MessageBoxButtons Buttons)
        {
            using (Form dialog = new Form { Text = Caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
                foreach (DialogResult result in ResultsOf(Buttons))
                {
                    // The captions are the DialogResult names, such as "OK" and "Cancel";
                    // DevExpress shows localized captions.
                    Button button = new Button { Text = result.ToString(), DialogResult = result, AutoSize = true };
                    buttonPanel.Controls.Add(button);
                    if (dialog.AcceptButton == null)
                    {
                        dialog.AcceptButton = button;
                    }
                }
                Content.Dock = DockStyle.Fill;
                dialog.ClientSize = new Size(Content.Width, Content.Height + 40);
                dialog.Controls.Add(Content);
                dialog.Controls.Add(buttonPanel);
                DialogResult shown = dialog.ShowDialog();
                dialog.Controls.Remove(Content);
                return shown;
            }
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons Buttons)
        {
            switch (Buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.Cancel, DialogResult.OK };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Cancel, DialogResult.Retry };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort };
                default:
                    return new[] { DialogResult.OK };
            }
        }
    }
}
