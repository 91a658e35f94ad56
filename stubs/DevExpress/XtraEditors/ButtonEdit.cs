// Stands in for DevExpress (DevExpress.XtraEditors.ButtonEdit): a text editor with buttons beside
// it; pressing one raises ButtonClick.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel ButtonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty };

        public event ButtonPressedEventHandler ButtonClick;

        public ButtonEdit() : this(new RepositoryItemButtonEdit())
        {
        }

        protected ButtonEdit(RepositoryItemButtonEdit Properties) : base(Properties)
        {
            Controls.Add(ButtonPanel);
        }

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)PropertiesBase; }
        }

        /// <summary>
        /// Raises ButtonClick for the button, as a press of it does.
        /// </summary>
        public void PerformClick(EditorButton Button)
        {
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(Button));
        }

        public override void ApplyProperties()
        {
            base.ApplyProperties();
            ButtonPanel.Controls.Clear();
            foreach (EditorButton editorButton in Properties.Buttons)
            {
                EditorButton pressed = editorButton;
                Button button = new Button { Text = editorButton.DisplayText, Width = 24, Height = Box.Height, Margin = Padding.Empty };
                button.Click += (sender, e) => PerformClick(pressed);
                ButtonPanel.Controls.Add(button);
            }
        }
    }
}
