namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A project's own settings kept by the central service for a licence project.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_CentralCustomConfigurations_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Configuration")]
    [System.SerializableAttribute()]
    public class CLS_CentralCustomConfigurations_Info
    {
        /// <summary>
        /// A member missing from a reply arrives as its default, which is zero for the ids and null
        /// for Configuration.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LicenseProjectId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProjectId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Configuration { get; set; }
    }
}
