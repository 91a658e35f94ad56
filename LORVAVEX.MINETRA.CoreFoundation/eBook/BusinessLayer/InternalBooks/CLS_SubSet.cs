using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The subsets of the project: named queries over its books that the subset screen shows.
    /// </summary>
    public class CLS_SubSet
    {
        private readonly CLS_SubsetDAL SubsetDAL = new CLS_SubsetDAL();

        public string ConnectionString
        {
            get { return SubsetDAL.ConnectionString; }
            set { SubsetDAL.ConnectionString = value; }
        }

        public CLS_SubsetInfo GetSubset(int Id)
        {
            return SubsetDAL.GetSubset(Id);
        }

        /// <summary>
        /// The subset of that name with its export configuration; it must exist.
        /// </summary>
        public CLS_SubsetInfo GetSubSetConfiguration(string Name)
        {
            CLS_SubsetInfo subset = SubsetDAL.GetSubSetConfiguration(Name);
            if (subset == null)
            {
                throw new System.Exception(string.Format("No existe el subconjunto {0}.", Name));
            }
            return subset;
        }

        public List<CLS_SubsetProcessInfo> GetSubsetProcessList(int SubsetId)
        {
            return SubsetDAL.GetProcesses(SubsetId);
        }

        /// <summary>
        /// The subset of that name; it is created with the description and query given when the
        /// project lacks it.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateSubset(string Name, string Description, string SQLStatement)
        {
            CLS_SubsetInfo subset = SubsetDAL.GetSubset(Name);
            if (subset == null)
            {
                subset = new CLS_SubsetInfo { Name = Name, Description = Description, SQLStatement = SQLStatement };
                SubsetDAL.Save(subset);
            }
            return subset;
        }

        /// <summary>
        /// The rows the subset shows, its query run with the parameters given.
        /// </summary>
        public DataTable GetData(CLS_SubsetInfo Subset, Hashtable Parameters)
        {
            return SubsetDAL.GetData(Subset, Parameters);
        }

        /// <summary>
        /// The subset's process (button) with that caption, added with what it starts when the
        /// subset lacks it; returns its Id.
        /// </summary>
        public int GetOrCreateProcess(int SubsetId, string Caption, string ProcessType, string Program, string Parameters)
        {
            return SubsetDAL.GetOrCreateProcess(new CLS_SubsetProcessInfo { SubsetId = SubsetId, Caption = Caption, ProcessType = ProcessType, Program = Program, Parameters = Parameters });
        }
    }
}
