namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A project of a licence's historic review and the period it reviews.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_HistoricalConfigurationDetail_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Historics")]
    [System.SerializableAttribute()]
    public class CLS_HistoricalConfigurationDetail_Info
    {
        /// <summary>
        /// The wire name follows the property, so ProjectID must keep its capital D to match the
        /// service.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProjectID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Process { get; set; }

        /// <summary>
        /// The period is held as separate year and month numbers; nothing here checks that a month
        /// lies in 1 to 12 or that the start comes first.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StartYear { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StartMonth { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UntilActualDate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EndYear { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EndMonth { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportIncidents { get; set; }
    }
}
