namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A licence's historic review configuration (HistoricsConfiguration.xml) as the central service keeps it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_HistoricalConfiguration_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Historics")]
    [System.SerializableAttribute()]
    public class CLS_HistoricalConfiguration_Info
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string License { get; set; }

        /// <summary>
        /// CentralProjectID has a capital D, as in the detail class, and the wire name must match
        /// it exactly.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CentralProjectID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CentralProjectCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CentralProjectName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ExecutionType ExecutionType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ExecutionDay { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ExecutionTime { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDefaultConfiguration { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExecutedCorrectly { get; set; }

        /// <summary>
        /// A missing LastExecution arrives as DateTime.MinValue, not null, since the member is a
        /// plain DateTime.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastExecution { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Email { get; set; }

        /// <summary>
        /// Projects is null, not an empty array, when a reply leaves it out, so check it before
        /// looping.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CLS_HistoricalConfigurationDetail_Info[] Projects { get; set; }
    }
}
