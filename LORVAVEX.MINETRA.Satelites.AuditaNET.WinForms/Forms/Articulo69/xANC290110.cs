/*
 * Loads a supplier's history from two web service queries into two grids, and exports both grids
 * to one Excel file. On load, a background thread from CallBack.RunMethod runs GetHistory, which
 * reports each stage by firing CallBack events tagged with a step string. CallBack_GralCallBack
 * switches on those strings to show the splash, bind each returned table to its grid, report
 * errors and hide the splash. The bEnableEvents flag is shared: it is cleared while loading and
 * exporting and set again afterwards, so an export click is ignored while either is running.
 * Export copies each grid's rows, reshapes them with DataSource69 and DataSource69B, and saves
 * both tables together.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using LORVAVEX.PROCNASA.Controls;
using DevExpress.XtraGrid.Views.Grid;
using System.Data;
using LORVAVEX.PROCNASA.BusinessLayer;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    public partial class xANC290110 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region PROPERTIES
        
        /// <summary>
        /// Passed to both history queries in GetHistory on the background thread, so it must be
        /// assigned before the form loads.
        /// </summary>
        public string RFCProveedor { get; set; }

        #endregion

        public xANC290110()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the callback and the splash first, then subscribes the handler, then starts the
        /// thread. This order attaches the handler before GetHistory fires its first event. The
        /// LOAD step calls Splash.Show, so Splash must already exist at that point.
        /// </summary>
        private void xANC290110_Load(object sender, EventArgs e)
        {
            try
            {
                // Shows the form's Name in the status bar; the designer sets it to "xANC290110".
                FormNameBarStaticItem.Caption = this.Name;

                // CallBack
                CallBack = new CLS_BackgroundCallBack();

                // Splash
                Splash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.Marquee, DevExpress.Utils.HorzAlignment.Default);

                // CallBack
                this.CallBack.GralCallBack += CallBack_GralCallBack;

                // Thread
                this.CallBack.RunMethod(new System.Threading.Thread(() =>
                {
                    GetHistory();
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ExcelBarButtonItem_ItemClick: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Exports both grids to an .xls file the user picks. The bEnableEvents guard ignores the
        /// click while a load or another export is running. The finally block restores the cursor
        /// and the flag on every exit, including cancel and exceptions.
        /// </summary>
        private void ExcelBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;

                    this.Cursor = Cursors.WaitCursor;
                    using (var sfd = new SaveFileDialog())
                    {
                        sfd.Filter = "Excel (2010) (.xls)|*.xls";
                        // Any result other than Cancel goes on with the export.
                        if (sfd.ShowDialog() != DialogResult.Cancel)
                        {
                            DataSet ds = new DataSet();

                            // ToTable copies the view's rows into a new table, so the reshaping
                            // below never touches the grid's bound data. If the view's DataSource
                            // is not a DataView, the as cast gives null and ToTable throws; the
                            // catch below reports it.
                            DataTable dtPrisma = (Art69gridView.DataSource as DataView).ToTable();
                            // Tables are added in this order, 69 first, and keep the names set in
                            // DataSource69 and DataSource69B.
                            ds.Tables.Add(this.DataSource69(dtPrisma));
                            DataTable dtBP = (Art69BGridView.DataSource as DataView).ToTable();
                            ds.Tables.Add(this.DataSource69B(dtBP));

                            // The directory and the name without extension are passed separately.
                            // For example, choosing C:\out\hist.xls passes "C:\out" and "hist".
                            // The File.Exists check below uses the full chosen path with .xls, so
                            // it succeeds only if the save writes that exact name.
                            CLS_Excel.Save2ExcelFile(ds, Path.GetDirectoryName(sfd.FileName), Path.GetFileNameWithoutExtension(sfd.FileName));

                            if (File.Exists(sfd.FileName))
                            {
                                try
                                {
                                    // Opens the file with its associated application. A failure
                                    // here only shows a message; the file is already saved.
                                    System.Diagnostics.Process.Start(sfd.FileName);
                                }
                                catch
                                {
                                    MessageBox.Show("El archivo no se pudo abrir." + Environment.NewLine + Environment.NewLine + "Path: " + sfd.FileName,
                                                    "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                            }
                            else
                            {
                                MessageBox.Show("El archivo no se pudo guardar." + Environment.NewLine + Environment.NewLine + "Path: " + sfd.FileName,
                                                "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }

                            MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ExcelBarButtonItem_ItemClick: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                bEnableEvents = true;
            }

        }

        /// <summary>
        /// Builds a new table of string columns with export names and copies each source row into
        /// it. Nombre maps to RazonSocial, FechaIni to FechaInicial, and the three Fha_Cambio
        /// columns map to the list and validation dates. A null or empty input returns the headers
        /// with no rows. DataRow column lookup falls back to a case-insensitive match, so
        /// Fha_Cambio_SAT also finds a FHA_CAMBIO_SAT column. A column missing from the source
        /// makes the indexer throw.
        /// </summary>
        public DataTable DataSource69(DataTable dt)
        {
            try
            {
                System.Data.DataTable dtDestino = new System.Data.DataTable();
                dtDestino.TableName = "Articulo 69";

                dtDestino.Columns.Add("RFC", typeof(string));
                dtDestino.Columns.Add("RazonSocial", typeof(string));
                dtDestino.Columns.Add("Tipo", typeof(string));
                dtDestino.Columns.Add("Persona", typeof(string));
                dtDestino.Columns.Add("FechaInicial", typeof(string));
                dtDestino.Columns.Add("FechaPublicacion", typeof(string));
                dtDestino.Columns.Add("FechaListaSAT", typeof(string));
                dtDestino.Columns.Add("FechaActualizacionLista", typeof(string));
                dtDestino.Columns.Add("FechaValidacionRFC", typeof(string));
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow _row in dt.Rows)
                        {
                            DataRow _newRow = dtDestino.NewRow();
                            _newRow["RFC"] = _row["RFC"];
                            _newRow["RazonSocial"] = _row["Nombre"];
                            _newRow["Tipo"] = _row["Tipo"];
                            _newRow["Persona"] = _row["Persona"];
                            _newRow["FechaInicial"] = _row["FechaIni"];
                            _newRow["FechaPublicacion"] = _row["FechaPub"];
                            _newRow["FechaListaSAT"] = _row["Fha_Cambio_SAT"];
                            _newRow["FechaActualizacionLista"] = _row["Fha_Cambio_Doc"];
                            _newRow["FechaValidacionRFC"] = _row["Fha_Cambio"];
                            dtDestino.Rows.Add(_newRow);
                            // Commits each added row, so the returned table holds no rows in the
                            // Added state.
                            dtDestino.AcceptChanges();
                        }
                    }
                }
                return dtDestino;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception whose message carries the method name. The
                // caller's catch shows this text.
                throw new Exception(string.Format("DataSource69: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Works the same way as DataSource69 with the 69B column set. The source's lower-case Info
        /// and fha columns and its upper-case FHA_CAMBIO columns map to the sixteen export names.
        /// </summary>
        public DataTable DataSource69B(DataTable dt)
        {
            try
            {
                System.Data.DataTable dtDestino = new System.Data.DataTable();
                dtDestino.TableName = "Articulo 69B";

                dtDestino.Columns.Add("RFC", typeof(string));
                dtDestino.Columns.Add("RazonSocial", typeof(string));
                dtDestino.Columns.Add("Tipo", typeof(string));
                dtDestino.Columns.Add("InfoSATpresunto", typeof(string));
                dtDestino.Columns.Add("InfoDOFpresunto", typeof(string));
                dtDestino.Columns.Add("InfoDesvirtuaron", typeof(string));
                dtDestino.Columns.Add("InfoDefinitivo", typeof(string));
                dtDestino.Columns.Add("FechaSATpresunto", typeof(string));
                dtDestino.Columns.Add("FechaDOFpresunto", typeof(string));
                dtDestino.Columns.Add("FechaSATdesvirtuaron", typeof(string));
                dtDestino.Columns.Add("FechaDOFdesvirtuaron", typeof(string));
                dtDestino.Columns.Add("FechaSATdefinitivo", typeof(string));
                dtDestino.Columns.Add("FechaDOFdefinitivo", typeof(string));
                dtDestino.Columns.Add("FechaListaSAT", typeof(string));
                dtDestino.Columns.Add("FechaActualizacionLista", typeof(string));
                dtDestino.Columns.Add("FechaValidacionRFC", typeof(string));
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow _row in dt.Rows)
                        {
                            DataRow _newRow = dtDestino.NewRow();
                            _newRow["RFC"] = _row["RFC"];
                            _newRow["RazonSocial"] = _row["Nombre"];
                            _newRow["Tipo"] = _row["Tipo"];
                            _newRow["InfoSATpresunto"] = _row["Infosatpresunto"];
                            _newRow["InfoDOFpresunto"] = _row["Infodofpresunto"];
                            _newRow["InfoDesvirtuaron"] = _row["Infodesvirtuaron"];
                            _newRow["InfoDefinitivo"] = _row["Infodefinitivo"];
                            _newRow["FechaSATpresunto"] = _row["fhasatpresunto"];
                            _newRow["FechaDOFpresunto"] = _row["fhadofpresunto"];
                            _newRow["FechaSATdesvirtuaron"] = _row["fhasatdesvirtuaron"];
                            _newRow["FechaDOFdesvirtuaron"] = _row["fhadofdesvirtuaron"];
                            _newRow["FechaSATdefinitivo"] = _row["fhasatdefinitivos"];
                            _newRow["FechaDOFdefinitivo"] = _row["fhadofdefinitivos"];
                            _newRow["FechaListaSAT"] = _row["FHA_CAMBIO_SAT"];
                            _newRow["FechaActualizacionLista"] = _row["FHA_CAMBIO_DOC"];
                            _newRow["FechaValidacionRFC"] = _row["FHA_CAMBIO"];
                            dtDestino.Rows.Add(_newRow);
                            dtDestino.AcceptChanges();
                        }
                    }
                }
                return dtDestino;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("DataSource69: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Runs on the thread started in the Load handler and touches no controls itself. It
        /// reports every stage through CallBack events. Each table is sent as soon as its query
        /// returns, so the 69 grid is filled even if the 69B query then fails.
        /// </summary>
        private void GetHistory()
        {
            // Fired before any query, so the splash shows and exports stay blocked for the whole
            // load.
            CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOAD" });
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.dalvatix.www.DalvatixService ws = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.dalvatix.www.DalvatixService();
                DataTable dt = ws.GetHistorialArticulo69Ex(RFCProveedor);
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADGRID69", TableValue = dt });

                DataTable dt2 = ws.GetHistorialArticulo69BEx(RFCProveedor);
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADGRID69B", TableValue = dt2 });
            }
            catch (Exception ex)
            {
                // Only the message text is passed on, prefixed with the method name.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "ERROR", MssgError = string.Format("GetHistory: {0}", ex.Message) });
            }
            finally
            {
                // Fires on success and on error alike, so the flag and the splash are always
                // reset.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED" });
            }
        }

        /// <summary>
        /// Dispatches on the step strings fired by GetHistory; these must match exactly, and any
        /// unknown string falls to default and is ignored.
        /// </summary>
        void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "LOAD":
                        // Blocks the Excel export until FINISHED arrives.
                        bEnableEvents = false;
                        Splash.Show("Por favor, espere un momento...", "Obteniendo información");
                        break;
                    case "SWOWLOADING":
                        Splash.Show(e.Response.MssgGral, e.Response.MssgDet);
                        break;
                    case "LOADGRID69":
                        // Replaces the grid's source with the returned table. Column widths are
                        // then fitted to the new content; the designer turns ColumnAutoWidth off,
                        // so columns keep these widths and the user can resize them.
                        Art69GridControl.DataSource = e.Response.TableValue;
                        Art69GridControl.RefreshDataSource();

                        Art69gridView.OptionsCustomization.AllowColumnResizing = true;
                        Art69gridView.BestFitColumns();
                        break;
                    case "LOADGRID69B":
                        Art69BGridControl.DataSource = e.Response.TableValue;
                        Art69BGridControl.RefreshDataSource();

                        Art69BGridView.OptionsCustomization.AllowColumnResizing = true;
                        Art69BGridView.BestFitColumns();
                        break;
                    case "ERROR":
                        // Hides the splash before the error box. FINISHED always follows and
                        // checks Visible again before hiding.
                        if (Splash.Visible)
                        {
                            Splash.Hide();
                        }
                        MessageBox.Show(e.Response.MssgError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case "FINISHED":
                        // Lets the Excel export run again.
                        bEnableEvents = true;
                        if (Splash.Visible)
                        {
                            Splash.Hide();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure in the handler with its name and rethrows it to whatever
                // raised the event.
                throw new Exception(string.Format("CallBack_GralCallBack: {0}", ex.Message));
            }
        }
    }
}
