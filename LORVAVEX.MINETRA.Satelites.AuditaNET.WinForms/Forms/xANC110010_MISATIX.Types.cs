/*
 * Holds the nested types for the MISATIX imported-vouchers form: a struct pairing a source name
 * with a consulted flag, an enum that picks the satellite, and a settings struct that bundles
 * output and report names, tax display flags and business-layer objects.
 */
#region Librerias a usar - USING

using System;
using System.Windows.Forms;
using System.Data.SqlClient;

using LORVAVEX.MINETRA.WinForms;

using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;


using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;

#endregion

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110010_MISATIX : eBookGeneralRibbonForm
    {
        #region Public Enumerations

        /// <summary>
        /// Because this is a struct, changing Consultado on a copy (for example one read from a
        /// list) leaves the stored value unchanged unless the copy is written back.
        /// </summary>
        public struct OrigenStruct
        {
            public String Nombre;
            public Boolean Consultado;
        }

        public enum SatelliteType
        {
            /// <summary>
            /// Guardata is 0, so an unset SatelliteType value, such as CurrentSatellite_MISATIX
            /// before it is assigned, reads as Guardata.
            /// </summary>
            Guardata = 0,
            AuditaNET = 1
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A default instance has null strings and business objects, false flags and TipoMigracion
        /// 0 until each field is set.
        /// </summary>
        public struct GeneralSettings
        {
            public String OutputNameFormat;
            public String ReportNamegComprobante;
            public String ReportNamegRecibos;
            public String SatelliteName;
            public String IdEspirit;

            public Int32 TipoMigracion;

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

        #endregion
    }
}
