using System;
using System.Globalization;
using System.ServiceModel;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.ConsultaCFDI;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// A CFDI before SAT: its status in SAT's status service (address: setting ConsultaCFDIService).
    /// </summary>
    public class CLS_ComprobanteBAL
    {
        /// <summary>
        /// SAT's status of the CFDI in upper case: VIGENTE, CANCELADO, or NO ENCONTRADO when SAT does
        /// not know it.
        /// </summary>
        public string EstatusAnteSAT(string RFCEmisor, string RFCReceptor, double Total, string UUID)
        {
            string address = My.MySettings.Default.ConsultaCFDIService;
            var binding = new BasicHttpBinding(address.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            var client = new ConsultaCFDIServiceClient(binding, new EndpointAddress(address));
            try
            {
                Acuse acuse = client.Consulta(string.Format(CultureInfo.InvariantCulture, "?re={0}&rr={1}&tt={2:0.000000}&id={3}", RFCEmisor, RFCReceptor, Total, UUID));
                client.Close();
                return (acuse.Estado ?? string.Empty).Trim().ToUpper();
            }
            catch (Exception)
            {
                client.Abort();
                throw;
            }
        }

        public const string OperacionBookName = "Comprobante";

        /// <summary>
        /// The book of the CFDI kept whole (CLS_ComprobanteInfo: its XML) for the operations
        /// billed with them (gOperaciones: ComprobanteID).
        /// </summary>
        public LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructureOperacion(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, OperacionBookName, "Comprobantes de las operaciones", "UUID:TEXTO:36", "CFDXML:ARCHIVO");
        }
    }
}
