using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Columns of AuditaNET's book of paid documents (ComplementosPagosDoctoRelacionadoSAT);
    /// OperacionIdSAT is the payment that pays the document.
    /// </summary>
    public class CLS_DoctoRelacionadoSATFieldsName : CLS_DoctoRelacionado.FieldNames
    {
        public CLS_DoctoRelacionadoSATFieldsName()
        {
            OperacionId = "OperacionIdSAT";
            IdDocumento = "IdDocumentoSAT";
            Serie = "SerieSAT";
            Folio = "FolioSAT";
            MonedaDR = "MonedaDRSAT";
            MetodoDePagoDR = "MetodoDePagoDRSAT";
            NumParcialidad = "NumParcialidadSAT";
            ImpSaldoAnt = "ImpSaldoAntSAT";
            ImpPagado = "ImpPagadoSAT";
            ImpSaldoInsoluto = "ImpSaldoInsolutoSAT";
        }
    }
}
