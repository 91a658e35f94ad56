// Stands in for DevExpress (DevExpress.XtraEditors.XtraInputBox): asks the user for one value.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraInputBox
    {
        /// <summary>
        /// Shows the prompt and the editor (a TextEdit when none is given) with OK and Cancel; the
        /// editor's value on OK, null on Cancel.
        /// </summary>
        public static object Show(XtraInputBoxArgs Args)
        {
            BaseEdit editor = Args.Editor ?? new TextEdit();
            if (Args.DefaultResponse != null)
            {
                editor.EditValue = Args.DefaultResponse;
            }
            using (Form dialog = new Form { Text = Args.Caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false, Width = 360, Height = 150 })
            {
                Label prompt = new Label { Text = Args.Prompt, Left = 12, Top = 12, Width = 320 };
                editor.SetBounds(12, 36, 320, editor.Height);
                Button ok = new Button { Text = "Aceptar", DialogResult = DialogResult.OK, Left = 176, Top = 72 };
                Button cancel = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Left = 257, Top = 72 };
                dialog.Controls.AddRange(new Control[] { prompt, editor, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                DialogResult result = dialog.ShowDialog();
                dialog.Controls.Remove(editor);
                return result == DialogResult.OK ? editor.EditValue : null;
            }
        }
    }
}
