/*
 * Checks RFCs against the remote FacturakService list check and records the results in three ways:
 * one RFC at a time for a chosen origin, from a typed list, or in comma-joined blocks of a
 * thousand. The first two methods call ValidateArticulo69BEx per RFC. Flagged answers become rows
 * that are inserted or updated through CLS_Articulo69B_BAL, and RFCs the service reports as not
 * flagged have their stored record deleted. Each run then loads related invoices and an RFC table,
 * puts them into dsVALIDATIONS under fixed names, and optionally links them by RFC. It then logs
 * the run through GuardarBitacoraVerificacion and sets VerificacionFinalizada. Form fields carry
 * state between runs: dtBOLETINADOS, dtFACTURAS, dtRFCsInternos, ValidarDatatable, the progress
 * counters and CancelarVerificacion; dtBOLETINADOS must already exist, because rows are created
 * from it or its schema is cloned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.PROCNASA.BusinessLayer;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.facturak.www;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    public partial class xANP200111 : XtraForm
    {
        /// <summary>
        /// Checks the RFCs of the selected origin one by one with retries, keeps flagged ones in
        /// dtBOLETINADOS and the database, and deletes records for RFCs the service answered as not
        /// flagged.
        /// </summary>
        private void ValidateGeneralArticulo69B()
        {
            int verificados = 0;
            string rfc;
            int encontrados = 0;
            DataTable dtOrigen;
            DataRow fila;
            CLS_Articulo69B_BAL articuloBal;
            string listaRfc = string.Empty;
            int id;
            string resultado = "OK";
            // Initialised here and reset to null before each RFC's attempts. If all five attempts
            // for an RFC fail, nothing is stored or deleted for that RFC.
            Articulo69Bresponse respuesta = new Articulo69Bresponse();
            try
            {
                articuloBal = new CLS_Articulo69B_BAL();
                if (comboBoxEditOrigen.EditValue.ToString() != "Todos")
                {
                    dtOrigen = articuloBal.GetSuppliersOrClient(comboBoxEditOrigen.EditValue.ToString());
                }
                else
                {
                    dtOrigen = articuloBal.GetSuppliersAndClient();
                }
                FacturakService servicio = new FacturakService();
                // Clearing keeps the existing table objects and their columns, so
                // dtBOLETINADOS.NewRow below still has the schema it needs.
                if (dtBOLETINADOS != null)
                {
                    dtBOLETINADOS.Clear();
                }
                if (dtRFCsInternos != null)
                {
                    dtRFCsInternos.Clear();
                }
                if (dtOrigen != null && dtOrigen.Rows.Count > 0)
                {
                    // Total_Encontrado tracks RFCs processed so far, not RFCs found: on the 3rd of
                    // 10 rows it is 3.
                    Total_A_Verificar = dtOrigen.Rows.Count;
                    verificados = 0;
                    foreach (DataRow registro in dtOrigen.Rows)
                    {
                        verificados++;
                        Total_Encontrado = verificados;
                        // Each failed call waits 5000 ms, so an RFC whose five calls all throw
                        // costs about 25 seconds before the loop moves on.
                        int intentos = 5;
                        rfc = registro["RFC"].ToString();
                        bool reintentar = true;
                        respuesta = null;
                        while (reintentar && intentos > 0)
                        {
                            try
                            {
                                respuesta = servicio.ValidateArticulo69BEx(rfc);
                                reintentar = false;
                            }
                            catch (Exception)
                            {
                                intentos--;
                                Thread.Sleep(5000);
                            }
                        }
                        // Three outcomes: a flagged answer is stored; a call that returned
                        // (reintentar is false) without a flag, including a null answer, deletes
                        // the RFC's record; five failures (reintentar still true) leave the
                        // database untouched.
                        if (respuesta != null && respuesta.IsArticulo69)
                        {
                            encontrados++;
                            // ValidarRFC's id decides the write below: 0 or less inserts a new
                            // record, anything else updates the existing one.
                            id = articuloBal.ValidarRFC(respuesta.RFC, respuesta.Tipo);
                            DataTable dtEstatus = articuloBal.ValidarEstatusRFC(respuesta.RFC);
                            fila = dtBOLETINADOS.NewRow();
                            fila["ID"] = id;
                            fila["RFC"] = respuesta.RFC;
                            fila["RazonSocial"] = respuesta.RazonSocial;
                            fila["Tipo"] = respuesta.Tipo;
                            fila["InfoSATpresunto"] = respuesta.InfoSATpresunto;
                            fila["InfoDOFpresunto"] = respuesta.InfoDOFpresunto;
                            fila["InfoDesvirtuaron"] = respuesta.InfoDesvirtuaron;
                            fila["InfoDefinitivo"] = respuesta.InfoDefinitivo;
                            // A year of 2000 or earlier, including DateTime.MinValue, counts as no
                            // date and leaves the column DBNull; kept dates use an unpadded
                            // 24-hour hour, so 9:07 is written as 9:07:00.
                            if (respuesta.FechaSATpresunto.Year > 2000)
                            {
                                fila["FechaSATpresunto"] = respuesta.FechaSATpresunto.ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaDOFpresunto.Year > 2000)
                            {
                                fila["FechaDOFpresunto"] = respuesta.FechaDOFpresunto.ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaSATdesvirtuaron.Year > 2000)
                            {
                                fila["FechaSATdesvirtuaron"] = respuesta.FechaSATdesvirtuaron.ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaDOFdesvirtuaron.Year > 2000)
                            {
                                fila["FechaDOFdesvirtuaron"] = respuesta.FechaDOFdesvirtuaron.ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaSATdefinitivo.Year > 2000)
                            {
                                fila["FechaSATdefinitivo"] = respuesta.FechaSATdefinitivo.ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaDOFdefinitivo.Year > 2000)
                            {
                                fila["FechaDOFdefinitivo"] = respuesta.FechaDOFdefinitivo.ToString("yyyy-MM-dd H:mm:ss");
                            }
                            fila["IsArticulo69"] = respuesta.IsArticulo69;
                            // Only the first status row is used; with no status rows the column
                            // gets an empty string.
                            fila["EstatusInvestigacion"] = (dtEstatus != null && dtEstatus.Rows.Count > 0) ? dtEstatus.Rows[0]["EstatusInvestigacion"].ToString() : "";
                            fila["Origen"] = registro["Origen"].ToString();
                            dtBOLETINADOS.Rows.Add(fila);
                            // Builds a comma-separated, single-quoted list with embedded quotes
                            // doubled: RFCs A and B'C give 'A','B''C'. GetListaRFC and the log
                            // both receive it.
                            if (string.IsNullOrEmpty(listaRfc))
                            {
                                listaRfc = "'" + rfc.Replace("'", "''") + "'";
                            }
                            else
                            {
                                listaRfc = listaRfc + ",'" + rfc.Replace("'", "''") + "'";
                            }
                            if (id <= 0)
                            {
                                articuloBal.Insertar(fila);
                            }
                            else
                            {
                                articuloBal.Update(fila);
                            }
                        }
                        else if (!reintentar)
                        {
                            articuloBal.DeleteByRFC(rfc);
                        }
                        // Cancellation is checked only after the current RFC has been stored or
                        // deleted; "Cancelado" is then written to the log as the result.
                        if (CancelarVerificacion)
                        {
                            resultado = "Cancelado";
                            break;
                        }
                    }
                    // Invoices are reloaded only when something was flagged; otherwise dtFACTURAS
                    // keeps what it held. The first argument is 0 for Articulo69 and 1 for any
                    // other article type.
                    if (dtBOLETINADOS != null && dtBOLETINADOS.Rows.Count > 0)
                    {
                        dtFACTURAS = articuloBal.GetRelatedInvoicesCallBack(CurrentArticle == ArticleType.Articulo69 ? 0 : 1, comboBoxEditOrigen.SelectedIndex, false);
                    }
                    // With nothing flagged, listaRfc is still empty when passed here.
                    dtRFCsInternos = articuloBal.GetListaRFC(listaRfc);
                    // ValidarDatatable means an earlier run already added the tables. The relation
                    // is removed first because DataSet will not remove a table that still takes
                    // part in a relation.
                    if (ValidarDatatable)
                    {
                        if (dsVALIDATIONS.Relations.Contains("Facturas"))
                        {
                            dsVALIDATIONS.Relations.Remove("Facturas");
                        }
                        if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
                        {
                            dsVALIDATIONS.Tables.Remove("RFCInternos");
                        }
                        if (dsVALIDATIONS.Tables.Contains("Facturas"))
                        {
                            dsVALIDATIONS.Tables.Remove("Facturas");
                        }
                        dtRFCsInternos.TableName = "RFCInternos";
                        dsVALIDATIONS.Tables.Add(dtRFCsInternos);
                        dtFACTURAS.TableName = "Facturas";
                        dsVALIDATIONS.Tables.Add(dtFACTURAS);
                    }
                    else
                    {
                        dtRFCsInternos.TableName = "RFCInternos";
                        dsVALIDATIONS.Tables.Add(dtRFCsInternos);
                        dtFACTURAS.TableName = "Facturas";
                        dsVALIDATIONS.Tables.Add(dtFACTURAS);
                        ValidarDatatable = true;
                    }
                    // Parent RFCInternos.RFC, child Facturas.RFC. Passing false creates no
                    // constraints, so invoices whose RFC has no parent row are allowed and the
                    // parent column need not be unique.
                    if (VerRelacion == VerRelacionType.Yes)
                    {
                        DataRelation relacion = new DataRelation("Facturas", dtRFCsInternos.Columns["RFC"], dtFACTURAS.Columns["RFC"], false);
                        dsVALIDATIONS.Relations.Add(relacion);
                    }
                    GuardarBitacoraVerificacion(verificados, encontrados, listaRfc, resultado, "Verificacion");
                    // These lines sit inside the non-empty-origin branch, so an empty origin
                    // leaves the button and VerificacionFinalizada unchanged.
                    bbtnConsultar.Enabled = true;
                    VerificacionFinalizada = true;
                    // The message shows only if Abort raises ThreadAbortException here, which
                    // happens when hilo1 is the thread running this method. On .NET Framework that
                    // exception is raised again at the end of the catch.
                    if (CancelarVerificacion)
                    {
                        try
                        {
                            hilo1.Abort();
                        }
                        catch (ThreadAbortException)
                        {
                            MessageBox.Show("La verificación a sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure shows a single message. Rows already inserted, updated or deleted
                // before the failure stay that way.
                MessageBox.Show("bbtnConsultar_ItemClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks RFCs typed one per line, with one call each and no retry. Clean RFCs are listed
        /// too, marked with mensajeResultOK. Results are published as the RFCExternos table.
        /// </summary>
        private void ValidateIndividualArticulo69B()
        {
            string[] rfcs;
            string rfc;
            int encontrados = 0;
            DataRow fila;
            DataTable dtGrid;
            CLS_Articulo69B_BAL articuloBal;
            int id;
            string listaRfc = string.Empty;
            string resultado = "OK";
            // Invoke runs the unbinding synchronously on the grid's owning thread before the table
            // is rebuilt.
            gridControl2.Invoke(new Action(() => { gridControl2.DataSource = null; }));
            FacturakService servicio;
            Articulo69Bresponse respuesta;
            int verificados;
            DataTable dtEstatus;
            List<string> columnasExtra;
            try
            {
                articuloBal = new CLS_Articulo69B_BAL();
                // Splitting with StringSplitOptions.None keeps empty entries: "A\r\nB\r\n" gives
                // A, B and an empty RFC that is also sent. An empty box gives one empty entry,
                // never a zero-length array.
                rfcs = (string[])textBoxListaEFC.Invoke(new Func<string[]>(() => textBoxListaEFC.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None)));
                servicio = new FacturakService();
                dtGrid = (DataTable)gridControl2.Invoke(new Func<object>(() => gridControl2.DataSource));
                if (dtGrid != null)
                {
                    dtGrid.Clear();
                }
                // Clone copies dtBOLETINADOS's columns but not its rows, so each run gets a new
                // table object. dtBOLETINADOS must not be null here.
                dtBOLETINADOSIndividual = dtBOLETINADOS.Clone();
                if (dtBOLETINADOSIndividual != null)
                {
                    dtBOLETINADOSIndividual.Clear();
                }
                if (rfcs != null && rfcs.Length != 0)
                {
                    Total_A_Verificar = rfcs.Length;
                    verificados = 0;
                    foreach (string rfcLista in rfcs)
                    {
                        verificados++;
                        Total_Encontrado = verificados;
                        rfc = rfcLista;
                        RFC_Activo = rfcLista;
                        // A service exception is not retried here; it leaves the loop for the
                        // catch that writes the log file.
                        respuesta = servicio.ValidateArticulo69BEx(rfc);
                        if (respuesta != null && respuesta.IsArticulo69)
                        {
                            encontrados++;
                            id = articuloBal.ValidarRFC(respuesta.RFC, respuesta.Tipo);
                            // This status lookup also takes the individual origin index.
                            // columnasExtra is the list later used to copy values from the first
                            // status row into the new row.
                            dtEstatus = articuloBal.ValidarEstatusRFC(respuesta.RFC, comboBoxEditorigenindividual.SelectedIndex);
                            columnasExtra = CreateNewColumnsInTable(dtEstatus, dtBOLETINADOSIndividual, true);
                            fila = dtBOLETINADOSIndividual.NewRow();
                            fila["Marcar"] = false;
                            fila["ID"] = id;
                            fila["RFC"] = respuesta.RFC;
                            fila["RazonSocial"] = respuesta.RazonSocial;
                            fila["Tipo"] = respuesta.Tipo;
                            fila["InfoSATpresunto"] = respuesta.InfoSATpresunto;
                            fila["InfoDOFpresunto"] = respuesta.InfoDOFpresunto;
                            fila["InfoDesvirtuaron"] = respuesta.InfoDesvirtuaron;
                            fila["InfoDefinitivo"] = respuesta.InfoDefinitivo;
                            if (respuesta.FechaSATpresunto.Year > 2000)
                            {
                                // The date is turned into text using the current culture, passed
                                // through ValidarFecha, parsed back with Convert.ToDateTime and
                                // then formatted. The result must still parse, or a
                                // FormatException reaches the catch.
                                fila["FechaSATpresunto"] = Convert.ToDateTime(ValidarFecha(respuesta.FechaSATpresunto.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaDOFpresunto.Year > 2000)
                            {
                                fila["FechaDOFpresunto"] = Convert.ToDateTime(ValidarFecha(respuesta.FechaDOFpresunto.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaSATdesvirtuaron.Year > 2000)
                            {
                                fila["FechaSATdesvirtuaron"] = Convert.ToDateTime(ValidarFecha(respuesta.FechaSATdesvirtuaron.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaDOFdesvirtuaron.Year > 2000)
                            {
                                fila["FechaDOFdesvirtuaron"] = Convert.ToDateTime(ValidarFecha(respuesta.FechaDOFdesvirtuaron.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaSATdefinitivo.Year > 2000)
                            {
                                fila["FechaSATdefinitivo"] = Convert.ToDateTime(ValidarFecha(respuesta.FechaSATdefinitivo.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            }
                            if (respuesta.FechaDOFdefinitivo.Year > 2000)
                            {
                                fila["FechaDOFdefinitivo"] = Convert.ToDateTime(ValidarFecha(respuesta.FechaDOFdefinitivo.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            }
                            // These two dates arrive as strings: empty ones are skipped, and
                            // others must parse under the current culture or the catch runs.
                            if (!string.IsNullOrEmpty(respuesta.Fha_Cambio_SAT))
                            {
                                if (Convert.ToDateTime(respuesta.Fha_Cambio_SAT).Year > 2000)
                                {
                                    fila["FechaListaSAT"] = Convert.ToDateTime(ValidarFecha(respuesta.Fha_Cambio_SAT.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                                }
                            }
                            if (!string.IsNullOrEmpty(respuesta.Fha_Cambio_Doc))
                            {
                                if (Convert.ToDateTime(respuesta.Fha_Cambio_Doc).Year > 2000)
                                {
                                    fila["FechaActualizacionLista"] = Convert.ToDateTime(ValidarFecha(respuesta.Fha_Cambio_Doc.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                                }
                            }
                            fila["IsArticulo69"] = respuesta.IsArticulo69;
                            fila["EstatusInvestigacion"] = (dtEstatus != null && dtEstatus.Rows.Count > 0) ? dtEstatus.Rows[0]["EstatusInvestigacion"].ToString() : "";
                            // Origen comes from ValidarOrigenRFC here instead of a source row,
                            // since typed RFCs have none.
                            fila["Origen"] = articuloBal.ValidarOrigenRFC(rfc);
                            // Same quoted list shape, A then B giving 'A','B', used here only for
                            // the log.
                            if (string.IsNullOrEmpty(listaRfc))
                            {
                                listaRfc = "'" + rfc + "'";
                            }
                            else
                            {
                                listaRfc = listaRfc + ",'" + rfc + "'";
                            }
                            if (dtEstatus != null && dtEstatus.Rows.Count > 0)
                            {
                                RowSetValuesFromRow(dtEstatus.Rows[0], fila, columnasExtra);
                            }
                            dtBOLETINADOSIndividual.Rows.Add(fila);
                        }
                        else
                        {
                            fila = dtBOLETINADOSIndividual.NewRow();
                            fila["Marcar"] = false;
                            fila["RFC"] = rfc;
                            fila["Tipo"] = mensajeResultOK;
                            dtBOLETINADOSIndividual.Rows.Add(fila);
                            articuloBal.DeleteByRFC(rfc);
                            // LRFC_TMP is a field not reset in this method, so it keeps growing
                            // across runs: X, then X,Y.
                            if (string.IsNullOrEmpty(LRFC_TMP))
                            {
                                LRFC_TMP = rfc;
                            }
                            else
                            {
                                LRFC_TMP = LRFC_TMP + "," + rfc;
                            }
                        }
                        if (CancelarVerificacion)
                        {
                            resultado = "Cancelado";
                            break;
                        }
                    }
                    // dtBOLETINADOSIndividual also holds clean-RFC rows, so invoices are reloaded
                    // whenever at least one RFC was processed.
                    if (dtBOLETINADOSIndividual != null && dtBOLETINADOSIndividual.Rows.Count > 0)
                    {
                        dtFACTURAS = articuloBal.GetRelatedInvoicesCallBack(CurrentArticle == ArticleType.Articulo69 ? 0 : 1, comboBoxEditorigenindividual.SelectedIndex, false);
                    }
                    // RFCInternos is also removed on repeat runs, leaving RFCExternos and Facturas
                    // as the tables this method puts in dsVALIDATIONS.
                    if (ValidarDatatable)
                    {
                        if (dsVALIDATIONS.Relations.Contains("Facturas"))
                        {
                            dsVALIDATIONS.Relations.Remove("Facturas");
                        }
                        if (dsVALIDATIONS.Tables.Contains("RFCExternos"))
                        {
                            dsVALIDATIONS.Tables.Remove("RFCExternos");
                        }
                        if (dsVALIDATIONS.Tables.Contains("Facturas"))
                        {
                            dsVALIDATIONS.Tables.Remove("Facturas");
                        }
                        if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
                        {
                            dsVALIDATIONS.Tables.Remove("RFCInternos");
                        }
                        dtBOLETINADOSIndividual.TableName = "RFCExternos";
                        dsVALIDATIONS.Tables.Add(dtBOLETINADOSIndividual);
                        dtFACTURAS.TableName = "Facturas";
                        dsVALIDATIONS.Tables.Add(dtFACTURAS);
                    }
                    else
                    {
                        dtBOLETINADOSIndividual.TableName = "RFCExternos";
                        dsVALIDATIONS.Tables.Add(dtBOLETINADOSIndividual);
                        dtFACTURAS.TableName = "Facturas";
                        dsVALIDATIONS.Tables.Add(dtFACTURAS);
                        ValidarDatatable = true;
                    }
                    if (VerRelacion == VerRelacionType.Yes)
                    {
                        DataRelation relacion = new DataRelation("Facturas", dtBOLETINADOSIndividual.Columns["RFC"], dtFACTURAS.Columns["RFC"], false);
                        dsVALIDATIONS.Relations.Add(relacion);
                    }
                    GuardarBitacoraVerificacion(verificados, encontrados, listaRfc, resultado, "Verificacion");
                    // The verification time is shown on a 12-hour clock with an AM/PM designator.
                    labelControlDateVerification.Invoke(new Action(() =>
                    {
                        labelControlDateVerification.Text = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                    }));
                    bbtnConsultar.Enabled = true;
                    VerificacionFinalizada = true;
                    if (CancelarVerificacion)
                    {
                        try
                        {
                            hilo1.Abort();
                        }
                        catch (ThreadAbortException)
                        {
                            MessageBox.Show("La verificación ha sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is written to a one-line log file with the company RFC, user,
                // exception, failing method and the typed RFCs.
                CLS_CompaniaBAL companiaBal = new CLS_CompaniaBAL();
                CLS_CompaniaInfo compania = companiaBal.GetCompaniaInfo();
                string[] rfcsError = textBoxListaEFC.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                string parametros = "";
                // Each entry gets a leading comma and Substring drops the first one: A and B give
                // ",A,B" and then "A,B". An empty box gives "," and then an empty string.
                foreach (string rfcError in rfcsError)
                {
                    parametros = parametros + "," + rfcError;
                }
                parametros = parametros.Substring(1, parametros.Length - 1);
                StringBuilder log = new StringBuilder();
                // FechayHora uses DateTime.Now.Date, so the time part is always midnight.
                log.AppendLine(string.Format("RFCEmpresa: {0}  FechayHora: {1}  Usuario: {2}  Excepcion: {3}   Metodo: WS,{4}   Parametros: RFCs|{5}",
                    compania.Rfc.ToString(),
                    DateTime.Now.Date,
                    SystemInformation.UserName,
                    ex.Message.ToString(),
                    ex.TargetSite.Name.ToString(),
                    parametros));
                // Failures while writing the file are swallowed so they cannot replace the
                // original error.
                try
                {
                    // Month and day are not padded, but hour, minute and second are: month 3, day
                    // 5 at 09:07:04 gives 35_090704 after the year.
                    string nombreArchivo = string.Format("Logws_{0}_{1}{2}{3}_{4}{5}{6}.txt",
                        gUsuario.Iniciales,
                        DateTime.Now.Date.Year,
                        DateTime.Now.Date.Month,
                        DateTime.Now.Date.Day,
                        DateTime.Now.Hour.ToString("D2"),
                        DateTime.Now.Minute.ToString("D2"),
                        DateTime.Now.Second.ToString("D2"));
                    CLS_FileAccess.WriteTextFile(nombreArchivo, log.ToString());
                }
                catch
                {
                }
                // Under automatic start no message is shown; the log file is the only record of
                // the error.
                if (AutoVerify == AutoStart.No)
                {
                    MessageBox.Show("bbtnConsultar_ItemClick: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Deletes stored results, then sends the origin's RFCs to VerificaRFC69B in comma-joined
        /// blocks of up to 1000, adding up its return values. The internal table is rebuilt from
        /// GetListaRFC2 instead of a quoted list.
        /// </summary>
        private void ValidateGeneralArticulo69BByList()
        {
            int verificados = 0;
            int encontrados = 0;
            // MensajeVerificacion and Lista_RFCs are form fields: Lista_RFCs is reset here and is
            // what the log receives, and MensajeVerificacion is replaced by a summary after
            // logging.
            MensajeVerificacion = "OK";
            string bloqueRfc = "";
            DataTable dtOrigen = null;
            Lista_RFCs = string.Empty;
            try
            {
                CLS_Articulo69B_BAL articuloBal = new CLS_Articulo69B_BAL();
                if (comboBoxEditOrigen.EditValue.ToString() != "Todos")
                {
                    dtOrigen = articuloBal.GetSuppliersOrClient(comboBoxEditOrigen.EditValue.ToString());
                }
                else
                {
                    dtOrigen = articuloBal.GetSuppliersAndClient();
                }
                if (dtBOLETINADOS != null)
                {
                    dtBOLETINADOS.Clear();
                }
                if (dtRFCsInternos != null)
                {
                    dtRFCsInternos.Clear();
                }
                if (dtOrigen != null && dtOrigen.Rows.Count > 0)
                {
                    // DeleteRFC runs once, before any block is sent, and only when the origin has
                    // rows.
                    articuloBal.DeleteRFC();
                    Total_A_Verificar = dtOrigen.Rows.Count;
                    int tamanoBloque = 1000;
                    int enBloque = 0;
                    verificados = 0;
                    bloqueRfc = "";
                    Total_A_Verificar = dtOrigen.Rows.Count;
                    foreach (DataRow registro in dtOrigen.Rows)
                    {
                        verificados++;
                        enBloque++;
                        Total_Encontrado = verificados;
                        // An empty block starts with the bare RFC; later RFCs are appended after a
                        // comma, giving A,B,C without quotes.
                        if (bloqueRfc.Trim() == "")
                        {
                            bloqueRfc = registro["RFC"].ToString();
                        }
                        else
                        {
                            bloqueRfc = string.Format("{0},{1}", bloqueRfc, registro["RFC"].ToString());
                        }
                        // With 2500 rows, blocks are sent after rows 1000 and 2000, each time
                        // resetting the counter and the text.
                        if (enBloque == tamanoBloque)
                        {
                            encontrados += VerificaRFC69B(bloqueRfc, dtOrigen);
                            enBloque = 0;
                            bloqueRfc = "";
                        }
                    }
                    // enBloque is reset on reaching 1000, so it is always below 1000 here and the
                    // remaining block (500 RFCs for 2500 rows) is always sent.
                    if (enBloque < tamanoBloque)
                    {
                        encontrados += VerificaRFC69B(bloqueRfc, dtOrigen);
                        enBloque = 0;
                    }
                }
                // Any JustNew value other than No asks GetListaRFC2 for new entries only.
                bool soloNuevos = JustNew != TypeMail.No;
                // Invoices are fetched only when flagged rows exist and the relation view is on;
                // otherwise dtFACTURAS keeps its previous contents.
                if (dtBOLETINADOS != null && dtBOLETINADOS.Rows.Count > 0 && VerRelacion == VerRelacionType.Yes)
                {
                    dtFACTURAS = articuloBal.GetRelatedInvoicesCallBack(CurrentArticle == ArticleType.Articulo69 ? 0 : 1, comboBoxEditOrigen.SelectedIndex, false);
                }
                dtRFCsInternos = articuloBal.GetListaRFC2(soloNuevos);
                FindExtraColumns(dtRFCsInternos);
                if (ValidarDatatable)
                {
                    if (dsVALIDATIONS.Relations.Contains("Facturas"))
                    {
                        dsVALIDATIONS.Relations.Remove("Facturas");
                    }
                    if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
                    {
                        dsVALIDATIONS.Tables.Remove("RFCInternos");
                    }
                    if (dsVALIDATIONS.Tables.Contains("Facturas"))
                    {
                        dsVALIDATIONS.Tables.Remove("Facturas");
                    }
                    dtRFCsInternos.TableName = "RFCInternos";
                    dsVALIDATIONS.Tables.Add(dtRFCsInternos);
                    dtFACTURAS.TableName = "Facturas";
                    dsVALIDATIONS.Tables.Add(dtFACTURAS);
                }
                else
                {
                    // Unlike the other two methods, this first-run path also removes same-named
                    // tables, so Add cannot collide with tables left by another method.
                    if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
                    {
                        dsVALIDATIONS.Tables.Remove("RFCInternos");
                    }
                    if (dsVALIDATIONS.Tables.Contains("Facturas"))
                    {
                        dsVALIDATIONS.Tables.Remove("Facturas");
                    }
                    dtRFCsInternos.TableName = "RFCInternos";
                    dsVALIDATIONS.Tables.Add(dtRFCsInternos);
                    dtFACTURAS.TableName = "Facturas";
                    dsVALIDATIONS.Tables.Add(dtFACTURAS);
                    ValidarDatatable = true;
                }
                if (VerRelacion == VerRelacionType.Yes)
                {
                    DataRelation relacion = new DataRelation("Facturas", dtRFCsInternos.Columns["RFC"], dtFACTURAS.Columns["RFC"], false);
                    dsVALIDATIONS.Relations.Add(relacion);
                }
                GuardarBitacoraVerificacion(verificados, encontrados, Lista_RFCs, MensajeVerificacion, "Verificacion");
                labelControlDateVerification.Invoke(new Action(() =>
                {
                    labelControlDateVerification.Text = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                }));
                // Written after the log call, so the log keeps the earlier value; with 2500 origin
                // rows and 12 internal rows it reads "RFC verificados: 2500", a new line, then
                // "Encontrados: 12".
                MensajeVerificacion = string.Format("RFC verificados: {0}{1}Encontrados: {2}", dtOrigen.Rows.Count, Environment.NewLine, dtRFCsInternos.Rows.Count);
                bbtnConsultar.Enabled = true;
                VerificacionFinalizada = true;
                if (CancelarVerificacion)
                {
                    try
                    {
                        hilo1.Abort();
                    }
                    catch (ThreadAbortException)
                    {
                        MessageBox.Show("La verificación a sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message box is for interactive use only. In automatic mode the error is
                // saved and mailed with the block being processed when it failed, and both flags
                // are set so the run counts as cancelled and finished.
                if (AutoVerify == AutoStart.No)
                {
                    MessageBox.Show("bbtnConsultar_ItemClick: " + ex.Message);
                }
                else
                {
                    SaveLog("ERROR", ex.Message);
                    SendMailError("Ocurrio un error durante la verificación: " + bloqueRfc + CONFIG.ProjectName, ex.Message);
                    CancelarVerificacion = true;
                    VerificacionFinalizada = true;
                }
            }
        }
    }
}
