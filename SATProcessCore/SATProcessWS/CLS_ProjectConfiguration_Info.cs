namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A project of a licence as the central service keeps it, and whether the service monitors it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_ProjectConfiguration_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Management")]
    [System.SerializableAttribute()]
    public class CLS_ProjectConfiguration_Info
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string License { get; set; }

        /// <summary>
        /// This contract spells CentralProjectId with "Id", unlike CentralProjectID in the historic
        /// classes; each must stay as its own contract names it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CentralProjectId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProjectId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Monitored { get; set; }

        /// <summary>
        /// Monitored and IsCentral are independent flags, and a missing one arrives as false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCentral { get; set; }
    }
}
