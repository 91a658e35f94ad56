using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Columns of AuditaNET's payments book (ComplementosPagosPagoSAT); OperacionIdSAT is the
    /// payment CFDI in gMaestraSAT.
    /// </summary>
    public class CLS_PagoSATFieldsName : CLS_Pago.FieldNames
    {
        public CLS_PagoSATFieldsName()
        {
            OperacionId = "OperacionIdSAT";
            FechaPago = "FechaPagoSAT";
            FormaDePagoP = "FormaDePagoPSAT";
            MonedaP = "MonedaPSAT";
            Monto = "MontoSAT";
            NumOperacion = "NumOperacionSAT";
        }
    }
}
