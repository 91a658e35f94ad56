using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Columns of the header of AuditaNET's invoice book (gComprobanteSAT); IdgMaestraSAT is the
    /// CFDI in gMaestraSAT.
    /// </summary>
    public class CLS_gComprobanteSATFieldNames : CLS_gComprobanteInfo.FieldNames
    {
        public CLS_gComprobanteSATFieldNames()
        {
            IdgMaestra = "IdgMaestraSAT";
            UUID = "UUIDSAT";
            CfdiRelacionadoTipoRelacion = "CfdiRelacionadoTipoRelacionSAT";
            CfdiRelacionadoUUID = "CfdiRelacionadoUUIDSAT";
        }
    }
}
