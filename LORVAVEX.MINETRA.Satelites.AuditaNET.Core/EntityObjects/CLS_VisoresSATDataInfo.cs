namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// The SAT's invoice viewers (book VisoresSATData): which viewer is opened and, for the
    /// issuer/receiver viewer, which invoices it shows. The menu hands the names as text
    /// (ANRU TipoVisor &amp;EJERCICIO &amp;FACTURA_DIRECCION &amp;CFDI_TIPO &amp;REGIMEN).
    /// </summary>
    public class CLS_VisoresSATDataInfo
    {
        public enum TipoVisorEnum
        {
            General,
            EmisorReceptor,
            /// <summary>
            /// The same viewer as EmisorReceptor (the issuer/receiver CFDI viewer): CLS_Execute
            /// names it Comprobantes, xANC140010 EmisorReceptor.
            /// </summary>
            Comprobantes = EmisorReceptor
        }

        /// <summary>
        /// The first three letters, lower-cased, name the viewer's radio button (rbEmiRec_emi, rbEmiRec_rec).
        /// </summary>
        public enum FacturaDireccionEnum
        {
            Emitidas,
            Recibidas
        }

        /// <summary>
        /// The first three letters name the viewer's radio button (rbTipoCFDI_Ing, _Egr, _Nom).
        /// </summary>
        public enum CFDITipoEnum
        {
            Ingreso,
            Egreso,
            Nomina
        }
    }
}
