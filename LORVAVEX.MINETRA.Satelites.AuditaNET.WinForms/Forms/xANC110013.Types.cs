/*
 * Nested types of the xANC110013 form: a record pairing a name with a consulted flag, and the
 * satellite choice that the form's CurrentSatellite property holds and its Load handler reports.
 */
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using LORVAVEX.MINETRA.Satelites.AuditaNET;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.WinForms;
using Oracle.ManagedDataAccess.Client;
using DevExpress.XtraEditors.Repository;
using Microsoft.Win32;
using LORVAVEX.MINETRA.Satelites.Guardata.Core;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110013 : eBookGeneralRibbonForm
    {
        public struct OrigenStruct
        {
            public string Nombre;
            /// <summary>
            /// Starts false in a default-constructed struct, with Nombre null.
            /// </summary>
            public bool Consultado;

        }
        public enum SatelliteType
        {
            /// <summary>
            /// The explicit zero makes Guardata the value of an unset CurrentSatellite, and
            /// AuditaNET follows as 1.
            /// </summary>
            Guardata = 0,
            AuditaNET
        }
    }
}
