namespace ConnectorSATCore.Requester
{
    /// <summary>
    /// What a download request asks for: the metadata of the CFDIs or the CFDIs (XML) themselves.
    /// </summary>
    public enum TipoDescargaMasivaTerceros
    {
        Metadata = 0,
        CFDI = 1
    }
}
