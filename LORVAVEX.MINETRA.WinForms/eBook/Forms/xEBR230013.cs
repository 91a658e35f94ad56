using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.WinForms.eBook.Forms
{
    /// <summary>
    /// Asks the values of a report's filters: an editor per question (a date for FECHA, a number
    /// for NUMERO, text otherwise) with its default; GetAnswers hands them back by filter name.
    /// </summary>
    public class xEBR230013 : XtraForm
    {
        private readonly List<KeyValuePair<CLS_ReportQuestionInfo, BaseEdit>> Editors = new List<KeyValuePair<CLS_ReportQuestionInfo, BaseEdit>>();
        /// <summary>
        /// Two columns, label then editor. The panel fills cells row by row, so each Label and
        /// editor pair added together lands on one row.
        /// </summary>
        private readonly TableLayoutPanel QuestionsPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };

        public xEBR230013()
        {
            Name = "xEBR230013";
            Text = "Parámetros del reporte";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(420, 240);
            QuestionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));
            QuestionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60));
            // Right-to-left flow puts the first added button, Cancelar, at the right edge.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // Cancelar carries DialogResult.Cancel, so it closes the dialog without running the
            // checks. Aceptar has none, so only its Click handler decides whether the dialog
            // closes.
            SimpleButton cancel = new SimpleButton { Name = "CancelarSimpleButton", Text = "Cancelar", DialogResult = DialogResult.Cancel };
            SimpleButton accept = new SimpleButton { Name = "AceptarSimpleButton", Text = "Aceptar" };
            accept.Click += AcceptSimpleButton_Click;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(accept);
            Controls.Add(QuestionsPanel);
            Controls.Add(buttons);
            // Enter goes through the same Click handler, so required filters are checked either
            // way.
            AcceptButton = accept;
            CancelButton = cancel;
            Load += xEBR230013_Load;
        }

        /// <summary>
        /// The report's filters to ask for.
        /// </summary>
        public List<CLS_ReportQuestionInfo> ReportQuestions { get; set; } = new List<CLS_ReportQuestionInfo>();

        private void xEBR230013_Load(object sender, EventArgs e)
        {
            // The panel and Editors are cleared together, so Editors always pairs each question
            // with the editor shown for it.
            QuestionsPanel.Controls.Clear();
            Editors.Clear();
            // ReportQuestions must be set before the form loads. An empty list shows no questions,
            // and GetAnswers then returns an empty table.
            foreach (CLS_ReportQuestionInfo question in ReportQuestions)
            {
                BaseEdit editor = CreateEditor(question);
                QuestionsPanel.Controls.Add(new Label { Text = string.IsNullOrWhiteSpace(question.FilterPrompt) ? question.FilterName : question.FilterPrompt, AutoSize = true, Anchor = AnchorStyles.Left });
                QuestionsPanel.Controls.Add(editor);
                Editors.Add(new KeyValuePair<CLS_ReportQuestionInfo, BaseEdit>(question, editor));
            }
        }

        private static BaseEdit CreateEditor(CLS_ReportQuestionInfo Question)
        {
            BaseEdit editor;
            string value = Question.DefaultValue ?? "";
            // The type is matched trimmed and case-insensitively. A null or any other type gets a
            // text editor.
            switch ((Question.FieldType ?? "").Trim().ToUpper())
            {
                case "FECHA":
                    DateTime date;
                    // An empty default, or one that doesn't parse with the current culture, starts
                    // the date at today.
                    editor = new DateEdit { EditValue = DateTime.TryParse(value, out date) ? (object)date : DateTime.Today };
                    break;
                case "NUMERO":
                    decimal number;
                    // Likewise for numbers: the fallback is 0.
                    editor = new SpinEdit { EditValue = decimal.TryParse(value, out number) ? number : 0m };
                    break;
                default:
                    editor = new TextEdit { EditValue = value };
                    break;
            }
            editor.Name = Question.FilterName;
            editor.Dock = DockStyle.Fill;
            return editor;
        }

        private void AcceptSimpleButton_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<CLS_ReportQuestionInfo, BaseEdit> editor in Editors)
            {
                // A number editor always holds a value (0 at worst), so a required NUMERO filter
                // passes this check. Only an empty value, such as blank text, stops it.
                if (editor.Key.Obligatorio && (editor.Value.EditValue == null || string.IsNullOrWhiteSpace(Convert.ToString(editor.Value.EditValue))))
                {
                    MessageBox.Show(string.Format("Debe capturar {0}.", editor.Key.FilterPrompt ?? editor.Key.FilterName), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            // Setting DialogResult on a modal dialog closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The value of each filter, by filter name: a DateTime, a decimal or the text.
        /// </summary>
        public Hashtable GetAnswers()
        {
            Hashtable answers = new Hashtable();
            foreach (KeyValuePair<CLS_ReportQuestionInfo, BaseEdit> editor in Editors)
            {
                // Keys are FilterName, so two questions with the same name keep only the later
                // editor's value.
                answers[editor.Key.FilterName] = editor.Value.EditValue;
            }
            return answers;
        }
    }
}
