/// <summary>
/// Representa la respuesta a la peticion que hacen los satélites para ver la disponibilidad del servicio
/// </summary>
public class ResponseApiHealth
{
    public string? ServiceName { get; set; }
    public string? ServicePublicName { get; set; }
    public string? ProviderType { get; set; }
    public string? ServiceAccess { get; set; }
    public string? Status { get; set; }
    public string? StatusDetails { get; set; }
    /// <summary>
    /// ResponseTime and StatusValue are value types, so they read 0 when the response omits them,
    /// unlike the nullable strings above.
    /// </summary>
    public int ResponseTime { get; set; }
    public int StatusValue { get; set; }

}
