namespace ConnectorSATCore.SolicitaDescargaService
{
    /// <summary>
    /// Answer to a download request: the request id given to it, its status code and message.
    /// </summary>
    public class RespuestaSolicitudDescMasTercero
    {
        public string IdSolicitud { get; set; }
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
    }
}
