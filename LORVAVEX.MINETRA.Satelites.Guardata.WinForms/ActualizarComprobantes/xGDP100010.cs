/*
 * A form that takes a date range, asks the business layer to update CFDI statuses in that range,
 * and shows the returned table in the grid. The button handler checks the dates and passes a new
 * thread running ExecuteUpdateCanceled to CallBack.RunMethod. That worker reports progress by
 * firing response objects tagged in StepCustom. CallBack_GralCallBack switches on those tags to
 * show or hide the splash, show messages and enable or disable the inputs. CallBack and _Splash
 * are created in the Load handler, so the button must not be usable before Load has run.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.ActualizarComprobantes
{
    public partial class xGDP100010 : eBookGeneralRibbonForm
    {
        // uso de la libreria BackgroundTask
        private CLS_BackgroundCallBack CallBack;
        /// <summary>
        /// Created in Load and shown, captioned or hidden only from CallBack_GralCallBack.
        /// </summary>
        private CTRL_LoadingSplash _Splash;

        public xGDP100010()
        {
            // Subscribed ahead of InitializeComponent; CallBack and _Splash stay null until this
            // handler runs.
            Load += xGDP100010_Load;

            // This call is required by the designer.
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the thread handed to CallBack.RunMethod. The finally block fires HIDE_LOADING
        /// and then CONTROLS true on success and on error, so the inputs are re-enabled either way.
        /// </summary>
        private void ExecuteUpdateCanceled(string Datestar, string DateFinish)
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLS", BoolValue = false });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgGral = "Por favor espere...", MssgDet = "Iniciando Proceso..." });
                var objBal = new CLS_InvoiceStatus_BAL();
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgGral = "Por favor espere...", MssgDet = "Actualizando estatus de CFDIs..." });
                // If the business layer returns something other than a DataTable, this cast
                // throws, and the catch turns that into an ERROR event.
                System.Data.DataTable objResult = (System.Data.DataTable)objBal.UpdateAndGetUpdatedCfdiStatus(Datestar, DateFinish);

                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgGral = "Por favor espere...", MssgDet = "Obteniendo reporte..." });
                // The grid belongs to the thread that created it. Invoke runs the binding there
                // and waits for it, so FINISHED is fired only after the grid shows the new table.
                if (GridControlUpdateStatusCfdi.InvokeRequired)
                {
                    GridControlUpdateStatusCfdi.Invoke(new Action(() => { GridControlUpdateStatusCfdi.DataSource = objResult; GridControlUpdateStatusCfdi.RefreshDataSource(); }));
                }
                else
                {
                    GridControlUpdateStatusCfdi.DataSource = objResult;
                    GridControlUpdateStatusCfdi.RefreshDataSource();
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED", MssgGral = "Proceso finalizado correctamente." });
            }
            catch (Exception ex)
            {
                // The ERROR case hides the splash itself, so the HIDE_LOADING fired afterwards in
                // finally only sets Visible to false again.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "ERROR", MssgError = string.Format("UpdateStatusCfdis: {0}", ex.Message) });
            }
            finally
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDE_LOADING" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLS", BoolValue = true });
            }
        }

        /// <summary>
        /// Driven by CONTROLS events: false when the worker starts, true when it ends.
        /// </summary>
        private void EneableControls(bool EneableControl)
        {
            DateEditStartDate.Enabled = EneableControl;
            DateEditFinishDate.Enabled = EneableControl;
            btnExecuteUpdateCanceled.Enabled = EneableControl;
        }

        private void xGDP100010_Load(object sender, EventArgs e)
        {
            // para uso de BackgroundTask
            CallBack = new CLS_BackgroundCallBack();
            CallBack.GralCallBack += CallBack_GralCallBack;
            _Splash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.Regular, DevExpress.Utils.HorzAlignment.Default);
        }

        private void btnExecuteUpdateCanceled_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                string startDate;
                string endDate;
                // Empty or unparsable editor text makes DateTime.Parse throw, and the catch below
                // reports it in a message box. The finish value is moved to the last second of its
                // day, so a finish day D becomes "D 23:59:59" and that whole day is included.
                startDate = DateTime.Parse(DateEditStartDate.Text).ToString("yyyy-MM-dd HH:mm:ss");
                endDate = DateTime.Parse(DateEditFinishDate.Text).Date.AddHours(23).AddMinutes(59).AddSeconds(59).ToString("yyyy-MM-dd HH:mm:ss");

                if (DateTime.Compare(Conversions.ToDate(startDate), DateTime.MinValue) == 0 | DateTime.Compare(Conversions.ToDate(endDate), DateTime.MinValue) == 0)
                {
                    throw new Exception("No se ingresó el rango de fechas");
                }

                // The comparison is binary, not text-based. Both strings share the fixed-width
                // "yyyy-MM-dd HH:mm:ss" layout, so character order matches time order. For
                // example, a start of "…-05 00:00:00" against an end of "…-04 23:59:59" compares
                // greater and is rejected.
                if (Operators.CompareString(startDate, endDate, false) > 0)
                {
                    throw new Exception("La fecha inicial no debe ser mayor a la fecha final");
                }

                // lanza la actualización en segundo plano y muestra mensajes de avance
                CallBack.RunMethod(new System.Threading.Thread(() => ExecuteUpdateCanceled(startDate, endDate)));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Exception btnExecuteUpdateCanceled_ItemClick: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                // A null tag becomes "" and matches no case. Tags not listed here are ignored.
                switch (e.Response.StepCustom ?? "")
                {
                    case "SHOWLOADING":
                        {
                            if (!_Splash.Visible)
                                _Splash.Visible = true;

                            // The description is only replaced when a non-blank detail arrives, so
                            // an empty MssgDet leaves the previous description showing.
                            _Splash.SetCaption(e.Response.MssgGral);
                            if (!string.IsNullOrWhiteSpace(e.Response.MssgDet))
                                _Splash.SetDescription(e.Response.MssgDet);
                            break;
                        }

                    case "HIDE_LOADING":
                        {
                            _Splash.Visible = false;
                            break;
                        }

                    case "ERROR":
                        {
                            if (_Splash.Visible)
                                _Splash.Visible = false;

                            MessageBox.Show(string.Format("{0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        }

                    case "SHOW_INFO":
                        {
                            if (_Splash.Visible)
                                _Splash.Visible = false;

                            MessageBox.Show(string.Format("{0}", e.Response.MssgGral), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        }

                    case "FINISHED":
                        {
                            // The splash is not hidden here; the worker's finally block hides it
                            // right after with HIDE_LOADING.
                            MessageBox.Show(string.Format("{0}", e.Response.MssgGral), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }

                    case "CONTROLS":
                        {
                            EneableControls(e.Response.BoolValue);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any failure while handling an event is shown here and not passed back to the
                // code that fired it.
                MessageBox.Show("_CallBack_GralCallBack:" + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void BarButtonExportExcel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Exports the grid control itself, so the output is whatever table the last update
            // bound to it.
            CLS_Excel.ExportAndOpenExcelFile(GridControlUpdateStatusCfdi);
        }
    }
}
