/*
 * Records this program's product name and its assembly version in the shared LORVAVEX.PROCNASA
 * globals whenever an execute object is built, as a WinForms execute class based on
 * CLS_BaseWinFormsExecute.
 */
#region Directives
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO.Pipes;

using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;

using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
#endregion
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute: CLS_BaseWinFormsExecute
    {
        #region Propiedades
        public bool ExistParam = false;
        CLS_BackgroundCallBack CallBack;
        /// <summary>
        /// True when the program's start (Main) runs the option, with no message loop running yet.
        /// </summary>
        public bool LoadedFromApplicationEvents { get; set; }
        #endregion

        public CLS_Execute()
        {
            // Any exception thrown while setting the globals is caught and discarded, so
            // construction never fails here; if the version step throws, the name stays set and
            // the version keeps its earlier value.
            try
            {
                LORVAVEX.PROCNASA.GLOBAL.SateliteProductName = "AuditaNet";
                LORVAVEX.PROCNASA.GLOBAL.SateliteProductVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception)
            {
            }
        }
    }
}
