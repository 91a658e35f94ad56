/*
 * Declares nested value types for a partial ribbon form: a settings bundle of report names,
 * display flags and business-layer objects, an enum of two satellite kinds, and a name-plus-flag
 * record. None of them holds logic.
 */
using System.Windows.Forms;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
	public partial class xANC110012 : eBookGeneralRibbonForm
	{
        /// <summary>
        /// As a struct, a default instance has null strings and objects, zero TipoMigracion and
        /// every flag false, so fields must be assigned before use.
        /// </summary>
        public struct GeneralSettings
        {
            public string OutputNameFormat;
            public string ReportNamegComprobante;
            public string ReportNamegRecibos;
            public string SatelliteName;
            public string IdEspirit;
            public int TipoMigracion;
            public bool ImportEspirit;
            public bool ShowTaxes;
            public bool ShowTaxesDetail;
            public bool ShowTaxesSum;

            public CLS_GruposComprobantesBAL GruposBAL;
            public CLS_GruposNombresBAL GruposNombresBAL;
            public CLS_gMaestraBAL m_gMaestraBAL;
            public CLS_AgrupacionesBAL AgrupacionesBAL;

            public CLS_gComprobanteBAL ComprobanteBAL;
            public CLS_ReciboBAL ReciboBAL;
            public CLS_gMaestraInfo.FieldNames FieldsMaestra;
        }

        /// <summary>
        /// Values are fixed at 0 and 1, so default(SatelliteType) is Guardata.
        /// </summary>
        public enum SatelliteType
        {
            /// <summary>
            /// Tipo de satelite Guardata
            /// </summary>
            Guardata = 0,

            /// <summary>
            /// Tipo de satelite AuditaNet
            /// </summary>
            AuditaNET = 1
        }

        /// <summary>
        /// A new instance starts with a null Nombre and Consultado false.
        /// </summary>
        public struct OrigenStruct
        {
            public string Nombre;
            public bool Consultado;
        }
    }
}
