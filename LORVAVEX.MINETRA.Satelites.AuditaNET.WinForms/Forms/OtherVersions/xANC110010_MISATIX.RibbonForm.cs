/*
 * Declares nested types for a ribbon form: a name-and-flag pair, a bundle of output, report,
 * tax-display and migration settings with business-layer object references, and a two-value
 * satellite kind. The types only hold values and run no logic.
 */
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;



namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110010_MISATIX : eBookGeneralRibbonForm
    {

        /// <summary>
        /// A default instance has a null Nombre and Consultado set to false.
        /// </summary>
        public struct OrigenStruct
        {
            public string Nombre;
            public bool Consultado;
        }
        /// <summary>
        /// Copying this struct copies its text and flags, but the copy refers to the same
        /// business-layer objects.
        /// </summary>
        public struct GeneralSettings
        {
            public string OutputNameFormat; //formato de los archivos de pdf y de xml
            public string ReportNamegComprobante;  //reporte para imprimir complemento de pago
            public string ReportNamegRecibos;  //reporte para imprimir complemento de pago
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
        };
        /// <summary>
        /// Guardata is 0 and AuditaNET is 1, from their declaration order.
        /// </summary>
        public enum SatelliteType
        {
            Guardata, AuditaNET
        };
    }

}
