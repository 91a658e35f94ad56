// Stands in for DevExpress (DevExpress.XtraEditors.Controls.EditorButton): a button beside the text of an editor.
namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";

        public EditorButton() : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines Kind)
        {
            this.Kind = Kind;
        }

        /// <summary>
        /// The text the button shows.
        /// </summary>
        public string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption))
                {
                    return Caption;
                }
                switch (Kind)
                {
                    case ButtonPredefines.Combo:
                    case ButtonPredefines.DropDown:
                        return "v";
                    case ButtonPredefines.Close:
                    case ButtonPredefines.Delete:
                        return "x";
                    default:
                        return "...";
                }
            }
        }
    }
}
