using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer
{
    /// <summary>
    /// The helps (lists of values) of the report filters.
    /// </summary>
    public class CLS_HELP
    {
        /// <summary>
        /// Id of the help with that description; 0 when there is none.
        /// </summary>
        public int GetHelpId(string Description)
        {
            return new eBook.DataLayer.CLS_HELP().GetHelpId(Description);
        }

        /// <summary>
        /// Adds the help (Id 0) or updates it; returns its Id.
        /// </summary>
        public int Save(CLS_TabEstInfo Info)
        {
            CLS_TAB_EST TabEst = new CLS_TAB_EST();
            return Info.Id > 0 ? TabEst.Update(Info) : TabEst.Insert(Info);
        }
    }
}
