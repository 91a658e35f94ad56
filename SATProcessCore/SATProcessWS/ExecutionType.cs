namespace SATProcessCore.SATProcessWS
{
    /// <summary>
    /// How often a historic review runs (daily, weekly or monthly).
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ExecutionType", Namespace = "http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Enums.Historics")]
    public enum ExecutionType : int
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Daily = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weekly = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Monthly = 2,
    }
}
