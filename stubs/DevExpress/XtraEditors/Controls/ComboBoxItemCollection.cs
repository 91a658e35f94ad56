// Stands in for DevExpress (DevExpress.XtraEditors.Controls.ComboBoxItemCollection): the items a combo box offers.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : List<object>
    {
        /// <summary>
        /// Adds every item of the collection (an array of any element type).
        /// </summary>
        public void AddRange(ICollection Items)
        {
            foreach (object Item in Items)
                Add(Item);
        }
    }
}
