/*
 * Declares nested types for a partial form class: an enum with two satellite kinds, a struct
 * bundling output and report names, identifiers, a migration type, import and tax-display flags
 * along with business-layer objects, and a small struct pairing a name with a consulted flag. No
 * logic runs here; the types only carry data.
 */
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraPrinting;
using LORVAVEX.MINETRA.Interfaces.AccessData;
using LORVAVEX.MINETRA.Interfaces.AccessData.Audit;
using LORVAVEX.MINETRA.Interfaces.InformationExchange;
using LORVAVEX.MINETRA.Satelites.AuditaNET.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.ConfigFiles;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Controls;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110010_MISATIX
    {
        #region "Declaraciones Generales"

        /// <summary>
        /// As with any enum, an unset value defaults to Guardata, the member with value zero.
        /// </summary>
        public enum SatelliteType
        {
            Guardata,
            AuditaNET
        }

        /// <summary>
        /// This is a value type, so assigning it copies every field. A default instance has null
        /// strings, a TipoMigracion of zero and false flags.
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
        /// A default instance has a null Nombre and a Consultado of false.
        /// </summary>
        public struct OrigenStruct
        {
            public string Nombre;
            public bool Consultado;
        }

        #endregion
    }
}
