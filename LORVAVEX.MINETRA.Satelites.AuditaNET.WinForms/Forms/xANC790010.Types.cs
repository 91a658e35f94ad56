/*
 * Declares, inside the form's partial class, an enum naming two satellite kinds, a settings holder
 * that bundles report names, display flags and business-layer objects, and four stateless static
 * helpers. Two helpers drop a trailing integer segment from a hyphen-separated string, and two
 * read a DataRow column as a decimal with null mapped to zero.
 */
using System;
using System.Data;
using System.Linq;

using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC790010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Explicit values pin Guardata to 0 and AuditaNET to 1.
        /// </summary>
        public enum SatelliteType
        {
            Guardata = 0,
            AuditaNET = 1
        }

        /// <summary>
        /// Only public fields and no constructor, so any business-layer reference not assigned
        /// stays null.
        /// </summary>
        public class GeneralSettings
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

        internal static string rh(string uuid)
        {
            var splitted = uuid.Split('-');

            // For example, "a-b-7" becomes "a-b", while "a-b" comes back unchanged; a lone integer
            // such as "42" yields an empty string.
            if (int.TryParse(splitted.Last(), out var _))
            {
                return string.Join("-", splitted.Take(splitted.Length - 1));
            }

            return uuid;
        }

        internal static decimal ri(DataRow r, string columnName)
        {
            // DBNull is checked first because Convert.ToDecimal cannot convert it; a column name
            // absent from the table makes IsNull throw.
            if (!r.IsNull(columnName))
            {
                return Convert.ToDecimal(r[columnName]);
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Behaves the same as rh.
        /// </summary>
        internal static string rk(string uuid)
        {
            var splitted = uuid.Split('-');

            if (int.TryParse(splitted.Last(), out var _))
            {
                return string.Join("-", splitted.Take(splitted.Length - 1));
            }

            return uuid;
        }

        /// <summary>
        /// Behaves the same as ri.
        /// </summary>
        internal static decimal rl(DataRow r, string columnName)
        {
            if (!r.IsNull(columnName))
            {
                return Convert.ToDecimal(r[columnName]);
            }

            return decimal.Zero;
        }
    }
}
