/*
 * Opens the AuditaNET menu options: data import windows, configuration dialogs, logs, catalogs,
 * OLAP cubes, named reports, and the external Guardata.exe conciliator. Most window launchers read
 * an optional list of string parameters whose first item picks the satellite ("1" for AuditaNET,
 * "0" for Guardata). Later positions, where a form uses them, become integer filters. The finished
 * form goes to the base class's performForm. Catalog options get or create a subset, then hand its
 * Id to CLS_Subset.PerformSubSet with an empty Hashtable. Report options turn a report name into
 * an Id through CLS_ReportBAL, then run it through CLS_Report.
 */
using DevExpress.Utils;
using LORVAVEX.MINETRA;
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Certificados;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Dalnolio;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.PROCNASA.Classes;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : LORVAVEX.MINETRA.Satelites.Guardata.WinForms.CLS_BaseWinFormsExecute
    {

        #region Métodos privados
        #region Facturacion

        /// <summary>
        /// Carga la ventana de CFDs recibidos por correo sin especificar el folio, Generico
        /// </summary>
        private void performComprobantesImportados_Generico(List<string> ParameterList)
        {

            // Any exception thrown while building the form or inside performForm is caught here
            // and shown in a message box, so it never reaches the menu caller.
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC110012 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC110012();
                // Satellite rule: a null list, an empty list or a first item of "1" gives
                // AuditaNET, and "0" gives Guardata. Any other first item, such as "2", sets
                // nothing, so the form keeps its own default satellite.
                if (ParameterList == null)
                {
                    ventana.CurrentSatellite = WinForms.Forms.xANC110012.SatelliteType.AuditaNET;
                }
                else
                {
                    if (ParameterList.Count == 0)
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC110012.SatelliteType.AuditaNET;
                    }
                    else
                    {
                        if (ParameterList[0] == "1")
                        {
                            ventana.CurrentSatellite = WinForms.Forms.xANC110012.SatelliteType.AuditaNET;
                        }
                        else if (ParameterList[0] == "0")
                        {
                            ventana.CurrentSatellite = WinForms.Forms.xANC110012.SatelliteType.Guardata;
                        }
                    }
                }
                // The form is opened only after CurrentSatellite has been set, so the window
                // starts with the chosen satellite.
                this.performForm(ventana);
            }
            catch (Exception ex)
            {
                MessageBox.Show($@"performComprobantesImportados_Generico:{ex.Message}");
            }
        }

        /// <summary>
        /// Carga la ventana de CFDs recibidos por correo sin especificar el folio, Impuestos
        /// </summary>
        private void performComprobantesImportados_Impuestos(List<string> ParameterList)
        {
            try
            {
                // Same satellite rule as the generic loader, applied to a different form type with
                // its own SatelliteType enum. Errors are caught and shown the same way.
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC110013 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC110013();
                if (ParameterList == null)
                {
                    ventana.CurrentSatellite = WinForms.Forms.xANC110013.SatelliteType.AuditaNET;
                }
                else
                {
                    if (ParameterList.Count == 0)
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC110013.SatelliteType.AuditaNET;
                    }
                    else
                    {
                        if (ParameterList[0] == "1")
                        {
                            ventana.CurrentSatellite = WinForms.Forms.xANC110013.SatelliteType.AuditaNET;
                        }
                        else if (ParameterList[0] == "0")
                        {
                            ventana.CurrentSatellite = WinForms.Forms.xANC110013.SatelliteType.Guardata;
                        }
                    }
                }
                this.performForm(ventana);
            }
            catch (Exception ex)
            {
                MessageBox.Show($@"performComprobantesImportados_Generico:{ex.Message}");
            }
        }



        /// <summary>
        /// Carga la ventana de Nominas recibidas por correo
        /// </summary>
        private void performNominasImportadas_Generico(List<string> ParameterList)
        {
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC680010 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC680010();
                // Same outcome as the other loaders, written as a flat else-if chain: null, empty
                // or "1" gives AuditaNet, "0" gives Guardata, and any other value leaves the form
                // default. This form exposes the setting as Satellite/SatelliteId rather than
                // CurrentSatellite.
                if (ParameterList == null)
                {
                    ventana.Satellite = WinForms.Forms.xANC680010.SatelliteId.AuditaNet;
                }
                else
                {
                    if (ParameterList.Count == 0)
                    {
                        ventana.Satellite = WinForms.Forms.xANC680010.SatelliteId.AuditaNet;
                    }
                    else if (ParameterList[0] == "1")
                    {
                        ventana.Satellite = WinForms.Forms.xANC680010.SatelliteId.AuditaNet;
                    }
                    else if (ParameterList[0] == "0")
                    {
                        ventana.Satellite = WinForms.Forms.xANC680010.SatelliteId.Guardata;
                    }

                }
                this.performForm(ventana);
            }
            catch (Exception ex)
            {
                MessageBox.Show($@"performComprobantesImportados_Generico:{ex.Message}");
            }
        }


        /// <summary>
        /// Opens the xANC110112 import window. The null/empty/"1"/"0" satellite rule and the
        /// catch-and-show error handling are the same as in performComprobantesImportados_Generico.
        /// </summary>
        private void performComprobantesImportados_BCI(List<string> ParameterList)
        {
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC110112 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC110112();

                if (ParameterList == null)
                {
                    ventana.CurrentSatellite = WinForms.Forms.xANC110112.SatelliteType.AuditaNET;
                }
                else
                {
                    if (ParameterList.Count == 0)
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC110112.SatelliteType.AuditaNET;
                    }
                    else
                    {
                        if (ParameterList[0] == "1")
                        {
                            ventana.CurrentSatellite = WinForms.Forms.xANC110112.SatelliteType.AuditaNET;
                        }
                        else if (ParameterList[0] == "0")
                        {
                            ventana.CurrentSatellite = WinForms.Forms.xANC110112.SatelliteType.Guardata;
                        }
                    }
                }
                this.performForm(ventana);
            }
            catch (Exception ex)
            {
                MessageBox.Show($@"performComprobantesImportados_Generico:{ex.Message}");
            }
        }



        /// <summary>
        /// Opens the xANC680011 payroll window with the same satellite rule as
        /// performNominasImportadas_Generico. Only the first list item is read, so any date range
        /// is left to the form itself.
        /// </summary>
        private void performNominasImportadas_GenericoXRangoFecha(List<string> m_ParameterList)
        {
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC680011 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC680011();
                if (m_ParameterList == null)
                {
                    ventana.Satellite = WinForms.Forms.xANC680011.SatelliteId.AuditaNet;
                }
                else
                {
                    if (m_ParameterList.Count == 0)
                    {
                        ventana.Satellite = WinForms.Forms.xANC680011.SatelliteId.AuditaNet;
                    }
                    else if (m_ParameterList[0] == "1")
                    {
                        ventana.Satellite = WinForms.Forms.xANC680011.SatelliteId.AuditaNet;
                    }
                    else if (m_ParameterList[0] == "0")
                    {
                        ventana.Satellite = WinForms.Forms.xANC680011.SatelliteId.Guardata;
                    }

                }
                this.performForm(ventana);
            }
            catch (Exception ex)
            {
                MessageBox.Show($@"performComprobantesImportados_Generico:{ex.Message}");
            }
        }



        /// <summary>
        /// Carga la ventana de CFDs recibidos por correo sin especificar el folio
        /// </summary>
        private void performComprobantesImportados2()
        {
            // Takes no parameters, so the xANC110011 window opens with whatever satellite and
            // filters its constructor sets.
            xANC110011 ventana = new xANC110011();
            this.performForm(ventana);
        }

        /// <summary>
        /// Carga la ventana de manejo de archivos XML para la facturacion
        /// </summary>
        private void performComprobantesImportadosV2(List<string> ParameterList)
        {

            // Unlike the loaders above there is no try/catch here. A bad number in the list, for
            // example "abc", raises a FormatException from Convert.ToInt32 and it reaches the
            // caller.
            LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC790010 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC790010();
            // The first item picks the satellite with the same null/empty/"1"/"0" rule; an
            // unrecognised value leaves the form default.
            if (ParameterList == null)
            {
                ventana.CurrentSatellite = WinForms.Forms.xANC790010.SatelliteType.AuditaNET;
            }
            else
            {
                if (ParameterList.Count == 0)
                {
                    ventana.CurrentSatellite = WinForms.Forms.xANC790010.SatelliteType.AuditaNET;
                }
                else
                {
                    if (ParameterList[0] == "1")
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC790010.SatelliteType.AuditaNET;
                    }
                    else if (ParameterList[0] == "0")
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC790010.SatelliteType.Guardata;
                    }
                }
            }

            // Items after the first are positional integers, and each has its own length check so
            // that short lists fall back to 0. For example ["0","7","2"] gives Guardata, Year 7,
            // Month 2, and ReceipType, Origin and Status 0. The null check is repeated because
            // these lines also run when the list is null.
            ventana.Year = ParameterList != null && ParameterList.Count >= 2 ? Convert.ToInt32(ParameterList[1]) : 0;
            ventana.Month = ParameterList != null && ParameterList.Count >= 3 ? Convert.ToInt32(ParameterList[2]) : 0;
            // A list of four items fills ReceipType from index 3; Origin and Status need five and
            // six items.
            ventana.ReceipType = ParameterList != null && ParameterList.Count >= 4 ? Convert.ToInt32(ParameterList[3]) : 0;
            ventana.Origin = ParameterList != null && ParameterList.Count >= 5 ? Convert.ToInt32(ParameterList[4]) : 0;
            ventana.Status = ParameterList != null && ParameterList.Count >= 6 ? Convert.ToInt32(ParameterList[5]) : 0;
            this.performForm(ventana);
        }


        /// <summary>
        /// Carga la ventana de manejo de archivos XML para la facturacion
        /// </summary>
        private void performNominasImportadas(List<string> ParameterList)
        {

            // Payroll variant of the XML window, using the same satellite rule and no error
            // handling.
            LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC800010 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC800010();
            if (ParameterList == null)
            {
                ventana.CurrentSatellite = WinForms.Forms.xANC800010.SatelliteType.AuditaNET;
            }
            else
            {
                if (ParameterList.Count == 0)
                {
                    ventana.CurrentSatellite = WinForms.Forms.xANC800010.SatelliteType.AuditaNET;
                }
                else
                {
                    if (ParameterList[0] == "1")
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC800010.SatelliteType.AuditaNET;
                    }
                    else if (ParameterList[0] == "0")
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC800010.SatelliteType.Guardata;
                    }
                }
            }

            // Positions 1, 2 and 3 fill Anio, MesNumero and VerCancelados, each defaulting to 0
            // when the list is too short. For example ["1","3"] gives AuditaNET, Anio 3, MesNumero
            // 0, VerCancelados 0.
            ventana.Anio = ParameterList != null && ParameterList.Count >= 2 ? Convert.ToInt32(ParameterList[1]) : 0;
            ventana.MesNumero = ParameterList != null && ParameterList.Count >= 3 ? Convert.ToInt32(ParameterList[2]) : 0;
            // VerCancelados is an int, not a bool, so the value is passed as parsed. "1" becomes 1
            // and any other integer stays as given.
            ventana.VerCancelados = ParameterList != null && ParameterList.Count >= 4 ? Convert.ToInt32(ParameterList[3]) : 0;
            this.performForm(ventana);
        }


        private void performComprobantesTraslado(List<string> ParameterList)
        {

            // Transfer-receipt window, with the same satellite rule as the payroll window plus an
            // extra Origen filter.
            LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC800011 ventana = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC800011();
            if (ParameterList == null)
            {
                ventana.CurrentSatellite = WinForms.Forms.xANC800011.SatelliteType.AuditaNET;
            }
            else
            {
                if (ParameterList.Count == 0)
                {
                    ventana.CurrentSatellite = WinForms.Forms.xANC800011.SatelliteType.AuditaNET;
                }
                else
                {
                    if (ParameterList[0] == "1")
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC800011.SatelliteType.AuditaNET;
                    }
                    else if (ParameterList[0] == "0")
                    {
                        ventana.CurrentSatellite = WinForms.Forms.xANC800011.SatelliteType.Guardata;
                    }
                }
            }

            // Position 3 is Origen here, which moves VerCancelados to position 4. A list meant for
            // performNominasImportadas would therefore put its VerCancelados value into Origen.
            ventana.Anio = ParameterList != null && ParameterList.Count >= 2 ? Convert.ToInt32(ParameterList[1]) : 0;
            ventana.MesNumero = ParameterList != null && ParameterList.Count >= 3 ? Convert.ToInt32(ParameterList[2]) : 0;
            ventana.Origen = ParameterList != null && ParameterList.Count >= 4 ? Convert.ToInt32(ParameterList[3]) : 0;
            ventana.VerCancelados = ParameterList != null && ParameterList.Count >= 5 ? Convert.ToInt32(ParameterList[4]) : 0;
            this.performForm(ventana);
        }


        /// <summary>
        /// Abre el configurador de la empresa para eLibro.
        /// </summary>
        private void PerformCompanyConfig()
        {
            // Obtener lista de libros tipo eLibro.
            CLS_BookInfo LibBean = new CLS_BookInfo();
            // The eBook named "eFact_CompanyInfo" is looked up by name to get its Id and current
            // folio. The previous CLS_BookInfo instance is replaced by the result.
            LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book librosDAL = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book();
            LibBean = librosDAL.GetBook("eFact_CompanyInfo");

            using (LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC110014 libro = new LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC110014())
            {
                libro.OnlyOneDocument = true;
                // The dialog is limited to one document of that book.
                libro.BookId = LibBean.Id;
                // The document shown is the one just before the book's current folio; with
                // ActualFolio 5 the dialog opens document 4.
                libro.DocumentNumber = LibBean.ActualFolio - 1;
                // Modal: this method returns only after the user closes the dialog, and the using
                // block then disposes it.
                libro.ShowDialog();
            }
        }

        private void PerformConfigFIEL()
        {
            // Opens the xANCE100010 certificates form modally and returns when it closes.
            Forms.Certificados.xANCE100010 frm = new Forms.Certificados.xANCE100010();
            frm.ShowDialog();
        }

        private void PerformCorreoSellosFiel(List<string> ParameterList)
        {
            // Builds the check settings from the list, then calls CheckAndSendMail once at the
            // end. IsFiel, IsCSD and DiasAvisos must all be set before that call.
            CLS_FielTemporal_BAL fielThread = new CLS_FielTemporal_BAL();
            // With no list, both flags are set to true.
            if (ParameterList == null)
            {
                fielThread.IsFiel = true;
                fielThread.IsCSD = true;
            }
            else
            {
                // Each flag is parsed as Int16 and then converted to bool, so "0" gives false and
                // any other integer ("1", "2") gives true. A non-numeric value throws, and nothing
                // here catches it. With a single item, IsCSD is forced to false.
                if (ParameterList.Count == 1)
                {
                    fielThread.IsFiel = Convert.ToBoolean(Convert.ToInt16(ParameterList[0].ToString()));
                    fielThread.IsCSD = false;
                }
                else
                {
                    // With two or more items, the first sets IsFiel and the second sets IsCSD. An
                    // empty list matches neither branch, so both flags keep the values
                    // CLS_FielTemporal_BAL starts with.
                    if (ParameterList.Count > 1)
                    {
                        fielThread.IsFiel = Convert.ToBoolean(Convert.ToInt16(ParameterList[0].ToString()));
                        fielThread.IsCSD = Convert.ToBoolean(Convert.ToInt16(ParameterList[1].ToString()));
                    }
                }
            }
            // The third item, when present, becomes DiasAvisos; otherwise it is 30. For example
            // ["1","0","15"] gives IsFiel true, IsCSD false, DiasAvisos 15.
            if (ParameterList != null && ParameterList.Count > 2)
            {
                fielThread.DiasAvisos = Convert.ToInt16(ParameterList[2].ToString());
            }
            else
            {
                fielThread.DiasAvisos = 30;
            }
            fielThread.CheckAndSendMail();
        }

        #region Satisfaccion del Clitente

        /// <summary>
        /// Public, unlike the other launchers. A null list shows an information message and opens
        /// nothing.
        /// </summary>
        public void performEstatusProyectos(List<string> ParameterList)
        {
            if (ParameterList != null)
            {
                xANC750010 ventana = new xANC750010();
                // The first item is passed as text in tipoconsulta, with no parsing or validation
                // here.
                ventana.tipoconsulta = ParameterList[0].ToString();
                // Any item containing the substring "AUTOSTART" sets isAuto, wherever it appears
                // in the list. The check is case-sensitive. For example ["3","AUTOSTART"] gives
                // tipoconsulta "3" and isAuto true.
                var matches = ParameterList.FindAll(p => p.Contains("AUTOSTART"));
                if (matches.Count > 0)
                {
                    ventana.isAuto = true;
                }
                performForm(ventana);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region eConfig
        private void performGeneralConfig()
        {
            // Opens the general configuration form through performForm with no parameters.
            LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC130010 wFrm = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC130010();
            this.performForm(wFrm);
        }
        #endregion

        #region eBitacora
        private void performBitacora()
        {
            // Gets or creates the log subset for argument 1 through CLS_Bitacora_BAL.
            // performBitacoraCompany uses CLS_BitacoraBAL with 0.
            CLS_SubsetInfo auditaSubset = new CLS_Bitacora_BAL().GetOrCreateBitacoraSubset(1);

            // Validar si el subset tiene procesos asignados.
            CLS_SubSet subsetBAL = new CLS_SubSet();
            // The process list is loaded from the subset Id only when the returned subset has
            // none. An existing list is kept as returned.
            if (auditaSubset.Processes == null)
            {
                auditaSubset.Processes = subsetBAL.GetSubsetProcessList(auditaSubset.Id);
            }

            CLS_Subset cls_subset = new CLS_Subset();
            // Opens the subset window by Id, with an empty Hashtable and the flag set to true.
            cls_subset.PerformSubSet(auditaSubset.Id, new Hashtable(), true);
        }

        private void performBitacoraCompany()
        {
            // Company log: the same steps as performBitacora, but through CLS_BitacoraBAL with
            // argument 0.
            CLS_SubsetInfo auditaSubset = new CLS_BitacoraBAL().GetOrCreateBitacoraSubset(0);

            // Validar si el subset tiene procesos asignados.
            CLS_SubSet subsetBAL = new CLS_SubSet();
            if (auditaSubset.Processes == null)
            {
                auditaSubset.Processes = subsetBAL.GetSubsetProcessList(auditaSubset.Id);
            }

            CLS_Subset cls_subset = new CLS_Subset();
            cls_subset.PerformSubSet(auditaSubset.Id, new Hashtable(), true);
        }
        #endregion

        #region Gráficas
        /// <summary>
        /// Ejecuta la gráfica configurada por el usuario.
        /// </summary>
        private void performChartForm()
        {
            // Opens the user-configured chart query form with no parameters.
            xANR100011 xfrmConsulta = new xANR100011();
            this.performForm(xfrmConsulta);
        }
        #endregion

        #region Resumen anual de pagos

        /// <summary>
        /// A null list shows an information message instead of opening the window.
        /// </summary>
        private void performResumenAnualPagos(List<string> ParameterList)
        {
            if (ParameterList != null)
            {
                // Abrir la ventana indicada.
                xANR140010 ventana = new xANR140010();
                // Two separate ifs rather than an else chain: "1" sets AuditaNET and "0" sets
                // Guardata. Any other first item leaves the form default before it is opened.
                if (ParameterList[0].ToString() == "1")
                {
                    // AuditaNET
                    ventana.CurrentSatellite = WinForms.Forms.xANR140010.SatelliteType.AuditaNET;
                }
                if (ParameterList[0].ToString() == "0")
                {
                    // Guardata
                    ventana.CurrentSatellite = WinForms.Forms.xANR140010.SatelliteType.Guardata;
                }
                this.performForm(ventana);
            }
            else
            {
                // Mostrar el mensaje con como está programado.
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same flow as performResumenAnualPagos, for the xANR140011 form.
        /// </summary>
        private void performResumenAnualPagos2(List<string> ParameterList)
        {
            if (ParameterList != null)
            {
                // Abrir la ventana indicada.
                xANR140011 ventana = new xANR140011();
                if (ParameterList[0].ToString() == "1")
                {
                    // AuditaNET
                    ventana.CurrentSatellite = WinForms.Forms.xANR140011.SatelliteType.AuditaNET;
                }
                if (ParameterList[0].ToString() == "0")
                {
                    // Guardata
                    ventana.CurrentSatellite = WinForms.Forms.xANR140011.SatelliteType.Guardata;
                }
                this.performForm(ventana);
            }
            else
            {
                // Mostrar el mensaje con como está programado.
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region eConciliador
        /// <summary>
        /// Ejecuta la aplicacion que concilia registros XML y TXT
        /// </summary>
        private void performImportXML(string Sucursal = null)
        {
            // Starts Guardata.exe from the application's startup folder, but with the current
            // directory as its working directory, so relative paths in the child resolve against
            // that directory.
            Process proc = new Process();
            proc.StartInfo.FileName = Application.StartupPath + @"\Guardata.exe";
            // The arguments are login, an empty password (the password goes through the child's
            // environment) and then the mode code GAB, each separated by one space. The trailing
            // space lets the branch (Sucursal) be appended directly as a fourth argument.
            proc.StartInfo.Arguments = QuoteArgument(gUsuario.Login) + " " + QuoteArgument("") + " GAB ";
            // The branch is appended only when it is non-empty. Otherwise the command line ends
            // after the mode code with a trailing space, which the child's argument parser
            // ignores.
            if (!string.IsNullOrEmpty(Sucursal)) proc.StartInfo.Arguments += QuoteArgument(Sucursal);
            // The hidden window style asks for the child to start without a visible window.
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            proc.Start();
            // WaitForExit blocks this thread, and so the calling menu, until Guardata.exe ends.
            // The child's exit code is not read.
            proc.WaitForExit();
        }

        /// <summary>
        /// Ejecuta la aplicacion que concilia registros XML y TXT
        /// </summary>
        private void performImportTXT(string Sucursal = null)
        {
            // Same launch as performImportXML except for the mode code GAV in place of GAB. The
            // login is quoted, an empty quoted argument follows, and the branch is optionally
            // appended.
            Process proc = new Process();
            proc.StartInfo.FileName = Application.StartupPath + @"\Guardata.exe";
            proc.StartInfo.Arguments = QuoteArgument(gUsuario.Login) + " " + QuoteArgument("") + " GAV ";
            if (!string.IsNullOrEmpty(Sucursal)) proc.StartInfo.Arguments += QuoteArgument(Sucursal);
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            proc.Start();
            proc.WaitForExit();
        }

        /// <summary>
        /// Encierra un argumento entre comillas según las reglas de la línea de comandos de Windows.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null and empty both become a pair of quotes, so an empty value still takes its own
            // argument slot instead of vanishing from the command line.
            if (string.IsNullOrEmpty(value)) return "\"\"";
            // Values without whitespace or quotes go through unchanged; "abc" stays abc.
            if (value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0) return value;
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            // Backslashes are counted rather than copied at once, because their meaning depends on
            // what follows them.
            foreach (char c in value)
            {
                // The count keeps growing until a non-backslash character decides how many to
                // write.
                if (c == '\\') { backslashes++; continue; }
                // Before a literal quote, each pending backslash is doubled and one more escapes
                // the quote: a\"b becomes "a\\\"b". Before any other character the backslashes are
                // written as they are: a\b c becomes "a\b c".
                if (c == '"') sb.Append('\\', backslashes * 2 + 1);
                else sb.Append('\\', backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so that they do not escape the closing quote: C:\my
            // dir\ becomes "C:\my dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        #endregion
        /// <summary>
        /// Abre el catálogo de proveedores generado en la importación de comprobantes XML.
        /// </summary>
        private void performSuppliers()
        {
            // The catalog config Id is looked up by the name "eIntegradorProveedores". Only a
            // positive Id opens the dialog.
            CLS_IntegradorConfigBAL eIntegradorConfigBAL = new CLS_IntegradorConfigBAL();
            try
            {
                int idIntegradorCfg = eIntegradorConfigBAL.GetId("eIntegradorProveedores");
                if (idIntegradorCfg > 0)
                {
                    // The dialog is shown modally and disposed when the using block ends.
                    using (LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC860010 eIntegradorForm
                        = new LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC860010())
                    {
                        // Asignar la configuración.
                        eIntegradorForm.CtrL_SeguimientoEmpresas1.idConfigIntegrador = idIntegradorCfg;
                        eIntegradorForm.ShowDialog();
                    }
                }
                else
                {
                    // A zero or negative Id is treated as missing configuration and raised as an
                    // exception.
                    throw new Exception("No se ha encontrado el book.");
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the one just thrown, is rethrown as a new Exception
                // prefixed with "CLS_ MenuOption: ". Only the message text is carried over,
                // without the inner exception or its stack.
                throw new Exception($"CLS_ MenuOption: {ex.Message}");
            }
        }

        /// <summary>
        /// Abre el catálogo de clientes generado en la importación de comprobantes XML.
        /// </summary>
        private void performClients()
        {
            // Same flow as performSuppliers, using the configuration named "eIntegradorClientes".
            CLS_IntegradorConfigBAL eIntegradorConfigBAL = new CLS_IntegradorConfigBAL();
            try
            {
                int idIntegradorCfg = eIntegradorConfigBAL.GetId("eIntegradorClientes");
                if (idIntegradorCfg > 0)
                {
                    using (LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC860010 eIntegradorForm
                        = new LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC860010())
                    {
                        // Asignar la configuración.
                        eIntegradorForm.CtrL_SeguimientoEmpresas1.idConfigIntegrador = idIntegradorCfg;
                        eIntegradorForm.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("No se ha encontrado el book.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"CLS_ MenuOption: {ex.Message}");
            }
        }

        /// <summary>
        /// Abre la base de productos actual.
        /// </summary>
        private void performProducts()
        {
            // Gets or creates the default products subset, then opens it by Id with an empty
            // Hashtable and the flag set to true.
            CLS_SubsetInfo cls_subset = new CLS_AdditionalComponentsBAL.eProduct().GetOrCreateDefaultSubset();
            // Validar si el subset tiene procesos asignados.
            CLS_SubSet cls_subset_bal = new CLS_SubSet();
            // Here the process list is reloaded from the subset Id only when the subset already
            // has one.
            if (cls_subset.Processes != null)
            {
                cls_subset.Processes =
                    cls_subset_bal.GetSubsetProcessList(cls_subset.Id);
            }

            CLS_Subset cls_subset_win = new CLS_Subset();
            cls_subset_win.PerformSubSet(cls_subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Abre la base de productos por proveedor actual.
        /// </summary>
        private void performSupplierProducts()
        {
            // Same steps as performProducts, for the products-by-supplier subset.
            CLS_SubsetInfo cls_subset = new CLS_AdditionalComponentsBAL.eProductSupplier().GetOrCreateDefaultSubset();
            // Validar si el subset tiene procesos asignados.
            CLS_SubSet cls_subset_bal = new CLS_SubSet();
            if (cls_subset.Processes != null)
            {
                cls_subset.Processes =
                    cls_subset_bal.GetSubsetProcessList(cls_subset.Id);
            }

            CLS_Subset cls_subset_win = new CLS_Subset();
            cls_subset_win.PerformSubSet(cls_subset.Id, new Hashtable(), true);
        }

        private void performTrabajadorProducts()
        {
            // Same steps as performProducts, for the products-by-worker subset.
            CLS_SubsetInfo cls_subset = new CLS_AdditionalComponentsBAL.eProductTrabajador().GetOrCreateDefaultSubset();
            // Validar si el subset tiene procesos asignados.
            CLS_SubSet cls_subset_bal = new CLS_SubSet();
            if (cls_subset.Processes != null)
            {
                cls_subset.Processes =
                    cls_subset_bal.GetSubsetProcessList(cls_subset.Id);
            }

            CLS_Subset cls_subset_win = new CLS_Subset();
            cls_subset_win.PerformSubSet(cls_subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Abre la base de Trabajadores actual.
        /// </summary>
        private void performTrabajador()
        {
            // Same steps as performProducts, for the workers subset.
            CLS_SubsetInfo cls_subset = new CLS_AdditionalComponentsBAL.eTrabajador().GetOrCreateDefaultSubset();
            // Validar si el subset tiene procesos asignados.
            CLS_SubSet cls_subset_bal = new CLS_SubSet();
            if (cls_subset.Processes != null)
            {
                cls_subset.Processes =
                    cls_subset_bal.GetSubsetProcessList(cls_subset.Id);
            }

            CLS_Subset cls_subset_win = new CLS_Subset();
            cls_subset_win.PerformSubSet(cls_subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Abre el cubo de informacion de anual de clientes y proveedores.
        /// </summary>
        private void performCube()
        {
            LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube eOLAPCube = new LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube();

            // Obtener el ID del Cubo a través del nombre.
            CLS_OLAPCubeInfo bCubo = new CLS_OLAPCubeInfo();
            // The name is the only search criterion set on the template passed to FindBy.
            bCubo.Name = "ResumenAnualClientSupplier";

            // Buscar en la base de datos los cubos con este nombre.
            List<CLS_OLAPCubeInfo> iList = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_OLAPCube().FindBy(bCubo);
            // A null or empty result opens nothing and shows no message.
            if (iList != null)
            {
                if (iList.Count > 0)
                {
                    foreach (CLS_OLAPCubeInfo row in iList)
                    {
                        // The first match with a positive Id is used. If none has one, bCubo is
                        // still the search template, and its Id is what gets passed on.
                        if (row.Id > 0)
                        {
                            bCubo = row;
                            break;
                        }
                    }

                    // The cube Id is set before PerformOlapCube, which runs the cube using that
                    // Id.
                    eOLAPCube.OlapCubeId = bCubo.Id;
                    eOLAPCube.PerformOlapCube();
                }
            }
        }

        /// <summary>
        /// Abre el cubo de informacion de Productos.
        /// </summary>
        private void performProductsCube()
        {
            // Same lookup as performCube, for the cube named "ResumenAnualProductos".
            LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube eOLAPCube = new LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube();

            // Obtener el ID del Cubo a través del nombre.
            CLS_OLAPCubeInfo bCubo = new CLS_OLAPCubeInfo();
            bCubo.Name = "ResumenAnualProductos";

            // Buscar en la base de datos los cubos con este nombre.
            List<CLS_OLAPCubeInfo> iList = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_OLAPCube().FindBy(bCubo);
            if (iList != null)
            {
                if (iList.Count > 0)
                {
                    foreach (CLS_OLAPCubeInfo row in iList)
                    {
                        if (row.Id > 0)
                        {
                            bCubo = row;
                            break;
                        }
                    }

                    eOLAPCube.OlapCubeId = bCubo.Id;
                    eOLAPCube.PerformOlapCube();
                }
            }
        }

        private void performReportRecibosNominasSAT()
        {
            // Autorizarse.
            CLS_PermissionBAL permisosBAL = new CLS_PermissionBAL();
            // Permissions are read for the current user over AuditaNet. A null result ends the
            // method silently.
            CLS_PERMISOS permisos = permisosBAL.GetUserPermissionsOverAuditaNet();

            if (permisos != null)
            {
                // The report runs only when index 2 of the permission set is true; otherwise a
                // warning message is shown.
                if (permisos[2])
                {
                    performReport("NominasImportadasSAT");
                }
                else
                {
                    MessageBox.Show("No tiene los permisos para visualizar los recibos de nómina.", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Abre el reporte de Clientes 80 - 20.
        /// </summary>
        private void performClientes8020()
        {
            // Runs the report registered under this name through performReport; the other one-line
            // report options below work the same way.
            performReport("GetVentasCliente80-20");
        }

        /// <summary>
        /// Abre el reporte de Proveedores 80 - 20.
        /// </summary>
        private void performProveedores8020()
        {
            performReport("GetComprasProveedor80-20");
        }

        /// <summary>
        /// Open the purchases query.
        /// </summary>
        private void performCompras()
        {
            performReport("GetComprasAnual");
        }

        /// <summary>
        /// Open the sales query.
        /// </summary>
        private void performVentas()
        {
            performReport("GetVentasAnual");
        }

        /// <summary>
        /// Open the products report.
        /// </summary>
        private void performProductosAnual()
        {
            performReport("GetProductosAnual2");
        }

        private void performIngresoVsEgreso()
        {
            // Runs the report named "IngresoVsEgresoAnual" through performReport.
            performReport("IngresoVsEgresoAnual");
        }

        /// <summary>
        /// Abre el reporte de Productos mas vendidos 80 - 20.
        /// </summary>
        private void performVentasProductos()
        {
            performReport("GetVentasProducto80-20");
        }

        /// <summary>
        /// Abre el reporte de Productos más comprados 80 - 20.
        /// </summary>
        private void performComprasProductos()
        {
            performReport("GetComprasProducto80-20");
        }

        /// <summary>
        /// Ejecuta el reporte que se indica en los parámetros.
        /// </summary>
        /// <param name="reportName">El nombre del reporte a ejecutar.</param>
        private void performReport(string reportName)
        {
            // Obtener las variables guardadas.
            string uname = CONFIG.Username;
            // The stored user name and password decide which connection string the report
            // receives.
            string pass = CONFIG.Password;

            // Por default obtiene la conexion se sistema.
            string stringConexion = CONFIG.SystemConnectionString;
            // Only when both are empty is the connection string cleared. If either one has a
            // value, the system connection string is kept.
            if (string.IsNullOrEmpty(uname) && string.IsNullOrEmpty(pass))
            {
                // si no existe nombre y pass, entonces no existe una conexion externa.
                stringConexion = "";
            }

            // Obtener el ReportId del reporte en la base de datos.
            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            // The report Id comes from a lookup by name; bean.Id is then read without a null check
            // on the result.
            CLS_ReportInfo bean = reportBAL.GetReport(reportName);

            CLS_Report eReport = new CLS_Report();
            eReport.connectionString = stringConexion;
            // No criteria are passed, so the report runs with none preset.
            eReport.PerformReport(bean.Id, null);
        }


        private void performComprobante(string id)
        {
            try
            {
                // Obtener el ReportId del reporte en la base de datos.
                CLS_ReportBAL reportBAL = new CLS_ReportBAL();
                // Opens the "GetComprobantesSAT" report filtered to one receipt. The id is passed
                // as the single criterion value.
                CLS_ReportInfo bean = reportBAL.GetReport("GetComprobantesSAT");
                ArrayList CriteriosId = new ArrayList();
                CriteriosId.Add(id);

                CLS_Report eReport = new CLS_Report();
                // Unlike performReport, this always uses the system connection string, whatever
                // the stored credentials are.
                string stringConexion = CONFIG.SystemConnectionString;
                eReport.connectionString = stringConexion;
                eReport.PerformReport(bean.Id, CriteriosId);


            }
            catch (Exception emp)
            {
                // Any failure, including a failed report lookup, is shown as an information
                // message and not rethrown.
                MessageBox.Show(emp.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        #region Oportunidades

        private void performClientSubset(string rfc)
        {
            // The rfc argument is not read here. The default clients subset is opened the same way
            // as the product catalogs, with an empty Hashtable.
            CLS_SubsetInfo cls_subset = new CLS_Clientes_BAL().createDefaultSubset();
            // Validar si el subset tiene procesos asignados.
            CLS_SubSet cls_subset_bal = new CLS_SubSet();
            if (cls_subset.Processes != null)
            {
                cls_subset.Processes =
                    cls_subset_bal.GetSubsetProcessList(cls_subset.Id);
            }

            CLS_Subset cls_subset_win = new CLS_Subset();
            cls_subset_win.PerformSubSet(cls_subset.Id, new Hashtable(), true);
        }
        #endregion
        #endregion
        #endregion
    }
}
