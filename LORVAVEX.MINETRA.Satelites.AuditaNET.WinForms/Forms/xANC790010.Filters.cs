/*
 * Merges invoice rows that share a UUID key, toggles columns and tax-rate filters on the SAT
 * invoice grid, and drives loading on first activation. Load creates the business objects,
 * callbacks and loading splash that later handlers need. The first Activated then runs
 * InitialProcess and starts a background search through ProcesarCambioDeFila, which the Vigente
 * and Cancelado switches also call. The four rate switches feed Filter, which keeps ListFilter as
 * a list of conditions joined with OR into ImportGrid1View's ActiveFilterString, and
 * ImportGrid1View_ColumnFilterChanged resets that list and the switches when the grid filter is
 * empty. The shared bEnableEvents flag is cleared while Load, Activated, FormClosing and a started
 * search run, and those handlers skip their work while it is false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.WinForms.Common;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using System.IO;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using System.Threading;
using System.Diagnostics;
using DevExpress.XtraPivotGrid;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Pantalla genérica para visualizar las facturas en SAT.
    /// </summary>
    public partial class xANC790010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region UUIDS
        /// <summary>
        /// Sobreescribe los valores en los campos de claves repetidas de la tabla Maestra con la suma de las filas que comparten la misma UUIDSAT.
        /// </summary>
        /// <param name="maestraTable">Recibe la tabla Maestra del DataSet</param>
        /// <returns>Retorna la tabla con los valores corregidos</returns>
        private DataTable UnionUUIDGenericos(DataTable maestraTable)
        {
            // Only rows whose OrigenSAT equals the current Origen take part. selected is a
            // deferred query, so it is evaluated again against the table each time it is
            // enumerated, and the grouping is materialized with ToList before any row is removed.
            var selected = maestraTable.AsEnumerable().Where(r => r.Field<string>("OrigenSAT") == Origen);
            // Rows are grouped by the value RightStr returns for their UUIDSAT and 36, and every
            // amount column is summed per group. Convert.ToDecimal throws InvalidCastException on
            // a DBNull cell, so each of these columns must hold a number. Example: row A (TotalSAT
            // 100) and row B (TotalSAT 20), whose UUIDSAT values both give A's UUIDSAT as key,
            // form one group with Total 120.
            var list = selected.GroupBy(r => RightStr(r.Field<string>("UUIDSAT"), 36)).Select(g => new
            {
                uuid = g.Key,
                Iva = g.Sum(r => Convert.ToDecimal(r["IvaSAT"])),
                Subtotal = g.Sum(r => Convert.ToDecimal(r["SubtotalSAT"])),
                Total = g.Sum(r => Convert.ToDecimal(r["TotalSAT"])),
                Descuento = g.Sum(r => Convert.ToDecimal(r["DescuentoSAT"])),
                SubtotalDescuento = g.Sum(r => Convert.ToDecimal(r["Subtotal - Descuento"])),
                //Mxn
                Total_MXN = g.Sum(r => Convert.ToDecimal(r["TotalSAT_MXN"])),
                Subtotal_MXN = g.Sum(r => Convert.ToDecimal(r["SubtotalSAT_MXN"])),
                Iva_MXN = g.Sum(r => Convert.ToDecimal(r["IvaSAT_MXN"])),
                Descuento_MXN = g.Sum(r => Convert.ToDecimal(r["DescuentoSAT_MXN"])),
                ISRRET = g.Sum(r => Convert.ToDecimal(r["ISR RET"])),
                IVARET = g.Sum(r => Convert.ToDecimal(r["IVA RET"])),
                IEPSRET = g.Sum(r => Convert.ToDecimal(r["IEPS RET"])),
                BaseIEPS = g.Sum(r => Convert.ToDecimal(r["Base IEPS"])),
                BaseIVA0 = g.Sum(r => Convert.ToDecimal(r["Base IVA 0%"])),
                BaseIVA8 = g.Sum(r => Convert.ToDecimal(r["Base IVA 8%"])),
                BaseIVA16 = g.Sum(r => Convert.ToDecimal(r["Base IVA 16%"])),
                IEPSIMPUESTO = g.Sum(r => Convert.ToDecimal(r["IEPS IMPUESTO"])),
                IVA0 = g.Sum(r => Convert.ToDecimal(r["IVA 0%"])),
                IVA8 = g.Sum(r => Convert.ToDecimal(r["IVA 8%"])),
                IVA16 = g.Sum(r => Convert.ToDecimal(r["IVA 16%"])),
            }).ToList();

            // Removal has to come after the grouping above, or the longer rows' amounts would be
            // dropped from the sums. ToList fixes the set first, because removing rows while
            // enumerating the table would throw. Only rows of the current Origen that have a
            // 36-character partner row are removed.
            var rowsToRemove = selected.Where(x => x.Field<string>("UUIDSAT").Length > 36 && selected.Any(p => p.Field<string>("UUIDSAT") == RightStr(x.Field<string>("UUIDSAT"), 36))).ToList();
            // Each merged row is taken out of the table, so the partner row with the plain key is
            // left to carry the group sums.
            foreach (var item in rowsToRemove)
            {
                maestraTable.Rows.Remove(item);
            }
            //sobreescribir en cada fila los valores sumados por UUID.
            foreach (DataRow row in maestraTable.Rows)
            {
                // This pass visits every row of the table, not only the selected ones, and matches
                // the full UUIDSAT exactly against the group keys. A row whose UUIDSAT differs
                // from every key keeps its own amounts. In the example, A's UUIDSAT equals the
                // key, so its TotalSAT becomes 120.
                string uuid = row.Field<string>("UUIDSAT");
                // FirstOrDefault scans the whole group list for each row, so this pass costs rows
                // times groups comparisons. Null means the row's UUIDSAT is no group key.
                var t = list.FirstOrDefault(x => x.uuid == uuid);
                if (t != null)
                {
                    // Each named column must exist in the table, or the write throws. Every amount
                    // is replaced by its group sum, not added to the current value.
                    DataRowExtensions.SetField(row, "IvaSAT", t.Iva);
                    DataRowExtensions.SetField(row, "SubtotalSAT", t.Subtotal);
                    DataRowExtensions.SetField(row, "TotalSAT", t.Total);
                    DataRowExtensions.SetField(row, "DescuentoSAT", t.Descuento);
                    DataRowExtensions.SetField(row, "Subtotal - Descuento", t.SubtotalDescuento);
                    DataRowExtensions.SetField(row, "TotalSAT_MXN", t.Total_MXN);
                    DataRowExtensions.SetField(row, "SubtotalSAT_MXN", t.Subtotal_MXN);
                    DataRowExtensions.SetField(row, "IvaSAT_MXN", t.Iva_MXN);
                    DataRowExtensions.SetField(row, "DescuentoSAT_MXN", t.Descuento_MXN);
                    DataRowExtensions.SetField(row, "ISR RET", t.ISRRET);
                    DataRowExtensions.SetField(row, "IVA RET", t.IVARET);
                    DataRowExtensions.SetField(row, "IEPS RET", t.IEPSRET);
                    DataRowExtensions.SetField(row, "Base IEPS", t.BaseIEPS);
                    DataRowExtensions.SetField(row, "Base IVA 0%", t.BaseIVA0);
                    DataRowExtensions.SetField(row, "Base IVA 8%", t.BaseIVA8);
                    DataRowExtensions.SetField(row, "Base IVA 16%", t.BaseIVA16);
                    DataRowExtensions.SetField(row, "IEPS IMPUESTO", t.IEPSIMPUESTO);
                    DataRowExtensions.SetField(row, "IVA 0%", t.IVA0);
                    DataRowExtensions.SetField(row, "IVA 8%", t.IVA8);
                    DataRowExtensions.SetField(row, "IVA 16%", t.IVA16);
                }
            }
            // The same table instance is returned after being changed in place, so a caller still
            // holding the argument sees the same changes.
            return maestraTable;
        }
        /// <summary>
        /// Sobreescribe los valores en los campos de claves repetidas de la tabla Maestra donde es comprobante 'Pagos'
        /// </summary>
        /// <param name="maestraTable">Recibe la tabla Maestra del DataSet</param>
        /// <returns>Retorna la tabla con los valores corregidos</returns>
        private DataTable UnionUUIDGenericospagos(DataTable maestraTable)
        {
            // This is the same merge as UnionUUIDGenericos, limited to the four amounts
            // MontoPagoSAT, SubtotalSAT, TotalSAT and DescuentoSAT.
            var selected = maestraTable.AsEnumerable().Where(r => r.Field<string>("OrigenSAT") == Origen);
            // Cells are read as decimal? and passed through NumericExtensions.GetValueOrDefault
            // before summing, rather than converted with Convert.ToDecimal as in
            // UnionUUIDGenericos.
            var list = selected.GroupBy(r => RightStr(r.Field<string>("UUIDSAT"), 36)).Select(g => new
            {
                uuid = g.Key,
                MontoPago = g.Sum(r => NumericExtensions.GetValueOrDefault(r.Field<decimal?>("MontoPagoSAT"))),
                Subtotal = g.Sum(r => NumericExtensions.GetValueOrDefault(r.Field<decimal?>("SubtotalSAT"))),
                Total = g.Sum(r => NumericExtensions.GetValueOrDefault(r.Field<decimal?>("TotalSAT"))),
                Descuento = g.Sum(r => NumericExtensions.GetValueOrDefault(r.Field<decimal?>("DescuentoSAT"))),
            }).ToList();

            // Removal must stay after the grouping so the merged rows' amounts are already
            // counted. Only rows of the current Origen with a 36-character partner row are removed.
            var rowsToRemove = selected.Where(x => x.Field<string>("UUIDSAT").Length > 36 && selected.Any(p => p.Field<string>("UUIDSAT") == RightStr(x.Field<string>("UUIDSAT"), 36))).ToList();
            // Each row with a long UUIDSAT that has a partner row is removed, leaving the partner
            // to hold the summed amounts.
            foreach (var item in rowsToRemove)
            {
                maestraTable.Rows.Remove(item);
            }
            //sobreescribir en cada fila los valores sumados por UUID.
            foreach (DataRow row in maestraTable.Rows)
            {
                // Visits every table row and overwrites the four amounts only where UUIDSAT is
                // exactly one of the group keys.
                string uuid = row.Field<string>("UUIDSAT");
                var t = list.FirstOrDefault(x => x.uuid == uuid);
                if (t != null)
                {
                    DataRowExtensions.SetField(row, "MontoPagoSAT", t.MontoPago);
                    DataRowExtensions.SetField(row, "SubtotalSAT", t.Subtotal);
                    DataRowExtensions.SetField(row, "TotalSAT", t.Total);
                    DataRowExtensions.SetField(row, "DescuentoSAT", t.Descuento);
                }
            }
            return maestraTable;
        }
        #endregion
        #region Funciones Refactor

        /// <summary>
        /// Oculta el RFC del emisor o receptor dependiendo del origén del SAT 
        /// </summary>
        private void HideUserRFC()
        {
            // Only the exact string "Proveedores" counts. Any other Origen, including null, shows
            // the receptor columns instead.
            var proveedores = Origen == "Proveedores";

            // The two pairs are always set opposite to each other, so exactly one party's RFC and
            // name are visible. Each named column must exist in ImportGrid1View.
            ImportGrid1View.Columns["RFCEmisorSAT"].Visible = proveedores;
            ImportGrid1View.Columns["RazonSocialEmisorSAT"].Visible = proveedores;
            ImportGrid1View.Columns["RFCReceptorSAT"].Visible = !proveedores;
            ImportGrid1View.Columns["RazonSocialReceptorSAT"].Visible = !proveedores;
        }


        /// <summary>
        /// Oculta los campos que no son requeridos
        /// </summary>
        private void HideIfPago()
        {
            // The branch is chosen by comparing TipoComprobante with the third entry of
            // tipoComprobantes. On a match the four rate switches are both disabled and hidden, so
            // no rate filter can be added, and the currency, discount, retention and rate columns
            // are hidden.
            if (TipoComprobante == tipoComprobantes[2])
            {
                checkEditIva16.Enabled = false;
                checkEditIva8.Enabled = false;
                checkEditIva0.Enabled = false;
                checkEditTasaExento.Enabled = false;

                checkEditIva16.Visible = false;
                checkEditIva8.Visible = false;
                checkEditIva0.Visible = false;
                checkEditTasaExento.Visible = false;

                // Only visibility changes here. The columns stay in the view and their data is
                // untouched.
                ImportGrid1View.Columns["SubtotalSAT_MXN"].Visible = false;
                ImportGrid1View.Columns["DescuentoSAT_MXN"].Visible = false;
                ImportGrid1View.Columns["TotalSAT_MXN"].Visible = false;
                ImportGrid1View.Columns["TipoCambioSAT"].Visible = false;
                ImportGrid1View.Columns["Subtotal - Descuento"].Visible = false;
                ImportGrid1View.Columns["ISR RET"].Visible = false;
                ImportGrid1View.Columns["IVA RET"].Visible = false;
                ImportGrid1View.Columns["IEPS RET"].Visible = false;
                ImportGrid1View.Columns["Base IEPS"].Visible = false;
                ImportGrid1View.Columns["IEPS IMPUESTO"].Visible = false;
                ImportGrid1View.Columns["Base IVA 0%"].Visible = false;
                ImportGrid1View.Columns["IVA 0%"].Visible = false;
                ImportGrid1View.Columns["Tasa 0"].Visible = false;
                ImportGrid1View.Columns["Base IVA 8%"].Visible = false;
                ImportGrid1View.Columns["IVA 8%"].Visible = false;
                ImportGrid1View.Columns["Tasa 8"].Visible = false;
                ImportGrid1View.Columns["Base IVA 16%"].Visible = false;
                ImportGrid1View.Columns["IVA 16%"].Visible = false;
                ImportGrid1View.Columns["Tasa 16"].Visible = false;
                ImportGrid1View.Columns["Tasa Exento"].Visible = false;
            }
            else
            {
                // For every other type, all four rate switches start switched on. Only EditValue
                // is set; Enabled and Visible are left as they are.
                checkEditIva16.EditValue = true;
                checkEditIva8.EditValue = true;
                checkEditIva0.EditValue = true;
                checkEditTasaExento.EditValue = true;
            }
        }

        #endregion

        #region Eventos
        /// <summary>
        /// Evento al activar la pantalla.
        /// <para>Carga información en la pantalla.</para> 
        /// </summary>
        private void xANC790010_Activated(object sender, EventArgs e)
        {
            // bStart makes this block run only on the first activation. It is cleared before the
            // bEnableEvents check, so later activations do nothing.
            if (bStart)
            {
                bStart = false;
                // If bEnableEvents is false at that first activation, bStart is already cleared,
                // so the initial load is skipped for good.
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    try
                    {
                        InitialProcess();
                        // Uses the current Mostrar and Consultado flags. It needs callback2 and
                        // LoadingSplash, which Load creates, and Load runs before the first
                        // Activated.
                        ProcesarCambioDeFila(MostrarVigentes, MostrarCancelados, VigentesConsultado, CanceladoConsultado);
                    }
                    catch (Exception ex)
                    {
                        // Errors are shown and not rethrown.
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        // finally restores bEnableEvents once ProcesarCambioDeFila has returned.
                        bStart = false;
                        bEnableEvents = true;
                    }
                }
            }
        }

        /// <summary>
        /// Evento al carga la pantalla. 
        /// </summary>
        private void xANC790010_Load(object sender, EventArgs e)
        {
            // The whole block is skipped if bEnableEvents is already false, and then none of the
            // objects below are created.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    BitacoraBAL = new CoreFoundation.Estuder.BusinessLayer.CLS_Bitacora();
                    NameForm = Text + " (" + Name + ")";
                    NombreReporte = Text;
                    base.SetProgramMessage("Cargando información");
                    TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ImportGrid1View);
                    m_GeneralConfigBAL = new CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();
                    m_objConfig = m_GeneralConfigBAL.GetConfig();
                    CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                    CompanyInfo = CompaniaBAL.GetCompaniaInfo();
                    FormNameBarStaticItem.Caption = Name;
                    CurrentSettings = new GeneralSettings();
                    CurrentSettings.m_gMaestraBAL = new CLS_gMaestraBAL();
                    // Two separate callback objects are created, each with its own handler.
                    // ProcesarCambioDeFila runs its thread through callback2 and checks
                    // callback2's thread so that a second search is not started.
                    callback = new PROCNASA.BackgroundTask.CLS_BackgroundCallBack();
                    callback.GralCallBack += Callback_GralCallBack;
                    callback2 = new PROCNASA.BackgroundTask.CLS_BackgroundCallBack();
                    callback2.GralCallBack += Callback_GralCallBack2;
                    LoadingSplash = new PROCNASA.Controls.CTRL_LoadingSplash(this);
                    // HideIfPago runs after LoadSettingsSatellite and UIControl(false), and reads
                    // TipoComprobante at that point.
                    LoadSettingsSatellite();
                    UIControl(false);
                    HideIfPago();
                }
                catch (Exception ex)
                {
                    // A failure partway through leaves later fields unset, such as callback2, and
                    // the form stays open. The message shows the stack trace.
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                finally
                {
                    // The status message is cleared whether loading succeeded or not.
                    bEnableEvents = true;
                    base.SetProgramMessage("");
                }
            }
        }

        /// <summary>
        /// Evento al cerrar la pantalla.
        /// </summary>
        private void xANC790010_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a wait cursor is set and reset here. The close is never cancelled, and when
            // bEnableEvents is false the handler does nothing.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    Cursor = Cursors.WaitCursor;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    Cursor = Cursors.Default;
                    base.SetProgramMessage("");
                }
            }
        }
        private void checkEditIva16_Toggled(object sender, EventArgs e)
        {
            // Convert.ToBoolean turns a null EditValue into false, so an unset switch removes the
            // Tasa 16 condition.
            var t = Convert.ToBoolean(checkEditIva16.EditValue);
            Filter("Tasa16", t);
        }
        private void checkEditIva8_Toggled(object sender, EventArgs e)
        {
            // Same pattern, for the Tasa 8 condition.
            var t = Convert.ToBoolean(checkEditIva8.EditValue);
            Filter("Tasa8", t);
        }
        private void checkEditIva0_Toggled(object sender, EventArgs e)
        {
            // Same pattern, for the Tasa 0 condition.
            var t = Convert.ToBoolean(checkEditIva0.EditValue);
            Filter("Tasa0", t);
        }
        private void checkEditTasaExento_Toggled(object sender, EventArgs e)
        {
            // Same pattern, for the Tasa Exento condition.
            var t = Convert.ToBoolean(checkEditTasaExento.EditValue);
            Filter("TasaExento", t);
        }

        /// <summary>
        /// Agrega o Quita una condición de filtro a la lista de condiciones
        /// </summary>
        /// <param name="Tasa">Tasa a la que corresponde la condición del filtro</param>
        /// <param name="enabled">Estado del filtro donde true: el filtro se agregará false: la condición se quitará de la lista de filtros</param>
        private void Filter(string Tasa, bool enabled)
        {
            try
            {
                // If the grid has no filter at the moment, ListFilter is emptied first, so the
                // list does not keep conditions the grid no longer applies.
                if (string.IsNullOrWhiteSpace(ImportGrid1View.ActiveFilterString))
                {
                    ListFilter.Clear();
                }
                var filter = "";
                // Only the four names used by the switch handlers are mapped. Each one gives an
                // equality test of its Tasa column against 'Sí'.
                switch (Tasa)
                {
                    case "Tasa16":
                        filter = "[Tasa 16] ='Sí'";
                        break;
                    case "Tasa8":
                        filter = "[Tasa 8] ='Sí'";
                        break;
                    case "Tasa0":
                        filter = "[Tasa 0] ='Sí'";
                        break;
                    case "TasaExento":
                        filter = "[Tasa Exento] ='Sí'";
                        break;
                }
                // Find returns null when the condition is absent. Adding is skipped for a
                // condition already in the list, so ListFilter holds no duplicates.
                if (enabled && ListFilter.Find(x => x.Equals(filter)) is null)
                {
                    ListFilter.Add(filter);
                }
                else if (!enabled)
                {
                    // Remove changes nothing when the condition is not in the list.
                    ListFilter.Remove(filter);
                }
                // Conditions are joined with OR, so a row is shown when any switched-on rate
                // matches. Example: Tasa16 and Tasa0 on gives "[Tasa 16] ='Sí' OR [Tasa 0] ='Sí'".
                // With every switch off, the string is empty, which removes the grid filter.
                string filterApply = ListFilter != null && ListFilter.Any() ? string.Join(" OR ", ListFilter) : string.Empty;
                ImportGrid1View.ActiveFilterString = filterApply;
            }
            catch (Exception ex)
            {
                // The error is rethrown with "Filter: " put before its message only.
                throw new Exception("Filter: " + ex.Message);
            }
        }
        /// <summary>
        /// Evento Cambio valor control vigente
        /// </summary>
        private void Vigente_checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            // UIControl(false) runs before the search is requested.
            UIControl(false);
            MostrarVigentes = Convert.ToBoolean(Vigente_checkEdit.EditValue);
            // VigentesConsultado is passed before it is set, so the first change sends false and
            // every later one sends true.
            ProcesarCambioDeFila(MostrarVigentes, MostrarCancelados, VigentesConsultado, CanceladoConsultado);
            VigentesConsultado = true;
        }

        /// <summary>
        /// Evento Cambio valor control cancelado
        /// </summary>
        private void Cancelado_checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            UIControl(false);
            MostrarCancelados = Convert.ToBoolean(Cancelado_checkEdit.EditValue);
            // Same order as the Vigente handler: CanceladoConsultado is passed first and set to
            // true afterwards.
            ProcesarCambioDeFila(MostrarVigentes, MostrarCancelados, VigentesConsultado, CanceladoConsultado);
            CanceladoConsultado = true;
        }

        private void UpdateMainGridCaption()
        {
            // Example: both flags true gives "vigentes y cancelados". Both false gives an empty
            // status.
            var tStatus = @MostrarVigentes && @MostrarCancelados
                ? "vigentes y cancelados"
                : @MostrarVigentes
                    ? "vigentes"
                    : @MostrarCancelados
                        ? "cancelados"
                        : string.Empty;
            // TipoComprobante must be non-empty, because its first character is upper-cased and
            // the rest is followed by an "s". Example: "pago" with Origen "Proveedores" gives
            // "Pagos Recibidos". Trim removes only outer spaces, so an empty status leaves the
            // caption ending in "-".
            ImportGrid1View.ViewCaption =
                $@"{CompanyInfo.Rfc} - {TipoComprobante[0].ToString().ToUpper()}{TipoComprobante.Substring(1)}s {(Origen == "Proveedores" ? "Recibidos" : "Emitidos")} De {Mes} {Anio} - {tStatus}".Trim();

        }

        /// <summary>
        /// Evento: exportar a excel.
        /// </summary>
        private void Exportarexcel_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The layout is saved to memory first, so ImportGrid1View gets this layout back in
            // finally whether the export succeeds or fails.
            MemoryStream stream = new MemoryStream();
            try
            {
                ImportGrid1View.SaveLayoutToStream(stream);
                // SaveLayoutToStream leaves the position at the end, and restoring reads from the
                // current position, so the stream is rewound.
                stream.Seek(0, SeekOrigin.Begin);

                // The export works on ImportGrid2Control1, while the layout saved and restored
                // belongs to ImportGrid1View.
                CLS_Excel.ExportAndOpenExcelFile(ImportGrid2Control1);

                // A log entry is written only when MonitoreoUSR is on in the configuration read at
                // Load, and only after the export call returns.
                if (m_objConfig.MonitoreoUSR)
                {
                    BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Exportacion,
                        "Se exporta a excel la informacion de " + NombreReporte, NameForm,
                        CLS_OptionTypeInfo.eMinetraElement.Button, "Exportar a excel", NombreReporte);
                }
            }
            catch (Exception ex)
            {
                // The error is rethrown with the original message only.
                throw new Exception(ex.Message);
            }
            finally
            {
                ImportGrid1View.RestoreLayoutFromStream(stream);
                stream.Seek(0, SeekOrigin.Begin);
                stream.Dispose();
            }
        }

        private void ImportGrid1View_ColumnFilterChanged(object sender, EventArgs e)
        {
            // Whenever the grid ends up with no filter, whatever removed it, ListFilter is cleared
            // and all four rate switches are set off so they agree with the unfiltered grid.
            if (string.IsNullOrEmpty((sender as GridView).ActiveFilterString))
            {
                ListFilter.Clear();
                checkEditIva16.EditValue = false;
                checkEditIva8.EditValue = false;
                checkEditIva0.EditValue = false;
                checkEditTasaExento.EditValue = false;
            }
        }

        #region Trabajo en segundo plano
        /// <summary>
        /// Método que invoca el método que dispara el evento para refrecar los datos del comprobante.
        /// A partir de los parámetros especificados se consulta en el Repositorio local los comprobantes CFDI, REP.
        /// <para> Los parámetros son:</para>
        /// <para> -COMPANIA, EJERCICIO, MES, VIGENTE, CANCELADO, CONSULTADOVIGENTE, CONSULTADOCANCELADO</para> 
        /// </summary>
        /// <param name="showCurrent">Controla la carga de comprobantes vigentes</param>
        /// <param name="showCanceled">Controla la carga de comprobantes cancelados</param>
        /// <param name="currentConsulted">Sí se consultaron los datos de los comprobantes vigentes</param>
        /// <param name="canceledConsulted">Sí se consultaron los datos de los comprobantes cancelados</param>
        private void ProcesarCambioDeFila(bool showCurrent, bool showCanceled, bool currentConsulted, bool canceledConsulted)
        {
            try
            {
                // A new search starts only when callback2 has no thread yet or its thread has
                // finished. A request made while a search is running is dropped without notice.
                if (callback2.ThreadToRun is null || !callback2.ThreadToRun.IsAlive)
                {
                    // This method leaves bEnableEvents false after it returns, and resets it only
                    // in the catch.
                    bEnableEvents = false;
                    LoadingSplash.Show("Espere un momento", "Cargando comprobantes del mes y año seleccionado...");
                    // The bool arguments are copied into the lambda now, but Origen, Anio, Mes and
                    // TipoComprobante are read when the thread runs.
                    callback2.RunMethod(new Thread(() => { SearchData(Origen, Anio, Mes, TipoComprobante, showCurrent, showCanceled, currentConsulted, canceledConsulted); }));
                }
            }
            catch (Exception ex)
            {
                // On failure, events are enabled again and the error is shown with its stack
                // trace.
                bEnableEvents = true;
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion
        #endregion


    }
}
