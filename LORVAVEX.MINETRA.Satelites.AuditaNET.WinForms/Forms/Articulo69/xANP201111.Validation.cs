/*
 * Runs the Articulo 69 and 69B RFC checks behind this form and keeps its grids and tables in step
 * with the results. A run loads the flagged list, either for an origin or for the RFCs typed in
 * textBoxListaEFC. It saves or fetches local records through the business classes, places the
 * result tables in dsVALIDATIONS under fixed names (RFCInternos, RFCExternos), logs the run with
 * GuardarBitacoraVerificacion and sets VerificacionFinalizada. CurrentArticle picks the business
 * class, column set, filter items and logged article, so it must be set before these methods run.
 * Status changes, mailed reports, exports and the unattended verifyRFCs pass all read the shared
 * form state: dtBOLETINADOS, dtRFCsInternos, the Total_A_Verificar and Total_Encontrado progress
 * pair and CancelarVerificacion.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using ListView = System.Windows.Forms.ListView;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    public partial class xANP201111 : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Changes the investigation status of the rows ticked in dtRFCsInternos (Marcar true)
        /// after a yes/no prompt, then reloads what the active tab shows. IDs go to the business
        /// class as an unquoted comma list, e.g. rows with ID 4 and 9 give "4,9". Both branches
        /// return early with a notice when nothing is ticked, and any exception ends in one message
        /// box prefixed with the method name, so callers carry on after a failed update.
        /// </summary>
        private void ActualizarEstatus(string Estatus)
        {
            try
            {
                string RFCs = string.Empty;

                string strRFCs = string.Empty;

                string RFC = string.Empty;

                DataRow[] drstRFCsAMarcar;

                // string.Format renders true as "True", so the Select filter becomes "Marcar =
                // True" and matches boolean Marcar values that are set.
                string FiltrarRFCsAsignados = string.Format("Marcar = {0}",true); ;

                drstRFCsAMarcar = dtRFCsInternos.Select(FiltrarRFCsAsignados);

                // The first tab works on the internal list as loaded; the second rebuilds the list
                // from the RFCs typed in textBoxListaEFC after the status change.
                if (xtraTabControl1.SelectedTabPage == xtraTabPage1)
                {
                    if (drstRFCsAMarcar.Length == 0)
                    {
                        MessageBox.Show("No se ha seleccionado ningun RFC para el Estatus [" + Estatus + "].");

                        return;
                    }

                    // The prompt wording follows the count: one row asks about "El RFC
                    // seleccionado", three rows ask about "Los [3] RFCs seleccionados".
                    if (MessageBox.Show("¿Desea Cambiar al Estatus [" + Estatus + "]" +
                         (drstRFCsAMarcar.Length == 1 ? " El " : " Los ")
                         + (drstRFCsAMarcar.Length == 1 ? "RFC seleccionado? " : "[" + drstRFCsAMarcar.Length + "] RFCs seleccionados?")
                        , "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {

                        foreach (DataRow oDataRow in drstRFCsAMarcar)
                        {
                            RFC = oDataRow["ID"].ToString();

                            if (string.IsNullOrEmpty(RFCs))
                            {
                                RFCs = RFC;
                            }
                            else
                            {
                                RFCs = RFCs + "," + RFC;
                            }

                            // Ticks are cleared as each ID is collected, so the same rows are not
                            // picked up again by the next status change.
                            oDataRow["Marcar"] = false;
                        }

                        CLS_Articulo69BAL oArticulo69BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69BAL();

                        CLS_Articulo69B_BAL oArticulo69B_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL();

                        // CurrentArticle decides which business class receives the change; the
                        // other instance is created but not called.
                        if (CurrentArticle == ArticleType.Articulo69)
                            oArticulo69BAL.CambiarEstatusInvestigacion(RFCs, Estatus);
                        else
                            oArticulo69B_BAL.CambiarEstatusInvestigacion(RFCs, Estatus);

                        // The flag is reset before InitData runs; the second-tab branch reads it
                        // to decide whether an old RFCInternos table has to be removed first.
                        ValidarDatatable = false;

                        InitData();
                    }
                }
                else
                {
                    if (drstRFCsAMarcar.Length == 0)
                    {
                        MessageBox.Show("No se ha seleccionado ningun RFC para el Estatus [" + Estatus + "].");

                        return;
                    }

                    if (MessageBox.Show("¿Desea Cambiar al Estatus [" + Estatus + "]" +
                          (drstRFCsAMarcar.Length == 1 ? " El " : " Los ")
                          + (drstRFCsAMarcar.Length == 1 ? "RFC seleccionado? " : "[" + drstRFCsAMarcar.Length + "] RFCs seleccionados?")
                         , "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {

                        //Obtener informacion
                        string[] RFCListOut = textBoxListaEFC.Text.Split(new[] { "\r\n" }, StringSplitOptions.None);

                        // The split above keeps empty entries, so a trailing line break adds '' to
                        // the list. Each single quote is doubled so a value stays one string
                        // literal, e.g. lines AAA and B'B give 'AAA','B''B'.
                        for (int i = 0; i < RFCListOut.Length; i++)
                        {
                            if (string.IsNullOrEmpty(strRFCs))
                            {
                                strRFCs = "'" + RFCListOut[i].Replace("'", "''") + "'";
                            }
                            else
                            {
                                strRFCs = strRFCs + ",'" + RFCListOut[i].Replace("'", "''") + "'";
                            }
                        }

                        // The same ID gathering as the first tab, but ticks are left alone because
                        // dtRFCsInternos is replaced a few steps later.
                        foreach (DataRow oDataRow in drstRFCsAMarcar)
                        {
                            RFC = oDataRow["ID"].ToString();

                            string sRFC = oDataRow["RFC"].ToString();

                            if (string.IsNullOrEmpty(RFCs))
                            {
                                RFCs = RFC;
                            }
                            else
                            {
                                RFCs = RFCs + "," + RFC;
                            }
                        }

                        CLS_Articulo69BAL oArticulo69BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69BAL();

                        CLS_Articulo69B_BAL oArticulo69B_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL();


                        if (CurrentArticle == ArticleType.Articulo69)
                            oArticulo69BAL.CambiarEstatusInvestigacion(RFCs, Estatus);
                        else
                            oArticulo69B_BAL.CambiarEstatusInvestigacion(RFCs, Estatus);


                        // Reloads the table for the typed RFCs, so the grid shows the statuses
                        // just written.
                        if (CurrentArticle == ArticleType.Articulo69)
                            dtRFCsInternos = oArticulo69BAL.GetListaRFC(strRFCs);
                        else
                            dtRFCsInternos = oArticulo69B_BAL.GetListaRFC(strRFCs);

                        // True means an RFCInternos table from an earlier load is still in
                        // dsVALIDATIONS. The Facturas relation goes first because a DataSet will
                        // not remove a table that still takes part in a relation. Remove by name
                        // throws when the table is absent, and Add throws on a duplicate name, so
                        // this flag has to match the set's real contents.
                        if (ValidarDatatable)
                        {
                            if (dsVALIDATIONS.Relations.Contains("Facturas"))
                            {
                                dsVALIDATIONS.Relations.Remove("Facturas");
                            }

                            dsVALIDATIONS.Tables.Remove("RFCInternos");

                            dsVALIDATIONS.Tables.Remove("Facturas");

                            dtRFCsInternos.TableName = "RFCInternos";

                            dsVALIDATIONS.Tables.Add(dtRFCsInternos);
                            
                            ValidarDatatable = true;
                        }
                        else
                        {
                            // With the flag false no RFCInternos table is expected in the set, so
                            // the new one is added directly and the flag records that it is now
                            // present.
                            dtRFCsInternos.TableName = "RFCInternos";

                            dsVALIDATIONS.Tables.Add(dtRFCsInternos);

                            ValidarDatatable = true;
                        }

                        // This binds the table named "RFCInternos", whatever its position in
                        // dsVALIDATIONS after the adds and removes above.
                        gridControl2.DataSource = dsVALIDATIONS.Tables["RFCInternos"];

                        gridControl2.RefreshDataSource();

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ActualizarEstatus: " + ex.Message);          
            }
        }

        /// <summary>
        /// Orders and shows grid columns in both RFCSgridView and gridViewBoletinados, using 12
        /// fields for Articulo 69 and 18 for 69B. VisibleIndex follows array position, so "Marcar"
        /// is 0 and "Adjuntos" is last (11 or 17). Every listed name must exist as a column in both
        /// views. Columns not in the list keep whatever visibility they already had.
        /// </summary>
        private void CargarCamposArticulo69AND69B()
        {
            int Indice = 0;

            string[] FieldsList = { "Marcar", "ID", "RFC", "RazonSocial", "EstatusInvestigacion", "Tipo", "Message", "Persona", "FechaInicial", "FechaPublicacion", "Origen", "Adjuntos" };

            string[] FieldsList2 = { "Marcar", "ID", "RFC", "RazonSocial", "EstatusInvestigacion", "Tipo", "InfoSATpresunto", "InfoDOFpresunto", "InfoDesvirtuaron", "InfoDefinitivo", "FechaSATpresunto", "FechaDOFpresunto", "FechaSATdesvirtuaron", "FechaDOFdesvirtuaron", "FechaSATdefinitivo", "FechaDOFdefinitivo", "Origen", "Adjuntos" };                

            if (CurrentArticle == ArticleType.Articulo69)
            {
             
                foreach (string Field in FieldsList)
                {
                    // Both views get the same index for each field, so the two grids show matching
                    // layouts.
                    this.RFCSgridView.Columns[Field].VisibleIndex = Indice;

                    this.gridViewBoletinados.Columns[Field].VisibleIndex = Indice;
                       
                    gridViewBoletinados.Columns[Field].Visible = true;

                    this.RFCSgridView.Columns[Field].Visible = true;

                    Indice++;
                }
             
            }
            else
            {
                foreach (string Field in FieldsList2)
                {
                    this.RFCSgridView.Columns[Field].VisibleIndex = Indice;

                    this.gridViewBoletinados.Columns[Field].VisibleIndex = Indice;

                    gridViewBoletinados.Columns[Field].Visible = true;

                    this.RFCSgridView.Columns[Field].Visible = true;

                    Indice++;
                }
            }
        }

        /// <summary>
        /// Full Articulo 69 check over the origin chosen in comboBoxEditOrigen. It loads the
        /// flagged list into dtBOLETINADOS, gathers the RFCs marked IsArticulo69 and fetches their
        /// local records into dtRFCsInternos. That table goes into dsVALIDATIONS as RFCInternos;
        /// the run is then logged, bbtnConsultar is re-enabled and VerificacionFinalizada is set.
        /// Only CLS_Articulo69BAL is used, whatever CurrentArticle holds.
        /// </summary>
        private void ValidateGeneralArticulo69()
        {
            int Realizada = 0;

            int Cancelada = 0;
            
            DataTable dtResult = new DataTable();

            CLS_Articulo69BAL oArticulo69BAL;

            string RFCs = string.Empty;

            string Accion = "OK";

            CLS_gMaestraSAT_BAL oGMaestraSateBAL = new CLS_gMaestraSAT_BAL();

            try
            {
                // Existing tables are emptied rather than dropped, so anything bound to them shows
                // zero rows until the new ones arrive.
                if (dtBOLETINADOS != null)
                {
                    dtBOLETINADOS.Clear();
                }

                if (dtRFCsInternos != null)
                {
                    dtRFCsInternos.Clear();
                }

                oArticulo69BAL = new CLS_Articulo69BAL();

                // SelectedIndex is passed as is, which is -1 when nothing is selected in the
                // combo.
                dtBOLETINADOS = oArticulo69BAL.GetBoletinados(comboBoxEditOrigen.SelectedIndex);

                // Total_A_Verificar and Total_Encontrado form a progress pair: Total_Encontrado
                // rises once per row here and is set equal to the total once the loop is done.
                Total_A_Verificar = dtBOLETINADOS.Rows.Count;

                foreach (DataRow oDataRow in dtBOLETINADOS.Rows)
                {
                    Total_Encontrado++;
                    // Only rows flagged IsArticulo69 enter the list, as a quoted comma list: AAA
                    // and BBB give 'AAA','BBB'. With none flagged it stays empty.
                    if (Convert.ToBoolean(oDataRow["IsArticulo69"]))
                    {
                        if (string.IsNullOrEmpty(RFCs))
                        {
                            RFCs = "'" + oDataRow["RFC"].ToString() + "'";
                        }
                        else
                        {
                            RFCs = RFCs + ",'" + oDataRow["RFC"].ToString() + "'";
                        }
                    }
                }

                dtRFCsInternos = oArticulo69BAL.GetListaRFC(RFCs);

                // Removing the old table first keeps Add from throwing on a duplicate table name.
                if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
                {
                    dsVALIDATIONS.Tables.Remove("RFCInternos");
                }

                dtRFCsInternos.TableName = "RFCInternos";

                dsVALIDATIONS.Tables.Add(dtRFCsInternos);

                if (!ValidarDatatable)
                {
                    ValidarDatatable = true;
                }

                Total_Encontrado = Total_A_Verificar;


                // Arguments are positional: Realizada lands in TotalVericacion, Cancelada in
                // CantidadEncontrados, Accion ("OK") in Message and "Verificacion" in Accion. This
                // has to run after dtRFCsInternos is replaced, since the log counts RFCs from that
                // table.
                GuardarBitacoraVerificacion(Realizada, Cancelada, RFCs, Accion, "Verificacion");

                bbtnConsultar.Enabled = true;

                VerificacionFinalizada = true;

                // When cancellation was requested, the worker thread hilo1 is aborted. The notice
                // appears only if the resulting ThreadAbortException is raised here, on the thread
                // running this code.
                if (CancelarVerificacion)
                {
                    try
                    {
                        hilo1.Abort();
                    }
                    catch (ThreadAbortException)
                    {
                        MessageBox.Show("La verificación a sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are shown in a message box and VerificacionFinalizada is left as it
                // was.
                MessageBox.Show("bbtnConsultar_ItemClick: " + ex.Message);
            }




        }

        /// <summary>
        /// Mails a report of the rows in dtRFCsInternos whose EstatusInvestigacion is empty or
        /// null, with the same rows attached as an Excel file. Nothing is sent when SmtpLogin is
        /// empty or equals the fixed address in the check, or when no row matches. The copied
        /// columns and the body template follow CurrentArticle.
        /// </summary>
        private void SendEmailResult()
        {
            try
            {
                CLS_CompaniaBAL cAP = new CLS_CompaniaBAL();

                CompanyInfo = cAP.GetCompaniaInfo();

                CLS_EstuderConfigurationInfo oCLS_EstuderConfigurationInfo = new CLS_EstuderConfigurationInfo();

                CLS_ClientConfiguration oCLS_ClientConfiguration = new CLS_ClientConfiguration();

                // This configuration supplies the SmtpLogin check and the recipients; a second
                // copy read below supplies the server settings.
                oCLS_EstuderConfigurationInfo = oCLS_ClientConfiguration.GetConfig();

                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69BAL oArticulo69BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69BAL();

                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL oArticulo69B_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL();

                if (oCLS_EstuderConfigurationInfo.SmtpLogin != "notificaciones@correo.example" && !string.IsNullOrEmpty(oCLS_EstuderConfigurationInfo.SmtpLogin))
                {
                    CLS_ClientConfiguration Config = new CLS_ClientConfiguration();
                    // Server, port, login, password and SSL for sending all come from this second
                    // configuration object.
                    CLS_EstuderConfigurationInfo CLS_EstuderConfigurationInfo = Config.GetConfig();
                    string body = string.Empty;

                    // The filter treats an empty string and DBNull alike, so rows with no status
                    // are picked either way.
                    DataRow[] RFCsDataRowsArray = dtRFCsInternos.Select("EstatusInvestigacion = '' or EstatusInvestigacion is null");

                    // Columns are added by name only, so each is typed string and the copied
                    // values are stored as text.
                    DataTable DataTabletmp = new DataTable();

                    // The Articulo 69 copy keeps 12 columns, including Message, Persona and its
                    // two dates. The 69B copy keeps 18, with the SAT and DOF info fields and date
                    // pairs in their place.
                    if (CurrentArticle == ArticleType.Articulo69)
                    {
                        DataTabletmp.Columns.Add("ID");

                        DataTabletmp.Columns.Add("RFC");

                        DataTabletmp.Columns.Add("RazonSocial");

                        DataTabletmp.Columns.Add("Tipo");

                        DataTabletmp.Columns.Add("IsArticulo69");

                        DataTabletmp.Columns.Add("EstatusInvestigacion");

                        DataTabletmp.Columns.Add("Message");

                        DataTabletmp.Columns.Add("Persona");

                        DataTabletmp.Columns.Add("FechaInicial");

                        DataTabletmp.Columns.Add("FechaPublicacion");

                        DataTabletmp.Columns.Add("Origen");

                        DataTabletmp.Columns.Add("Marcar");

                        if (RFCsDataRowsArray != null && RFCsDataRowsArray.Length > 0)
                        {
                            foreach (DataRow oDataRow in RFCsDataRowsArray)
                            {
                                DataRow newRow = DataTabletmp.NewRow();

                                newRow["ID"] = oDataRow["ID"];

                                newRow["RFC"] = oDataRow["RFC"];

                                newRow["RazonSocial"] = oDataRow["RazonSocial"];

                                newRow["Tipo"] = oDataRow["Tipo"];

                                newRow["IsArticulo69"] = oDataRow["IsArticulo69"];

                                newRow["EstatusInvestigacion"] = oDataRow["EstatusInvestigacion"];

                                newRow["Message"] = oDataRow["Message"];

                                newRow["Persona"] = oDataRow["Persona"];

                                newRow["FechaInicial"] = oDataRow["FechaInicial"];

                                newRow["FechaPublicacion"] = oDataRow["FechaPublicacion"];

                                newRow["Origen"] = oDataRow["Origen"];

                                newRow["Marcar"] = oDataRow["Marcar"];

                                DataTabletmp.Rows.Add(newRow);
                            }
                        }
                    }
                    else
                    {
                        DataTabletmp.Columns.Add("ID");

                        DataTabletmp.Columns.Add("RFC");

                        DataTabletmp.Columns.Add("RazonSocial");

                        DataTabletmp.Columns.Add("Tipo");

                        DataTabletmp.Columns.Add("InfoSATpresunto");

                        DataTabletmp.Columns.Add("InfoDOFpresunto");

                        DataTabletmp.Columns.Add("InfoDesvirtuaron");

                        DataTabletmp.Columns.Add("InfoDefinitivo");

                        DataTabletmp.Columns.Add("FechaSATpresunto");

                        DataTabletmp.Columns.Add("FechaDOFpresunto");

                        DataTabletmp.Columns.Add("FechaSATdesvirtuaron");

                        DataTabletmp.Columns.Add("FechaDOFdesvirtuaron");

                        DataTabletmp.Columns.Add("FechaSATdefinitivo");

                        DataTabletmp.Columns.Add("FechaDOFdefinitivo");

                        DataTabletmp.Columns.Add("IsArticulo69");

                        DataTabletmp.Columns.Add("EstatusInvestigacion");

                       
                        DataTabletmp.Columns.Add("Origen");

                        DataTabletmp.Columns.Add("Marcar");
               

                        if (RFCsDataRowsArray != null && RFCsDataRowsArray.Length > 0)
                        {
                            foreach (DataRow oDataRow in RFCsDataRowsArray)
                            {
                                DataRow newRow = DataTabletmp.NewRow();

                                newRow["ID"] = oDataRow["ID"];

                                newRow["RFC"] = oDataRow["RFC"];

                                newRow["RazonSocial"] = oDataRow["RazonSocial"];

                                newRow["Tipo"] = oDataRow["Tipo"];

                                newRow["InfoSATpresunto"] = oDataRow["InfoSATpresunto"];

                                newRow["InfoDOFpresunto"] = oDataRow["InfoDOFpresunto"];

                                newRow["InfoDesvirtuaron"] = oDataRow["InfoDesvirtuaron"];

                                newRow["InfoDefinitivo"] = oDataRow["InfoDefinitivo"];

                                newRow["FechaSATpresunto"] = oDataRow["FechaSATpresunto"];

                                newRow["FechaDOFpresunto"] = oDataRow["FechaDOFpresunto"];

                                newRow["FechaSATdesvirtuaron"] = oDataRow["FechaSATdesvirtuaron"];

                                newRow["FechaDOFdesvirtuaron"] = oDataRow["FechaDOFdesvirtuaron"];

                                newRow["FechaSATdefinitivo"] = oDataRow["FechaSATdefinitivo"];

                                newRow["FechaDOFdefinitivo"] = oDataRow["FechaDOFdefinitivo"];

                                newRow["IsArticulo69"] = oDataRow["IsArticulo69"];

                                newRow["EstatusInvestigacion"] = oDataRow["EstatusInvestigacion"];
                                
                                newRow["Origen"] = oDataRow["Origen"];

                                newRow["Marcar"] = oDataRow["Marcar"];

                                DataTabletmp.Rows.Add(newRow);
                            }
                        }
                    }

                    // Only a non-empty table leads to a mail; otherwise the method ends without
                    // sending or writing a file.
                    if (DataTabletmp != null && DataTabletmp.Rows.Count > 0)
                    {
                        body = CurrentArticle == ArticleType.Articulo69 ? oArticulo69BAL.GetPlantillaArticulo69(DataTabletmp) : oArticulo69B_BAL.GetPlantillaArticulo69B(DataTabletmp);

                        string Asunto = CurrentArticle == ArticleType.Articulo69 ? "Reporte de Estados de RFCs bajo el Articulo 69" : "Reporte de Estados de RFCs bajo el Articulo 69B";

                        // The file goes in a Temp folder under the process's current directory.
                        // Its name is the company RFC, an underscore, then year, month, day, hour,
                        // minute and second joined as plain integers with no padding or
                        // separators, so hour 9 and minute 5 contribute "95".
                        string FileName = Environment.CurrentDirectory + "\\Temp\\" + CompanyInfo.Rfc
                               + "_" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day
                               + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + ".xls";

                        CLS_Excel.Save2ExcelFile(DataTabletmp, FileName);

                        List<string> FileList = new List<string>();

                        FileList.Add(FileName);

                        List<string> Sendto = new List<string>();

                        // AdministratorEmail may hold several addresses separated by ';', each
                        // added as a recipient; with none set the mail goes to the SmtpLogin
                        // address instead.
                        if (!string.IsNullOrEmpty(oCLS_EstuderConfigurationInfo.AdministratorEmail.ToString()))
                        {
                            foreach (string s in oCLS_EstuderConfigurationInfo.AdministratorEmail.ToString().Split(new[] { ';' }))
                            {
                                Sendto.Add(s);
                            }
                        }
                        else
                        {
                            Sendto.Add(oCLS_EstuderConfigurationInfo.SmtpLogin.ToString());
                        }

                        // SmtpLogin serves as both the login and the sender address, and Asunto is
                        // passed in two positions.
                        CLS_Email.SendEmailMessage(CLS_EstuderConfigurationInfo.SmtpServer,
                            CLS_EstuderConfigurationInfo.SmtpPort,
                            CLS_EstuderConfigurationInfo.SmtpLogin,
                            CLS_EstuderConfigurationInfo.SmtpPass,
                            CLS_EstuderConfigurationInfo.SmtpLogin,
                            Asunto,
                            Sendto, Asunto, body, false, true, FileList, 
                            CLS_EstuderConfigurationInfo.SmtpSSL);
                        // The temp file is removed after sending; a failed delete is ignored so it
                        // cannot turn a sent mail into an error.
                        try
                        {
                            if (File.Exists(FileName))
                            {
                                File.Delete(FileName);
                            }
                        }
                        catch
                        {}
                    }

                }
            }
            catch (Exception ex)
            {
                // Only the message travels up, prefixed with the method name; the original
                // exception is not attached, and the caller has to catch this one.
                throw new Exception("SendEmailResult: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Checks the RFCs typed in textBoxListaEFC. It saves or updates local records for those
        /// flagged under Articulo 69, deletes the rest, and shows the result as "RFCExternos". Any
        /// failure shows its message and marks the run finished, so the timer closes the wait
        /// form.
        /// </summary>
        private void ValidateIndividualArticulo69()
        {
            int Cancelada = 0;

            DataTable dtResult = new DataTable();

            DataTable dtOldData;

            CLS_Articulo69BAL oArticulo69BAL;

            string strRFCs = string.Empty;

            string RFCDBName = string.Empty;

            string Accion = "OK";
            try
            {
                oArticulo69BAL = new CLS_Articulo69BAL();

                // RemoveEmptyEntries drops blank lines, so lines AAA, an empty line and B'B become
                // 'AAA','B''B', with single quotes doubled.
                string[] RFCListOut = textBoxListaEFC.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in RFCListOut)
                {
                    if (string.IsNullOrEmpty(RFCDBName))
                    {
                        RFCDBName += string.Format("'{0}'", s.Replace("'", "''"));
                    }
                    else
                    {
                        RFCDBName += string.Format(",'{0}'", s.Replace("'", "''"));
                    }
                }

                // gridControl2's source is cast to DataTable; a source of another type throws here
                // and ends in the catch below.
                dtOldData = (DataTable)gridControl2.DataSource;

                // Clone copies only the schema, so dtBOLETINADOS must already be loaded. If it is
                // null, the exception ends in the catch at the bottom, which shows its message.
                dtBOLETINADOSIndividual = dtBOLETINADOS.Clone();

                // Clearing the old source empties the grid before the new results come in.
                if (dtOldData != null)
                {
                    dtOldData.Clear();
                }

                if (dtBOLETINADOSIndividual != null)
                {
                    dtBOLETINADOSIndividual.Clear();
                }

                // With no non-empty lines typed, this block is skipped, and neither the counters
                // nor VerificacionFinalizada change.
                if (!string.IsNullOrEmpty(RFCDBName))
                {
                    // Entries are counted by commas, so 'AAA','BBB' gives a total of 2.
                    Total_A_Verificar = RFCDBName.Split(new[] { ',' }).Length;
                  
                    int Fallidos = 0;

                    // The lookup result for the typed RFCs replaces the empty clone made above.
                    dtBOLETINADOSIndividual = oArticulo69BAL.GetBoletinadosRFC(RFCDBName);

                    foreach (DataRow oDataRow in dtBOLETINADOSIndividual.Rows)
                    {
                        Total_Encontrado++;

                        // Flagged rows are written locally and unflagged ones are deleted by RFC.
                        // An ID of 0 means the row came back without a local ID, so ValidarRFC
                        // looks one up by RFC and Tipo and stores it in the row. If it is still 0
                        // the row is inserted, otherwise updated.
                        if (Convert.ToBoolean(oDataRow["IsArticulo69"]))
                        {
                            //VERIFICAR SI EL RFC EXISTE PARA HACER UN INSERT O UPDATE, Y ACTUALIZAR TABLA DE BOLETINADOS CON EL CAMBIO QUE SE HIZO
                            if (Convert.ToInt32(oDataRow["ID"]) == 0)
                            {
                                oDataRow["ID"] = oArticulo69BAL.ValidarRFC(oDataRow["RFC"].ToString(), oDataRow["Tipo"].ToString());

                                if (Convert.ToInt32(oDataRow["ID"]) == 0)
                                {
                                    oArticulo69BAL.Insertar(oDataRow);
                                }
                                else
                                {
                                    oArticulo69BAL.Update(oDataRow);
                                }
                            }
                            else
                            {
                                oArticulo69BAL.Update(oDataRow);
                            }

                            // Only flagged RFCs enter strRFCs, which later feeds the log's
                            // supplier and client counts.
                            if (string.IsNullOrEmpty(strRFCs))
                            {
                                strRFCs = "'" + oDataRow["RFC"].ToString() + "'";
                            }
                            else
                            {
                                strRFCs = strRFCs + ",'" + oDataRow["RFC"].ToString() + "'";
                            }
                        }
                        else
                        {
                            oArticulo69BAL.DeleteByRFC(oDataRow["RFC"].ToString());
                        }
                    }

                    // Cancellation only changes the logged action to "Cancelado"; by this point
                    // every row has already been processed.
                    if (CancelarVerificacion)
                    {
                        Accion = "Cancelado";
                    }


                    // RFCExternos is replaced the same way RFCInternos is, so Add never meets a
                    // table with the same name.
                    if (dsVALIDATIONS.Tables.Contains("RFCExternos"))
                    {
                        dsVALIDATIONS.Tables.Remove("RFCExternos");
                    }

                    dtBOLETINADOSIndividual.TableName = "RFCExternos";

                    dsVALIDATIONS.Tables.Add(dtBOLETINADOSIndividual);

                    if (ValidarDatatable)
                    {
                        ValidarDatatable = true;
                    }

                    // Fallidos and Cancelada are still 0 here and go in as TotalVericacion and
                    // CantidadEncontrados. The supplier and client counts are taken from
                    // dtRFCsInternos, not from this table.
                    GuardarBitacoraVerificacion(Fallidos, Cancelada, strRFCs, Accion, "Verificacion");

                    Total_Encontrado = Total_A_Verificar;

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
                            MessageBox.Show("La verificación a sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A ThreadAbortException from the cancel path is passed over without a message;
                // the runtime raises it again when the catch block ends.
                if (!(ex is ThreadAbortException))
                {
                    Total_Encontrado = Total_A_Verificar;
                    VerificacionFinalizada = true;
                    MessageBox.Show("ValidateIndividualArticulo69: " + ex.Message);
                }
            }

        }

        private void CargarComboFiltros()
        {
            if (CurrentArticle == ArticleType.Articulo69)
            {
                TipoFiltrocomboBoxEdit.Properties.Items.Add("Todos");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaInicial");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaPublicacion");

                comboBoxEditTipoIndividual.Properties.Items.Add("Todos");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaInicial");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaPublicacion");
            }
            else
            {
                TipoFiltrocomboBoxEdit.Properties.Items.Add("Todos");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaSATPresunto");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaDOFpresunto");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaSATdesvirtuaron");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaDOFdesvirtuaron");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaSATdefinitivo");

                TipoFiltrocomboBoxEdit.Properties.Items.Add("FechaDOFdefinitivo");

                comboBoxEditTipoIndividual.Properties.Items.Add("Todos");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaSATPresunto");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaDOFpresunto");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaSATdesvirtuaron");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaDOFdesvirtuaron");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaSATdefinitivo");

                comboBoxEditTipoIndividual.Properties.Items.Add("FechaDOFdefinitivo");
            }
        }

        /// <summary>
        /// Exports a master grid with its detail view to .xls. Both views get the same settings: no
        /// footer or print styles, width per AutoSize, and every detail and group expanded, so the
        /// WYSIWYG file holds all nested rows. With OpenFile true, the file is then handed to
        /// Process.Start, which opens it with its associated program, and a completion notice
        /// follows.
        /// </summary>
        private void ExportToExcel(string FileName, GridView DataView, GridView DataViewDetail, DevExpress.XtraGrid.GridControl GridC, bool AutoSize, bool OpenFile = true)
        {
            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.UsePrintStyles = false;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;

            DataViewDetail.OptionsPrint.PrintFooter = false;
            DataViewDetail.OptionsPrint.UsePrintStyles = false;
            DataViewDetail.OptionsPrint.AutoWidth = AutoSize;
            DataViewDetail.OptionsPrint.ExpandAllDetails = true;
            DataViewDetail.OptionsPrint.ExpandAllGroups = true;
            DataViewDetail.OptionsBehavior.AutoPopulateColumns = true;
            DataViewDetail.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;

            GridC.ExportToXls(FileName, new DevExpress.XtraPrinting.XlsExportOptionsEx()
            {
                ExportType = DevExpress.Export.ExportType.WYSIWYG
            });

            if (OpenFile)
            {


                Process.Start(FileName);

                MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Single-view export to .xlsx, with cell values written as text. The extension check is
        /// exact and case-sensitive, so a name ending in ".XLSX" or ".xls" writes nothing and the
        /// method returns quietly. The file is never opened here.
        /// </summary>
        private void ExportToExcel(string FileName, GridView DataView, DevExpress.XtraGrid.GridControl GridC, bool AutoSize)
        {
            FileInfo fileinfo = new FileInfo(FileName);

            var Extension = fileinfo.Extension;

            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.UsePrintStyles = false;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;

            DevExpress.XtraPrinting.XlsxExportOptions option = new DevExpress.XtraPrinting.XlsxExportOptions(DevExpress.XtraPrinting.TextExportMode.Text);

            option.ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile;

            if (Extension == ".xlsx")
            {
                GridC.ExportToXlsx(FileName, option);
            }
        }

        /// <summary>
        /// Writes one verification history record, tagged "69" or "69B" by CurrentArticle, with
        /// supplier and client counts taken from dtRFCsInternos. Failures are shown in a message
        /// box and not rethrown.
        /// </summary>
        private void GuardarBitacoraVerificacion(int TotalVericacion, int CantidadEncontrados, string RFCs, string mensaje, string Acccion)
        {
            try
            {
                CLS_HistorialVerificacionArticulo69Info oHistorialVerificacionArticulo69Info = new CLS_HistorialVerificacionArticulo69Info();

                // The timestamp goes through a string with whole seconds and is parsed back, which
                // drops any fractional seconds.
                string Now = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");

                oHistorialVerificacionArticulo69Info.FechaVerificacion = Convert.ToDateTime(Now);

                oHistorialVerificacionArticulo69Info.CantidadEncontrados = CantidadEncontrados;

                oHistorialVerificacionArticulo69Info.TotalVericacion = TotalVericacion;

                oHistorialVerificacionArticulo69Info.Message = mensaje;

                oHistorialVerificacionArticulo69Info.Accion = Acccion;

                // An empty list becomes "''", so the filter reads "RFC in ('')", stays valid and
                // matches no row.
                if (string.IsNullOrEmpty(RFCs))
                {
                    RFCs = "''";
                }

                if (CurrentArticle == ArticleType.Articulo69)
                {
                    oHistorialVerificacionArticulo69Info.Articulo = "69";
                }
                else
                {
                    oHistorialVerificacionArticulo69Info.Articulo = "69B";
                }

                object sumObject;

                // With RFCs 'AAA','BBB', where AAA is a Proveedores row and BBB a Clientes row,
                // this count and the Clientes count below are each 1.
                sumObject = dtRFCsInternos.Compute("count(RFC)", string.Format("Origen = 'Proveedores' and RFC in ({0})", RFCs));

                // Compute can return DBNull, in which case 0 is stored.
                if (sumObject != null && sumObject != DBNull.Value)
                {
                    oHistorialVerificacionArticulo69Info.CantidadRFCProveedores = Convert.ToInt32(sumObject);
                }
                else
                {
                    oHistorialVerificacionArticulo69Info.CantidadRFCProveedores = 0;
                }

                sumObject = dtRFCsInternos.Compute("count(RFC)", string.Format("Origen = 'Clientes' and RFC in ({0})", RFCs));

                if (sumObject != null && sumObject != DBNull.Value)
                {
                    oHistorialVerificacionArticulo69Info.CantidadRFCClientes = Convert.ToInt32(sumObject);
                }
                else
                {
                    oHistorialVerificacionArticulo69Info.CantidadRFCClientes = 0;
                }

                CLS_HistorialVerificacionArticulo69BAL oHistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();

                oHistorialVerificacionArticulo69BAL.Save(oHistorialVerificacionArticulo69Info);
            }
            catch (Exception ex)
            {
                MessageBox.Show("GuardarBitacoraVerificacion: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the timestamp of the latest history record for the current article in
        /// labelControlDateVerification; with no record the label keeps its text.
        /// </summary>
        private void getDateVerification()
        {
            CLS_HistorialVerificacionArticulo69Info oHistorialVerificacionArticulo69Info = new CLS_HistorialVerificacionArticulo69Info();

            CLS_HistorialVerificacionArticulo69BAL oHistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();

            string Articulo = string.Empty;

            if (CurrentArticle == ArticleType.Articulo69)
            {
                Articulo = "69";
            }
            else
            {
                Articulo = "69B";
            }

            oHistorialVerificacionArticulo69Info = oHistorialVerificacionArticulo69BAL.GetLasHistorial(Articulo);

            if (oHistorialVerificacionArticulo69Info != null)
            {
                labelControlDateVerification.Text = oHistorialVerificacionArticulo69Info.FechaVerificacion.ToString();
            }
        }

        /// <summary>
        /// Unattended run, active only when AutoVerify is Yes. Checks Articulo 69 and then 69B,
        /// shows a tray notice after each, then closes the form.
        /// </summary>
        public void verifyRFCs()
        {
            if (AutoVerify == AutoStart.Yes)
            {
                // The tray icon is made from the Search resource bitmap through its icon handle.
                Image image = new Bitmap(Resources.Search);
                Icon iconFromImage = Icon.FromHandle(((Bitmap)image).GetHicon());

                try
                {
                    getNotifyIcon(iconFromImage, CurrentArticle.ToString(), CurrentArticle.ToString(), "Iniciando proceso: Verificar RFC.", ToolTipIcon.Info, 3000);

                    // CurrentArticle is set before each pass because the log record and other
                    // members read it to tell "69" from "69B".
                    for (int i = 0; i < 2; i++)
                    {
                        if (i == 0)
                        {
                            CurrentArticle = ArticleType.Articulo69;

                            ValidateGeneralArticulo69();
                        }

                        if (i == 1)
                        {
                            CurrentArticle = ArticleType.Articulo69B;

                            ValidateGeneralArticulo69B();
                        }

                        // The notice reflects VerificacionFinalizada as the pass left it.
                        if (VerificacionFinalizada)
                        {
                            getNotifyIcon(iconFromImage, CurrentArticle.ToString(), CurrentArticle.ToString(), "Proceso completo: Verificar RFCs.", ToolTipIcon.Info, 3000);
                        }
                        else
                        {
                            getNotifyIcon(iconFromImage, CurrentArticle.ToString(), CurrentArticle.ToString(), "La verificación de RFCs no terminó correctamente.", ToolTipIcon.Warning, 3000);
                        }
                    }

                    // The form closes after both passes and after an error alike, so the automatic
                    // run leaves no window open.
                    this.Close();
                }
                catch (Exception ex)
                {
                    getNotifyIcon(iconFromImage, CurrentArticle.ToString(), CurrentArticle.ToString(), string.Format("verifyRFCs: {0}", ex.Message), ToolTipIcon.Error, 3000);

                    this.Close();
                }
            }
        }

     
    }
}
