using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public partial class CLS_ComplementosPagosBAL
    {
        /// <summary>
        /// The payments of the CFDI listed in the session table TempTable of the open connection.
        /// </summary>
        public DataTable GetPagosDtByUUIDs2(CLS_gMaestraInfo.FieldNames FieldsMaestra, CLS_Pago.FieldNames FieldsPago, CLS_DoctoRelacionado.FieldNames FieldsDocto, string TempTable, ref SqlConnection Connection)
        {
            return m_ComplementosPagosDAL.GetPagosDtByUUIDs2(FieldsMaestra, FieldsPago, FieldsDocto, TempTable, ref Connection);
        }

        /// <summary>
        /// The payments of the CFDI that CLS_gMaestraBAL.GetDTbyMesAñoCalculado left on the open
        /// connection.
        /// </summary>
        public DataTable GetPagosDtByUUIDsCalculado(CLS_gMaestraInfo.FieldNames FieldsMaestra, CLS_Pago.FieldNames FieldsPago, CLS_DoctoRelacionado.FieldNames FieldsDocto, ref SqlConnection Connection)
        {
            return m_ComplementosPagosDAL.GetPagosDtByUUIDsCalculado(FieldsMaestra, FieldsPago, FieldsDocto, ref Connection);
        }
    }
}
