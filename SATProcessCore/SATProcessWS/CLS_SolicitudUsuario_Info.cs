namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// A user's download request as the central service keeps it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_SolicitudUsuario_Info", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.SATWSProcess")]
    [System.SerializableAttribute()]
    public class CLS_SolicitudUsuario_Info
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IdProject { get; set; }

        /// <summary>
        /// IdInterno is a string kept apart from the numeric Id.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IdInterno { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Rfc { get; set; }

        /// <summary>
        /// A missing date arrives as DateTime.MinValue rather than null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FechaInicial { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FechaFinal { get; set; }
    }
}
