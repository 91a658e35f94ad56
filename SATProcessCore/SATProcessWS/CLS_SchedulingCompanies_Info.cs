namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A company of a scheduled document and how its download went.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_SchedulingCompanies_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.DownloadCenter")]
    [System.SerializableAttribute()]
    public class CLS_SchedulingCompanies_Info
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SchedulingDocumentId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CompanyId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Rfc { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Company { get; set; }

        /// <summary>
        /// Status, DownloadStatus and VerificationStatus are three separate eStatus values; one
        /// does not set the others.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public eStatus Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public eStatus DownloadStatus { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public eStatus VerificationStatus { get; set; }

        /// <summary>
        /// Missing dates arrive as DateTime.MinValue.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndDate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Result { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Information { get; set; }

        /// <summary>
        /// ProgressPorcentage keeps this spelling because it is the member's name on the wire; its
        /// range is not fixed here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ProgressPorcentage { get; set; }
    }
}
