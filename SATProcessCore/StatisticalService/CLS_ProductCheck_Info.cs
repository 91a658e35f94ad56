namespace SATProcessCore.StatisticalService
{
    /// <summary>
    /// A product verification sent to the statistics service (data contract of IService.SubmitCheck):
    /// which product of which licence was checked, when, with its hash and a reference; Id is the
    /// service's key for it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CLS_ProductCheck_Info", Namespace = "http://schemas.datacontract.org/2004/07/StatisticalService.EntityObjects")]
    [System.SerializableAttribute()]
    public class CLS_ProductCheck_Info
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Hash { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Producto { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenciaMinetra { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenciaProducto { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FechaVerificacion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Referencia { get; set; }
    }
}
