using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.ConsultaCFDI;
using SATConsultaCFDI;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// The SAT query of the status refresh (ZSU): ConsultaCFDIServiceClient against SAT's stand-in
    /// on 127.0.0.1.
    /// </summary>
    public class ConsultaCFDITests
    {
        [Theory]
        [InlineData("5A3B1C2D-0000-4000-8000-000000000001", "Cancelado", "Cancelado sin aceptación")]
        [InlineData("5A3B1C2D-0000-4000-8000-000000000099", "No Encontrado", null)]
        public void Consulta_ReturnsTheStatusSatHolds(string Uuid, string Estado, string EstatusCancelacion)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var estatus = new Dictionary<string, string[]>
            {
                { "5A3B1C2D-0000-4000-8000-000000000001", new[] { "Cancelado", "Cancelable sin aceptación", "Cancelado sin aceptación" } },
                { "5A3B1C2D-0000-4000-8000-000000000002", new[] { "Vigente", "Cancelable con aceptación", "" } }
            };
            using (var server = new CLS_ConsultaCFDIServer(port, estatus))
            {
                server.Start();
                var client = new ConsultaCFDIServiceClient(new BasicHttpBinding(), new EndpointAddress(server.Url));
                Acuse acuse = client.Consulta("?re=AAA010101AAA&rr=BBB010101BBB&tt=1160.000000&id=" + Uuid);
                client.Close();

                Assert.Equal(Estado, acuse.Estado);
                // An empty and a missing EstatusCancelacion both count as null, so the not-found
                // case passes either way.
                Assert.Equal(EstatusCancelacion, string.IsNullOrEmpty(acuse.EstatusCancelacion) ? null : acuse.EstatusCancelacion);
            }
        }
    }
}
