/*
 * Opens the AuditaNET screens, reports and tools from string parameter lists, mostly for screens
 * that can serve either AuditaNET or Guardata. Handlers with a satellite choice read the first
 * parameter ("1" or "0") to pick the satellite, then show the form through the inherited
 * performForm or ShowDialog. Reports are looked up by name with CLS_ReportBAL and run by
 * CLS_Report, either on screen or exported to PDF. Subset and OLAP views are fetched or created
 * first and then shown by id. The import handlers start Guardata.exe and wait for it to exit.
 * Global values in CONFIG and gUsuario supply the login and connection data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.WinForms.eBook.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.PROCNASA.Classes.Constants;
using System.Data.Common;
using LORVAVEX.MINETRA.CoreFoundation.SQL;
using DevExpress.XtraGrid;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.CoreFoundation.eBook.Configuracion;
using LORVAVEX.MINETRA.CoreFoundation.eBook.Configuracion.Context;
using LORVAVEX.MINETRA.CoreFoundation.eBook.Configuracion.Menu;
using LORVAVEX.PROCNASA.CONFIG;
using LORVAVEX.PROCNASA.CONFIG.MenuItemOptions;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.Plugins;
using LORVAVEX.MINETRA.CoreFoundation.eBook.Plugins;
using LORVAVEX.MINETRA.CoreFoundation.eBook.Plugins.CLS;
using LORVAVEX.MINETRA.CoreFoundation.eFact.Plugin;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.Filters;
using LORVAVEX.PROCNASA.Utils;
using System.IO.Compression;
using System.IO;
using System.Linq;
using LORVAVEX.PROCNASA.Classes.Procedures;
using LORVAVEX.PROCNASA.Classes.Procedures.Impl;
using LORVAVEX.MINETRA.CoreFoundation.pNote.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Guardata.WinForms;
using LORVAVEX.PROCNASA.Layer;
using System.Xml.Schema;
using System.Xml.XPath;
using LORVAVEX.MINETRA.CoreFoundation.EntityObjects.Constants;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Certificados;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Dalnolio;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper;

    public partial class CLS_Execute : LORVAVEX.MINETRA.Satelites.Guardata.WinForms.CLS_BaseWinFormsExecute 
    {		
		#region ComprobantesImportadosGenerico

        /// <summary>
        /// Picks the satellite for the imported-vouchers form from the first parameter, then passes
        /// the form to performForm. A null list, an empty list or a first item of exactly "1"
        /// selects AuditaNET, and "0" selects Guardata. Any other text, such as " 1" or "true",
        /// matches no branch and leaves CurrentSatellite at the form's initial value. performForm
        /// still runs in that case.
        /// </summary>
        private void performComprobantesImportados_Generico(List<string> ParameterList)
        {
            try
            {
                xANC110012 form = new xANC110012();

                // The null and empty checks must come before ParameterList[0] is read, or an empty
                // list would throw ArgumentOutOfRangeException.
                if (ParameterList == null)
                {
                    form.CurrentSatellite = xANC110012.SatelliteType.AuditaNET;
                }
                else if (ParameterList.Count == 0)
                {
                    form.CurrentSatellite = xANC110012.SatelliteType.AuditaNET;
                }
                else if (ParameterList[0] == "1")
                {
                    form.CurrentSatellite = xANC110012.SatelliteType.AuditaNET;
                }
                else if (ParameterList[0] == "0")
                {
                    form.CurrentSatellite = xANC110012.SatelliteType.Guardata;
                }
                this.performForm(form);

            }
            catch (Exception ex)
            {
                // Any exception from building or showing the form is shown in a message box with a
                // fixed prefix and is not rethrown, so the caller continues.
                MessageBox.Show(string.Format("performComprobantesImportados_Generico:{0}", ex.Message));
            }
        }

        #endregion

		#region ComprobantesImportadosImpuestosGenerico

        /// <summary>
        /// Same satellite selection as performComprobantesImportados_Generico, mapped onto the
        /// xANC110013 form's own SatelliteType enum.
        /// </summary>
        private void performComprobantesImportados_Impuestos(List<string> ParameterList)
        {
            try
            {
                xANC110013 form = new xANC110013();

                if (ParameterList == null)
                {
                    form.CurrentSatellite = xANC110013.SatelliteType.AuditaNET;
                }
                else if (ParameterList.Count == 0)
                {
                    form.CurrentSatellite = xANC110013.SatelliteType.AuditaNET;
                }
                else if (ParameterList[0] == "1")
                {
                    form.CurrentSatellite = xANC110013.SatelliteType.AuditaNET;
                }
                else if (ParameterList[0] == "0")
                {
                    form.CurrentSatellite = xANC110013.SatelliteType.Guardata;
                }

                this.performForm(form);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("performComprobantesImportados_Generico:{0}", ex.Message));
            }
        }

        #endregion

		#region NominasImportadasGenerico

        /// <summary>
        /// Same rules for the payroll form, mapped through xANC680010.SatelliteId. Null, empty or
        /// "1" gives AuditaNet, "0" gives Guardata, and anything else leaves Satellite untouched.
        /// </summary>
        private void performNominasImportadas_Generico(List<string> ParameterList)
        {
            try
            {
                xANC680010 form = new xANC680010();

                if (ParameterList == null)
                {
                    form.Satellite = xANC680010.SatelliteId.AuditaNet;
                }
                else if (ParameterList.Count == 0)
                {
                    form.Satellite = xANC680010.SatelliteId.AuditaNet;
                }
                else if (ParameterList[0] == "1")
                {
                    form.Satellite = xANC680010.SatelliteId.AuditaNet;
                }
                else if (ParameterList[0] == "0")
                {
                    form.Satellite = xANC680010.SatelliteId.Guardata;
                }
                this.performForm(form);

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("performComprobantesImportados_Generico:{0}", ex.Message));
            }
        }

        #endregion

		#region NominasImportadasGenerico Por rango de fecha

        /// <summary>
        /// Identical selection for the date-range payroll form xANC680011. The parameter list is
        /// only read, never changed.
        /// </summary>
        private void performNominasImportadas_GenericoXRangoFecha(List<string> m_ParameterList)
        {
            try
            {
                xANC680011 form = new xANC680011();

                if (m_ParameterList == null)
                {
                    form.Satellite = xANC680011.SatelliteId.AuditaNet;
                }
                else if (m_ParameterList.Count == 0)
                {
                    form.Satellite = xANC680011.SatelliteId.AuditaNet;
                }
                else if (m_ParameterList[0] == "1")
                {
                    form.Satellite = xANC680011.SatelliteId.AuditaNet;
                }
                else if (m_ParameterList[0] == "0")
                {
                    form.Satellite = xANC680011.SatelliteId.Guardata;
                }
                this.performForm(form);

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("performComprobantesImportados_Generico:{0}", ex.Message));
            }
        }

        #endregion

		/// <summary>
		/// Opens xANC110011 through performForm without setting any satellite.
		/// </summary>
		private void performComprobantesImportados2()
        {
            this.performForm(new xANC110011());
        }


        /// <summary>
        /// Opens the book named "eFact_CompanyInfo" in a modal xEBC110014 limited to a single
        /// document. The document number is one less than the book's ActualFolio, so a book whose
        /// ActualFolio is 8 opens document 7. The using block disposes the form after the dialog
        /// closes.
        /// </summary>
        private void PerformCompanyConfig()
        {
            CLS_BookInfo Book_Company = new CLS_BookInfo();
            LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book book = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book();
            Book_Company = book.GetBook("eFact_CompanyInfo");
            using (xEBC110014 frm = new xEBC110014())
            {
                frm.OnlyOneDocument = true;
                frm.BookId = Book_Company.Id;
                frm.DocumentNumber = Book_Company.ActualFolio - 1;
                frm.ShowDialog();
            }
        }

        private void PerformConfigFIEL()
        {
            xANCE100010 frm = new xANCE100010();
            frm.ShowDialog();
        }

        /// <summary>
        /// Builds a CLS_FielTemporal_BAL from positional parameters and calls CheckAndSendMail.
        /// Each flag is parsed as a 16-bit integer and then turned into a boolean, so "0" is false
        /// and any other number, such as "1" or "2", is true. Non-numeric text throws
        /// FormatException, which this method does not catch.
        /// </summary>
        private void PerformCorreoSellosFiel(List<string> ParameterList)
        {
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_FielTemporal_BAL Fiel = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_FielTemporal_BAL();
            // A null list checks both kinds. One item sets IsFiel from that item and turns IsCSD
            // off. Two or more items set both flags. An empty list matches no branch, so both
            // flags keep their initial values.
            if (ParameterList == null)
            {
                Fiel.IsFiel = true;
                Fiel.IsCSD = true;
            }
            else if (ParameterList.Count == 1)
            {
                Fiel.IsFiel = Convert.ToBoolean(Convert.ToInt16(ParameterList[0].ToString()));
                Fiel.IsCSD = false;
            }
            else if (ParameterList.Count >1)
            {
                Fiel.IsFiel = Convert.ToBoolean(Convert.ToInt16(ParameterList[0].ToString()));
                Fiel.IsCSD = Convert.ToBoolean(Convert.ToInt16(ParameterList[1].ToString()));
            }

            // Example: ["1","0","15"] gives IsFiel true, IsCSD false and 15 warning days.
            // ["1","1"] gives both flags true and the default of 30 days.
            if (ParameterList != null && ParameterList.Count > 2)
            {
                //la configuracion de la alerta de caducidad es propia del integrador satelite y para un grupo de empresas
                //por la pocaimportancia  en la BD se envia como parametro en los argumentos..
                Fiel.DiasAvisos = Convert.ToInt16(ParameterList[2].ToString());
            }
            else
            {   //de lo contrario se utiliza valor predeterminado.
                Fiel.DiasAvisos = 30;
            }

            Fiel.CheckAndSendMail(); //Revisa caducidad i notifica..
        }
        
        /// <summary>
        /// Opens the project status form only when a parameter list is given. The first item
        /// becomes tipoconsulta, so an empty but non-null list throws ArgumentOutOfRangeException
        /// here, outside any try. A null list shows the missing-parameters message instead.
        /// </summary>
        public void performEstatusProyectos(List<string> ParameterList)
        {
            if (ParameterList != null)
            {

                xANC750010 frm = new xANC750010();
                frm.tipoconsulta = ParameterList[0].ToString();



                // Any item, including the first, that contains the case-sensitive substring
                // "AUTOSTART" sets isAuto. For example, ["X","AUTOSTART"] opens with tipoconsulta
                // "X" and isAuto true.
                if (ParameterList.FindAll(x => x.Contains("AUTOSTART")).Count > 0)
                {
                    frm.isAuto = true;
                }


                this.performForm(frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        
        private void performGeneralConfig()
        {
            this.performForm(new xANC130010());
        }

        /// <summary>
        /// Gets or creates the log subset for argument 1 and shows it with an empty parameter
        /// table. Processes is loaded from the subset id only when the subset arrived without a
        /// process list. PerformSubSet receives only the subset id and the empty Hashtable, so the
        /// list set here is not passed to it.
        /// </summary>
        private void performBitacora()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new CLS_Bitacora_BAL().GetOrCreateBitacoraSubset(1);
            // 2.- Cargar la información del subconjunto
            if (subset.Processes == null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Same flow as performBitacora, but through CLS_BitacoraBAL with argument 0.
        /// </summary>
        private void performBitacoraCompany()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new CLS_BitacoraBAL().GetOrCreateBitacoraSubset(0);
            // 2.- Cargar la información del subconjunto
            if (subset.Processes == null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }


        private void performChartForm()
        {
            this.performForm(new xANR100011());
        }

        /// <summary>
        /// Requires a non-null list. The first item is compared as text with "1" for AuditaNET and
        /// "0" for Guardata, and any other value performs the form without setting
        /// CurrentSatellite. An empty list throws ArgumentOutOfRangeException at the first index.
        /// </summary>
        private void performResumenAnualPagos(List<string> ParameterList)
        {

            if (ParameterList != null)
            {
                xANR140010 frm = new xANR140010();
                if (ParameterList[0].ToString() == "1")
                {
                    frm.CurrentSatellite = xANR140010.SatelliteType.AuditaNET;
                }
                if (ParameterList[0].ToString() == "0")
                {
                    frm.CurrentSatellite = xANR140010.SatelliteType.Guardata;
                }
                this.performForm(frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Same rules as performResumenAnualPagos, applied to the xANR140011 form.
        /// </summary>
        private void performResumenAnualPagos2(List<string> ParameterList)
        {

            if (ParameterList != null)
            {
                xANR140011 frm = new xANR140011();
                if (ParameterList[0].ToString() == "1")
                {
                    frm.CurrentSatellite = xANR140011.SatelliteType.AuditaNET;
                }
                if (ParameterList[0].ToString() == "0")
                {
                    frm.CurrentSatellite = xANR140011.SatelliteType.Guardata;
                }
                this.performForm(frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Runs Guardata.exe from the application folder with the "GAB" token, hidden, and waits
        /// for it to finish. The calling thread stays blocked until that process exits.
        /// </summary>
        private void performImportXML(string Sucursal = null)
        {
            System.Diagnostics.Process Proceso = new System.Diagnostics.Process();

            Proceso.StartInfo.FileName = Application.StartupPath + "\\Guardata.exe";
            // The argument string is the current login, an empty quoted argument, the token, then
            // the branch value if one is given. With login "user1" and branch "02" it reads: user1
            // "" GAB 02. With no branch it ends in a trailing space.
            Proceso.StartInfo.Arguments = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login + " "
                                            + "\"\" "
                                            + "GAB ";
            if (Sucursal != null)
            {
                Proceso.StartInfo.Arguments += Sucursal;
            }

            Proceso.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            // The child runs in this process's current directory, which need not be the startup
            // folder the executable is taken from.
            Proceso.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            Proceso.Start();
            Proceso.WaitForExit();
        }

        /// <summary>
        /// Same launch as performImportXML, but with the "GAV" token. The branch text is appended
        /// unquoted, so a value containing spaces reaches Guardata.exe as several arguments.
        /// </summary>
        private void performImportTXT(string Sucursal = null)
        {
            System.Diagnostics.Process Proceso = new System.Diagnostics.Process();
            Proceso.StartInfo.FileName = Application.StartupPath + "\\Guardata.exe";
            Proceso.StartInfo.Arguments = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login + " "
                                            + "\"\" "
                                            + "GAV ";


            if (Sucursal != null)
            {
                Proceso.StartInfo.Arguments += Sucursal;
            }
            Proceso.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            Proceso.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            Proceso.Start();
            Proceso.WaitForExit();
        }

        /// <summary>
        /// Looks up the integrator configuration id registered under "eIntegradorProveedores" and
        /// shows the tracking dialog bound to that id. Only a positive id opens the dialog; zero or
        /// a negative id throws.
        /// </summary>
        private void performSuppliers()
        {
            CLS_IntegradorConfigBAL config = new CLS_IntegradorConfigBAL();

            try
            {
                int id = config.GetId("eIntegradorProveedores");

                if (id > 0)
                {
                    using (xEBC860010 ventana = new xEBC860010())
                    {
                        ventana.CtrL_SeguimientoEmpresas1.idConfigIntegrador = id;
                        ventana.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("No se ha encontrado el book.");
                }
            }
            catch (Exception err)
            {
                // Every exception, including the not-found one above, is rethrown as a new
                // Exception carrying only the prefixed message, with no inner exception attached.
                // Nothing here shows it to the user.
                throw new Exception(string.Format("CLS_ MenuOption: {0}", err.Message));
            }
        }

        /// <summary>
        /// Same as performSuppliers, keyed by "eIntegradorClientes".
        /// </summary>
        private void performClients()
        {
            CLS_IntegradorConfigBAL config = new CLS_IntegradorConfigBAL();
            try
            {
                int id = config.GetId("eIntegradorClientes");

                if (id > 0)
                {
                    using (xEBC860010 ventana = new xEBC860010())
                    {
                        ventana.CtrL_SeguimientoEmpresas1.idConfigIntegrador = id;

                        ventana.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("No se ha encontrado el book.");
                }
            }
            catch (Exception err)
            {
                throw new Exception(string.Format("CLS_ MenuOption: {0}", err.Message));
            }
        }

        /// <summary>
        /// Gets or creates the default eProduct subset from the Guardata component layer and shows
        /// it by id with an empty parameter table. Here Processes is reloaded from the subset id
        /// only when it is already non-null, the reverse of the check in performBitacora.
        /// </summary>
        private void performProducts()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProduct().GetOrCreateDefaultSubset();
            // 2.- Cargar la información del subconjunto
            if (subset.Processes != null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Same steps for the eProductSupplier default subset.
        /// </summary>
        private void performSupplierProducts()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProductSupplier().GetOrCreateDefaultSubset();
            // 2.- Cargar la información del subconjunto
            if (subset.Processes != null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Same steps for the eProductTrabajador default subset.
        /// </summary>
        private void performTrabajadorProducts()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProductTrabajador().GetOrCreateDefaultSubset();
            // 2.- Cargar la información del subconjunto
            if (subset.Processes != null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Same steps for the eTrabajador default subset.
        /// </summary>
        private void performTrabajador()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eTrabajador().GetOrCreateDefaultSubset();
            // 2.- Cargar la información del subconjunto
            if (subset.Processes != null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Finds the OLAP cube definitions named "ResumenAnualClientSupplier" and opens the first
        /// one whose Id is positive. A null or empty result does nothing. If no entry has a
        /// positive Id, the loop leaves olapCubeInfo as the search template, and that object's Id
        /// is the one assigned to the cube.
        /// </summary>
        private void performCube()
        {
            // 1.- Instanciar la vista del cubo olap.
            LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube cube = new LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube();
            // 2.- Obtenemos la informacion del cubo
            CLS_OLAPCubeInfo olapCubeInfo = new CLS_OLAPCubeInfo();
            olapCubeInfo.Name = "ResumenAnualClientSupplier";
            List<CLS_OLAPCubeInfo> olapCubeInfoList = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_OLAPCube().FindBy(olapCubeInfo);

            if (olapCubeInfoList != null && olapCubeInfoList.Count > 0)
            {
                // 3.- Buscamos el cubo olap.
                foreach (CLS_OLAPCubeInfo olapc in olapCubeInfoList)
                {
                    if (olapc.Id > 0)
                    {
                        olapCubeInfo = olapc;
                        break;
                    }
                }
                // 4.- Le asignamos el id al cubo
                cube.OlapCubeId = olapCubeInfo.Id;
                // 5.- Realizamos operacion el cubo.
                cube.PerformOlapCube();
            }
        }

        /// <summary>
        /// Same lookup and launch for the cube named "ResumenAnualProductos".
        /// </summary>
        private void performProductsCube()
        {
            // 1.- Instanciar la vista del cubo olap.
            LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube cube = new LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube();
            // 2.- Obtenemos la informacion del cubo
            CLS_OLAPCubeInfo olapCubeInfo = new CLS_OLAPCubeInfo();
            olapCubeInfo.Name = "ResumenAnualProductos";
            List<CLS_OLAPCubeInfo> olapCubeInfoList = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_OLAPCube().FindBy(olapCubeInfo);

            if (olapCubeInfoList != null && olapCubeInfoList.Count > 0)
            {
                // 3.- Buscamos el cubo olap.
                foreach (CLS_OLAPCubeInfo olapc in olapCubeInfoList)
                {
                    if (olapc.Id > 0)
                    {
                        olapCubeInfo = olapc;
                        break;
                    }
                }
                // 4.- Le asignamos el id al cubo
                cube.OlapCubeId = olapCubeInfo.Id;
                // 5.- Realizamos operacion el cubo.
                cube.PerformOlapCube();
            }
        }

        /// <summary>
        /// Shows the "NominasImportadasSAT" report only when entry 2 of the user's AuditaNet
        /// permission set is true; false shows a warning. The else binds to the inner if, so a null
        /// permission set does nothing and shows no message.
        /// </summary>
        private void performReportRecibosNominasSAT()
        {
            CLS_PermissionBAL permisoBAL = new CLS_PermissionBAL();
            CLS_PERMISOS listapermisos = permisoBAL.GetUserPermissionsOverAuditaNet();
            if (listapermisos != null)
                if (listapermisos[2])
                    performReport("NominasImportadasSAT");
                else
                    MessageBox.Show("No tiene los permisos para visualizar los recibos de nómina.",
                                 "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
        }

        #region Reportes Ok

        /// <summary>
        /// Each handler in this region only forwards a fixed report name to performReport, which
        /// looks up the report and runs it.
        /// </summary>
        private void performClientes8020()
        {
            performReport("GetVentasCliente80-20");
        }

        private void performProveedores8020()
        {
            performReport("GetComprasProveedor80-20");
        }

        private void performCompras()
        {
            performReport("GetComprasAnual");
        }

        private void performVentas()
        {
            performReport("GetVentasAnual");
        }

        private void performProductosAnual()
        {
            performReport("GetProductosAnual2");
        }

        private void performIngresoVsEgreso()
        {
            performReport("IngresoVsEgresoAnual");
        }
        #endregion

        /// <summary>
        /// Like the handlers above, these two only forward a fixed product report name to
        /// performReport.
        /// </summary>
        private void performVentasProductos()
        {
            performReport("GetVentasProducto80-20");
        }

        private void performComprasProductos()
        {
            performReport("GetComprasProducto80-20");
        }


        /// <summary>
        /// Looks up a report by name and runs it through CLS_Report with no parameter list. The
        /// system connection string is cleared only when both the global username and password are
        /// null or empty. With username "" and password "x", the full string is kept.
        /// </summary>
        private void performReport(string reportName)
        {
            String VarUsuario = LORVAVEX.PROCNASA.GLOBAL.CONFIG.Username;
            String VarPassword = LORVAVEX.PROCNASA.GLOBAL.CONFIG.Password;
            String connectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            if (String.IsNullOrEmpty(VarUsuario) && String.IsNullOrEmpty(VarPassword))
                connectionString = "";
            CLS_ReportInfo report = new CLS_ReportBAL().GetReport(reportName);
            CLS_Report reporte = new CLS_Report();
            reporte.connectionString = connectionString;
            reporte.PerformReport(report.Id, null, 0);
        }

        /// <summary>
        /// Runs the "GetComprobantesSAT" report for one record, passing the id in a one-item
        /// ArrayList as the parameter values. It always uses the full system connection string,
        /// without the credential check in performReport. Any failure is shown in a message box.
        /// </summary>
        private void performComprobante(String id)
        {
            try
            {
                CLS_ReportInfo report = new CLS_ReportBAL().GetReport("GetComprobantesSAT");
                ArrayList arregloId = new ArrayList();
                arregloId.Add(id);

                CLS_Report reporte = new CLS_Report();
                reporte.connectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                reporte.PerformReport(report.Id, arregloId, 0);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Creates the default client subset and shows it by id with an empty parameter table,
        /// following the same steps as performProducts.
        /// </summary>
        private void performClientSubset(string rfc)
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new CLS_Clientes_BAL().createDefaultSubset();
            // 2.- Cargar la información del subconjunto
            if (subset.Processes != null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
           
        }

        /// <summary>
        /// Same steps for the client-product subset from CLS_Clientes_BAL.
        /// </summary>
        private void performClientProductSubset()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new CLS_Clientes_BAL().getOrCreateProductClientSubset();
            // 2.- Cargar la información del subconjunto
            if (subset.Processes != null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }

        /// <summary>
        /// Same steps for the supplier-product subset from CLS_Proveedores_BAL.
        /// </summary>
        private void performSupplierProductSubset()
        {
            // 1.- Intentar obtener el registro 
            CLS_SubsetInfo subset = new CLS_Proveedores_BAL().getOrCreateProductSupplierSubset();
            // 2.- Cargar la información del subconjunto
            if (subset.Processes != null)
            {
                subset.Processes = new CLS_SubSet().GetSubsetProcessList(subset.Id);
            }
            // 5.- Presentar
            new CLS_Subset().PerformSubSet(subset.Id, new Hashtable(), true);
        }


        private void performImportarPolizas()
        {
             xANC210013 frm = new xANC210013();
             frm.ShowDialog();
        }

        private void PerformMenuRestricciones()
        {
            xANC220010 frm = new xANC220010();
            frm.ShowDialog();
        }

        /// <summary>
        /// Supplies the application folder as the report root. The argument order differs from
        /// SavePDF, where Id comes after fileName.
        /// </summary>
        public void PerformSavePDF(String Id, String SelectedPath ,String fileName,String Origen)
        {
            SavePDF(Application.StartupPath, SelectedPath, fileName, Id, Origen);
        }

        /// <summary>
        /// Exports one SAT report to PDF at SelectedPath\fileName. An Origen that contains the
        /// case-sensitive text "Recibos" picks "GetRecibosSAT"; anything else picks
        /// "GetComprobantesSAT". A missing report throws before the try block, so that error
        /// reaches the caller, while later failures only show a message box.
        /// </summary>
        public void SavePDF(String StartupPath, String SelectedPath, String fileName, String Id, String Origen)
        {
            CLS_gMaestraSAT_BAL Edit_GMaestra = new CLS_gMaestraSAT_BAL();
            CLS_ReportBAL report_BAL = new CLS_ReportBAL();

            CLS_ReportInfo reporte;
            if (Origen.Contains("Recibos"))
            {
                reporte = report_BAL.GetReport("GetRecibosSAT");
            }
            else
            {
                reporte = report_BAL.GetReport("GetComprobantesSAT");
            }

            if (reporte == null)
            {
                throw new Exception("No se ha encontrado el reporte.");
            }
            string gMaestraIds = "@gMaestraIds";
            try
            {
                Hashtable parameters = new Hashtable();
                // Id is bound unchanged as the single value of @gMaestraIds. A null Id throws here
                // inside the try, so it ends in the message box.
                parameters.Add(gMaestraIds, Id.ToString());

                // The RPT folder under StartupPath is created first because GetRPTFilePath is
                // given that folder to locate the report file for reporte.Id.
                if (!Directory.Exists(StartupPath + "\\RPT\\"))
                {
                    Directory.CreateDirectory(StartupPath + "\\RPT\\");
                }
                // The using block disposes the loaded ReportDocument after the export, including
                // when ExportToDisk throws.
                using (ReportDocument rptDoc = CLS_Report.LoadRPT(report_BAL.GetRPTFilePath(StartupPath + "\\RPT\\", reporte.Id), parameters))
                {
                    rptDoc.ExportToDisk(ExportFormatType.PortableDocFormat, SelectedPath + "\\" + fileName);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the paper import form. Only the exact text "1" starts it automatically and
        /// modelessly with Show, which returns at once. Any other value, null included, opens it
        /// modally and blocks until it closes.
        /// </summary>
        private void PerformMenuImportacionPaper(string Automatico)
        {
            xANP100010 frm = new xANP100010();
            if (Automatico=="1")
            {
                frm.InicioAutomatico = true;
                frm.Show();
            }
            else
            {
                frm.InicioAutomatico = false;
                frm.ShowDialog();
            }

        }

        private void PerformMenuConfPaper()
        {
            xANP100011 frm = new xANP100011();
            frm.ShowDialog();
        }

        private void PerformMenuReportesPaper()
        {
            xANP100012 frm = new xANP100012();
            frm.ShowDialog();
        }

        private void PerformMenuFiltrosPaper()
        {
            xANP100013 frm = new xANP100013();
            frm.ShowDialog();
        }

        /// <summary>
        /// Same choice for the B2B paper import form: "1" gives an automatic modeless start, and
        /// anything else a modal manual one.
        /// </summary>
        private void PerformMenuImportacionB2BPaper(string ImportacionAutomatica)
        {
            xANP100014 frm = new xANP100014();
            if (ImportacionAutomatica == "1")
            {
                frm.InicioAutomatico = true;
                frm.Show();
            }
            else
            {
                frm.InicioAutomatico = false;
                frm.ShowDialog();
            }
        }
    }
}
