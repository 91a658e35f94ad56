using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    /// <summary>
    /// A subset (dbsubset): a named query over the project's books that the subset screen shows,
    /// with the processes (dbsubset_process) it offers over the rows it shows.
    /// </summary>
    public class CLS_SubsetInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The query of the rows; its @parameters are given when the subset runs.
        /// </summary>
        public string SQLStatement { get; set; }
        /// <summary>
        /// The report of the subset's header rows and, when SourceDetail, the report of its detail
        /// rows, joined on RelationShipFieldEnc (header) = RelationShipFieldDet (detail).
        /// </summary>
        public int SourceId { get; set; }
        public bool SourceDetail { get; set; }
        public int SourceIdDetail { get; set; }
        public string RelationShipFieldEnc { get; set; }
        public string RelationShipFieldDet { get; set; }
        /// <summary>
        /// Null until they are read (CLS_SubSet.GetSubsetProcessList).
        /// </summary>
        public List<CLS_SubsetProcessInfo> Processes { get; set; }
    }
}
