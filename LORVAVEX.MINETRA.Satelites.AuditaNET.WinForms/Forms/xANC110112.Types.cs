/*
 * Declares nested types for the xANC110112 form: a settings struct that bundles output names,
 * display flags and business-layer objects, a small origin record, a satellite enum, and a helper
 * that drops a trailing numeric segment from a hyphen-separated identifier.
 */
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using System.Data.OleDb;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraRichEdit;
using System.Linq.Expressions;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110112 : eBookGeneralRibbonForm
    {

        /// <summary>
        /// As a struct, assigning it copies every field; unset fields stay null, false or zero.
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

            public LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposComprobantesBAL GruposBAL;
            public LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposNombresBAL GruposNombresBAL;
            public LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL m_gMaestraBAL;
            public LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL AgrupacionesBAL;
            public LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComprobanteBAL ComprobanteBAL;
            public LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL ReciboBAL;

            public LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo.FieldNames FieldsMaestra;
        };

        public struct OrigenStruct
        {
            public string Nombre;
            public bool Consultado;
        }

        public enum SatelliteType
        {
            Guardata,
            AuditaNET
        }

        /// <summary>
        /// Splits on hyphens and, if the last segment parses as an int, rejoins the rest; for
        /// example "abc-12" gives "abc", while "abc-def" comes back unchanged. A null argument
        /// throws on Split.
        /// </summary>
        internal static string QuitarSufijoNumerico(string uuid)
        {
            string[] ls_Partes = uuid.Split(new char[] { '-' });

            int li_Result;

            // Only the last segment is tested, so "a-1-2" gives "a-1". A lone number such as "42"
            // yields an empty string, and digits too large for int fail the parse and leave the
            // input as it is.
            if (int.TryParse(ls_Partes.Last(), out li_Result))
                return string.Join("-", ls_Partes.Take(ls_Partes.Length - 1));
            else
                return uuid;
        }
    }
}
