namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A default e-mail address kept by the central service under an alias.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_DefaultEmails_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Notifications")]
    [System.SerializableAttribute()]
    public class CLS_DefaultEmails_Info
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Alias { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Email { get; set; }
    }
}
