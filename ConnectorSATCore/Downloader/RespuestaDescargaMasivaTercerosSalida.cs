using System.IO;

namespace ConnectorSATCore.Downloader
{
    /// <summary>
    /// Reply of Descargar: the status (respuesta header) and the package, a zip (Paquete body
    /// element, base64).
    /// </summary>
    public class RespuestaDescargaMasivaTercerosSalida
    {
        public RespuestaDescargaMasivaTerceros respuesta;

        public Stream Paquete;
    }
}
