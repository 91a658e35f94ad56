namespace ConnectorSATCore.SolicitaDescargaService
{
    /// <summary>
    /// What a download request asks for: the metadata of the CFDIs or the CFDIs (XML) themselves.
    /// Written by name in the request's TipoSolicitud attribute.
    /// </summary>
    public enum TipoDescargaMasivaTerceros
    {
        Metadata = 0,
        CFDI = 1
    }
}
