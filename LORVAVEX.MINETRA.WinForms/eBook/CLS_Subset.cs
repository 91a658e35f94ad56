using System;
using System.Collections;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.WinForms.eBook.Forms;

namespace LORVAVEX.MINETRA.WinForms.eBook
{
    /// <summary>
    /// Opens the subset screen of a subset of the project.
    /// </summary>
    public class CLS_Subset
    {
        /// <summary>
        /// Shows the subset's rows, its query run with the parameters given.
        /// </summary>
        public void PerformSubSet(int SubsetId, Hashtable Parameters, bool AllowEditLayout)
        {
            CLS_SubsetInfo subset = new CLS_SubSet().GetSubset(SubsetId);
            if (subset == null)
            {
                throw new Exception(string.Format("No existe el subconjunto {0}.", SubsetId));
            }
            using (xEBC560013 form = new xEBC560013(subset, Parameters) { AllowEditLayout = AllowEditLayout })
            {
                form.ShowDialog();
            }
        }
    }
}
