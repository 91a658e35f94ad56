/*
 * Carries one scheduled download-center document between this program and the central service as a
 * data contract with no behaviour. The serializer matches each DataMember by its property name
 * under the contract's name and namespace, so renaming a property, the class or that namespace
 * stops the value from reaching the other side.
 */
namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A scheduled document of the download center, with its companies, as the central service keeps it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_SchedulingDocument_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.DownloadCenter")]
    [System.SerializableAttribute()]
    public class CLS_SchedulingDocument_Info
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseSerial { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentKey { get; set; }

        /// <summary>
        /// Not nullable, so when the message leaves this out it reads as DateTime.MinValue.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ExecutionDate { get; set; }

        /// <summary>
        /// Status, DownloadStatus and VerificationStatus are three separate values of the same
        /// eStatus enum.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public eStatus Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public eStatus DownloadStatus { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public eStatus VerificationStatus { get; set; }

        /// <summary>
        /// An array that stays null when the message does not carry it, so check it before looping.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CLS_SchedulingCompanies_Info[] Companies { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Manual { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Automatic { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public eExecutionType ExecutionType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Result { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Information { get; set; }

        /// <summary>
        /// A plain int, so having no value shows as 0, never as null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RescheduledDocumentId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SchedulingKey { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Sent { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public eProcessAs ProcessAs { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ScheduledDocumentCentralId { get; set; }

        /// <summary>
        /// Keep the spelling as it is, because the name must match the service's member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ProgressPorcentage { get; set; }
    }
}
