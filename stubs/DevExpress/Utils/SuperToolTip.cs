// Stands in for DevExpress (DevExpress.Utils.SuperToolTip): a tool tip made of a title, texts and
// separators; the control it is set on shows its text as a plain tool tip.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Utils
{
    public class SuperToolTip
    {
        public List<BaseToolTipItem> Items { get; } = new List<BaseToolTipItem>();

        /// <summary>
        /// The items' texts one to a line, a separator as an empty line.
        /// </summary>
        public override string ToString()
        {
            return string.Join("\n", Items.Select(item => item.Text ?? "")).Trim('\n');
        }
    }
}
