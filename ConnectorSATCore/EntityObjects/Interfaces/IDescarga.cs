namespace ConnectorSATCore.EntityObjects.Interfaces
{
    /// <summary>
    /// One downloaded package: its status and the zip it was saved to.
    /// </summary>
    public interface IDescarga
    {
        string IdSolicitud { get; set; }
        string RFCSolicitante { get; set; }
        string IdPaquete { get; set; }
        string CodEstatus { get; set; }
        string Mensaje { get; set; }
        string NombreZip { get; set; }
        string RutaZip { get; set; }
    }
}
