using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The dashboard designs of the project (dbDashboards).
    /// </summary>
    public class CLS_DashboardBAL
    {
        private readonly CLS_DashboardDAL DashboardDAL = new CLS_DashboardDAL();

        public string ConnectionString
        {
            get { return DashboardDAL.ConnectionString; }
            set { DashboardDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Id of the dashboard with that name; 0 when there is none.
        /// </summary>
        public int GetId(string Name)
        {
            List<CLS_DashboardInfo> found = DashboardDAL.FindBy(new CLS_DashboardInfo { Name = Name });
            return found.Count == 0 ? 0 : found[0].Id;
        }

        /// <summary>
        /// The dashboard with that Id; null when there is none.
        /// </summary>
        public CLS_DashboardInfo GetDashboard(int Id)
        {
            return DashboardDAL.FindBy(new CLS_DashboardInfo()).Find(x => x.Id == Id);
        }
    }
}
