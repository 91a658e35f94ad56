namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// The download limits the central service hands the projects (findAutomaticDownloadParameters).
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_AutomaticDownloadParameters_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.AutomaticDownloadParams")]
    [System.SerializableAttribute()]
    public class CLS_AutomaticDownloadParameters_Info
    {
        /// <summary>
        /// Members travel under their property names, as no Name is given, so renaming a property
        /// leaves it unfilled in the service's replies.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LimiteCfdi { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LimiteSolicitud { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalDivisiones { get; set; }
    }
}
