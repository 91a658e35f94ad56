namespace ConnectorSATCore.EntityObjects.Enumeradores
{
    /// <summary>
    /// Which CFDIs a request asks for by their state; Todos and Vigente_Cancelado leave the
    /// request's default (Vigente for CFDI, Todos for metadata).
    /// </summary>
    public enum Estado_Comprobante
    {
        Todos,
        Vigente,
        Cancelado,
        Vigente_Cancelado
    }
}
