namespace ConnectorSATCore.EntityObjects.Enumeradores
{
    /// <summary>
    /// State of a request as the verification gives it (EstadoSolicitud).
    /// </summary>
    public enum Estado_Solicitud
    {
        Accepted = 1,
        InProcess = 2,
        Finished = 3,
        Error = 4,
        Rejected = 5,
        Expired = 6
    }
}
