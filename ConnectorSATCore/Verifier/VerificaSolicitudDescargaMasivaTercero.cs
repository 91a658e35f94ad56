namespace ConnectorSATCore.Verifier
{
    /// <summary>
    /// Verification of a download request: its id, the requesting RFC and the signature.
    /// </summary>
    public class VerificaSolicitudDescargaMasivaTercero
    {
        public string IdSolicitud { get; set; }
        public string RfcSolicitante { get; set; }
        public SignatureType Signature { get; set; }
    }
}
