/*
 * Registers the Guardata module with the CLS_AssemblyStructure framework and brings its database
 * up to date. ExecuteAssemblyBookStructure opens the book connections and their transactions,
 * publishes them through the static SqlHelper and calls the base structure step. It then runs a
 * fixed sequence of private steps that create SQL functions, catalogs, reports, dashboards,
 * subsets, procedures, indexes, the menu, the ribbon and default rows, then commits, or requests a
 * rollback when any step throws. GetDefaultBookStruct supplies the book definitions, each built by
 * a business-layer class under the program code m_AssemblyName, which also tags the menu and
 * ribbon entries created here. The ribbon helpers and the public menu overloads look an entry up
 * by caption before inserting it, and a DevExpress wait form reports progress and is closed in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Multiempresa;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.Clases;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT;
using LORVAVEX.MINETRA.WinForms;

using Microsoft.VisualBasic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
	/// <summary>
	/// Overrides the name, description, icon, URL, book-list and structure-execution members of
	/// CLS_AssemblyStructure. The members that return constants identify the module to the
	/// framework, and ExecuteAssemblyBookStructure does the actual database work.
	/// </summary>
	public class CLS_Guardata : CLS_AssemblyStructure
	{
		// Constantes para definir el sistema
		public const string m_AssemblyName = "Guardata";
		/// <summary>
		/// Returned by GetAssemblyDescription, so the module reports an empty description.
		/// </summary>
		private const string m_AssemblyDescription = "";
		/// <summary>
		/// Name of the WinForms library that every 'DLL' menu option launches; set once in the
		/// constructor and passed as the assembly path throughout VerifyGuardataMenu.
		/// </summary>
		private string DefaultWinFormsDLL;
		/// <summary>
		/// Executable launched by the 'Verificación de tablas' option under Procesos.
		/// </summary>
		private const string m_DefaultGuardataExe = "Guardata.exe";
		private const string mDefaultFacturakExe = "eFacturas.exe";

		/// <summary>
		/// Constructor por default
		/// </summary>
		public CLS_Guardata() : base()
		{
			// GetCallingAssembly returns the assembly whose code invoked this constructor, not
			// this class's own assembly, so the result depends on who creates the object. Example:
			// a caller assembly named Foo.WinForms gives "Foo.WinForms.dll". Creating the object
			// from another assembly changes which DLL every 'DLL' menu option points at.
			DefaultWinFormsDLL = string.Format("{0}.dll", System.Reflection.Assembly.GetCallingAssembly().GetName().Name);
		}

		/// <summary>
		/// Ejecuta la verificacion o creacion de la estructura del ensamblado, basade 
		/// en el MinetraFramework y Centrex
		/// </summary>
		/// <returns>1 = Operación fue un exito</returns>
		/// <remarks></remarks>
		public override int ExecuteAssemblyBookStructure()
		{
			// Holds the book connections and their transactions for the whole run; it is created
			// before the try so the catch block can still reach it to roll back.
			CLS_CHKConnections ConexionesBD = new CLS_CHKConnections();
			// Both the early exit and the success path set this to 1, and failures leave by
			// exception, so a caller never receives 0 from a completed call.
			int CASE_RETURN = 0;

			try
			{
				// Iniciar transacciones
				ConexionesBD.StartConnectionsAndTransactions();

				// Verificacion de conexiones 
				PropertyInfo[] props = ConexionesBD.GetType().GetProperties();

				//Valida si todas las conexiones de libro son nulas y detiene la ejecución
				if (props.All(p => p.GetValue(ConexionesBD) == null))
				{
					// Reflection reads every public property of the connection holder. When all of
					// them are null there is nothing to verify, so the method reports success
					// without touching the database or calling the base step. Any single non-null
					// property disables this shortcut.
					CASE_RETURN = 1;
					return CASE_RETURN;
				}

				//Obtiene la versión del sucursal
				CLS_gMaestraBAL VersionAud = new CLS_gMaestraBAL();
				// The branch version is read before any structure changes and written back by
				// UpdateVersionAud_Suc only after the default registers are inserted, so it must
				// be captured here.
				var miversionAud = VersionAud.getVersionAud_Sucursal();

				// Published through the static SqlHelper before the base step and every step
				// below; the catch block tests this same static to decide whether to roll back.
				SqlHelper.CHKConnections = ConexionesBD;
				// The base structure step runs before any of the module's own fixes, helpers,
				// catalogs, reports or indexes.
				base.ExecuteAssemblyBookStructure();

				// Shows the DevExpress wait form with a throwaway Form as its parent. The check
				// below calls ShowWaitForm only when Default exists but the splash is not yet
				// visible.
				DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(new System.Windows.Forms.Form(), typeof(WaitForm1), true, true, false);
				// Default can be null when no splash manager is active, so every access here and
				// below is guarded.
				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null)
				{
					if (!DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.ShowWaitForm();
					// Later steps check both Default and visibility before changing this text,
					// because the wait form can be closed part way through.
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Guardata: Verificando estructuras...");
				}

				// The SQL helper functions are created first in the sequence, ahead of helpers,
				// catalogs, reports, procedures and indexes.
				VerifyFixes();										//Correcciones para cambios de efectividad
				VerifyDefaultHelpers();
				CLS_QRCodeBAL.AlterTableFieldQRCode();

				// Environment variables are created before the catalog fill and before any report
				// is built.
				VerifyDefaultMinetraEnv();
				// Catalog rows are loaded before reports, dashboards and subsets are created.
				FillDefaultDataSource();
				// Reports run before dashboards and subsets; the report step also creates the
				// report groups for the SAT viewer dashboards.
				VerifyDefaultReports();
				VerifyDefaultDashboards();
				VerifySubsetConfigurations();
				// Runs earlier than VerifyGuardataMenu, which adds INTEGRADOR options for the same
				// three groups: clients, suppliers and employees.
				VerifyDefaultIntegrador();
				VerifyDefaultStoredProcedures();
				VerifyDefaultFunctions();
				CLS_gMaestraBAL maestraBAL = new CLS_gMaestraBAL();
				maestraBAL.AltergMaestra();							//Cambios para alterar campos que no cupieron en el update
				CLS_BitacoraBAL bitacoraBAL = new CLS_BitacoraBAL();
				bitacoraBAL.AltergBitacora();                       //Cambios para alterar campos que no cupieron en el update
				// The splash may already be hidden at this point; the description changes only
				// when it is still visible.
				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Alterando gComprobanteENC...");
				CLS_gComprobanteBAL gComprobanteBAL = new CLS_gComprobanteBAL();
				gComprobanteBAL.AltergComprobante();				//Cambios para alterar campos que no cupieron en el update
				CLS_ProductSupplier productSupplierBAL = new CLS_ProductSupplier();
				productSupplierBAL.AltergProductSupplier();			//Cambios para alterar campos que no cupieron en el update
				// CreaIndicesATablas shows the wait form again and closes it in its own finally
				// block. The steps after it therefore run with no visible wait form, and the outer
				// finally usually finds nothing to close.
				CreaIndicesATablas();
				// Fills the year and month of name groups that still lack them from the
				// gGruposComprobantes header table, after the structure and alter steps above have
				// run.
				scriptGruposAnioMes();
				// The menu is built before the ribbon because VerifyGuardataRibbon looks up its
				// items by menu option caption and throws when a caption is missing.
				VerifyGuardataMenu();
				VerifyGuardataRibbon();
				InstallBackgroundImage();
				// Permissions are verified after the menu and ribbon entries they refer to exist.
				CLS_PermissionBAL PermissionBAL = new CLS_PermissionBAL();
				PermissionBAL.VerifyGuardataPermissions();          // Verificación de los permisos de Contabilidad
				// Default rows are inserted only after all structures, menus and permissions are
				// in place.
				InsertDefaultRegisters();
				VersionAud.UpdateVersionAud_Suc(miversionAud);		// Actualiza la versión del aud de sucursal después de verificar estructuras de db

				// Field checks and field alterations run after the version write-back. An
				// exception in either still reaches the catch block and its rollback.
				VerifyFields();
				AlterFieldsBooks();

				// Realizar commit y cerrar conexiones
				ConexionesBD.CloseWithCommit();
				// Reached only when every step above completed without throwing.
				CASE_RETURN = 1;
			}
			catch (Exception ex)
			{
				// Cerrar y desechar conexiones con rollback
				if (SqlHelper.CHKConnections != null)
					ConexionesBD.CloseWithRollBack();
				// The rollback runs only when SqlHelper.CHKConnections is non-null. The failure is
				// rethrown as a new Exception carrying only the original message, so callers see
				// neither the original type nor its stack trace.
				throw new Exception(ex.Message);
			}
			finally
			{
                // Closes any wait form still visible on success or failure. Because
                // CreaIndicesATablas closes it as well, this mainly matters for exceptions thrown
                // before that step.
                if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.CloseWaitForm();
            }
			// Reached after the try completes normally, always with CASE_RETURN already set to 1.
			return CASE_RETURN;
		}

		/// <summary>
		/// Esta rutina entrega las estructuras de los libros utilizados por este sistema
		/// </summary>
		/// <returns>Lista de clsBookStructure, libros usados por el sistema</returns>
		/// <remarks></remarks>
		public override List<CLS_BookStructure> GetDefaultBookStruct()
		{
			// Builds the list in a fixed order, one entry per call. Each business-layer class
			// returns a CLS_BookStructure for the program code m_AssemblyName, and several classes
			// add more than one book through numbered variants.
			List<CLS_BookStructure> mBookSt = new List<CLS_BookStructure>();
			// gComprobante
			CLS_gComprobanteBAL mgComprobanteBAL = new CLS_gComprobanteBAL();
			// The comprobante header book comes first; CLS_ComprobanteBAL then adds its operation
			// variant.
			mBookSt.Add(mgComprobanteBAL.GetBookStructure(m_AssemblyName));

			// Comprobante
			CLS_ComprobanteBAL ComprobanteBAL = new CLS_ComprobanteBAL();
			mBookSt.Add(ComprobanteBAL.GetBookStructureOperacion(m_AssemblyName));

			// gmaestra
			CLS_gMaestraBAL gmaestraBAL = new CLS_gMaestraBAL();
			// gMaestra contributes three books from two separate instances: the operations
			// structure here, then the main and Aud_suc structures below.
			mBookSt.Add(gmaestraBAL.GetBookStructureOperaciones(m_AssemblyName));

			// bitacora
			CLS_BitacoraBAL bitacoraBAL = new CLS_BitacoraBAL();
			// The bitácora book is added here, separate from the import and multiempresa bitácoras
			// further down.
			mBookSt.Add(bitacoraBAL.GetBookStructure(m_AssemblyName));

			// Modulo Auditsuite
            // gmaestra
            CLS_gMaestraBAL gMaestraBAL = new CLS_gMaestraBAL();
			mBookSt.Add(gMaestraBAL.GetBookStructure(m_AssemblyName));
			// gGmaestraA 
			mBookSt.Add(gMaestraBAL.GetBookStructureAud_suc(m_AssemblyName));
			// gMaestraObservaciones
			CLS_gMaestraObservaciones_BAL gMaestraObservacionesBAL = new CLS_gMaestraObservaciones_BAL();
			mBookSt.Add(gMaestraObservacionesBAL.GetBookStructure(m_AssemblyName));
			// gImportFail
			CLS_gImportFail_BAL gImportFailBAL = new CLS_gImportFail_BAL();
			mBookSt.Add(gImportFailBAL.GetBookStructure(m_AssemblyName));

			// Libros de compania, productos ...
			// CompanyInfo
			CLS_CompaniaBAL gCompaniaBAL = new CLS_CompaniaBAL();
			// Company data uses its own method name, GetCompanyInfoBookStructure, rather than
			// GetBookStructure.
			mBookSt.Add(gCompaniaBAL.GetCompanyInfoBookStructure(m_AssemblyName));

			// AgrupacionesBAL
			CLS_AgrupacionesBAL gAgrupacionesBAL = new CLS_AgrupacionesBAL();
			mBookSt.Add(gAgrupacionesBAL.GetBookStructure(m_AssemblyName));

			// gTipoComprobanteBAL
			CLS_gTipoComprobante gTipoComprobanteBAL = new CLS_gTipoComprobante();
			mBookSt.Add(gTipoComprobanteBAL.GetBookStructure(m_AssemblyName));

			// Orondabilidad Del Impuesto IVA
			CLS_gOrigen mOrigen = new CLS_gOrigen();
			mBookSt.Add(mOrigen.GetBookStructure(m_AssemblyName));

			// gConfiSegNomina
			CLS_GeneralConfigBAL gGeneralConfigBAL = new CLS_GeneralConfigBAL();
			mBookSt.Add(gGeneralConfigBAL.GetBookStructure(m_AssemblyName));

			// FilesAttached
			CLS_FilesAttachedBAL filesAttachedBAL = new CLS_FilesAttachedBAL();
			mBookSt.Add(filesAttachedBAL.GetBookStructure(m_AssemblyName));

			// Guarda Recibos
			CLS_ReciboBAL reciboBAL = new CLS_ReciboBAL();
			mBookSt.Add(reciboBAL.GetBookStructure(m_AssemblyName));

			// Cliente
			Client clientBAL = new Client();
			// Clients, employees and end-user employees also expose their own method names;
			// products, suppliers and their link books use GetBookStructure.
			mBookSt.Add(clientBAL.GetClientsBookStructure(m_AssemblyName));
			CLS_ProductBAL productBAL = new CLS_ProductBAL();
			mBookSt.Add(productBAL.GetBookStructure(m_AssemblyName));
			CLS_SupplierBAL supplierBAL = new CLS_SupplierBAL();
			mBookSt.Add(supplierBAL.GetBookStructure(m_AssemblyName));
			CLS_ProductSupplier productsuppierBAL = new CLS_ProductSupplier();
			mBookSt.Add(productsuppierBAL.GetBookStructure(m_AssemblyName));
			CLS_EmployeeBAL employeeBAL = new CLS_EmployeeBAL();
			mBookSt.Add(employeeBAL.GetEmployeeBookStructure(m_AssemblyName));
			CLS_EndUserEmployeeBAL endUserEmployeeBAL = new CLS_EndUserEmployeeBAL();
			mBookSt.Add(endUserEmployeeBAL.GetEndUserEmployeeBookStructure(m_AssemblyName));
			CLS_ProductTrabajadorBAL productTrabajadorBAL = new CLS_ProductTrabajadorBAL();
			mBookSt.Add(productTrabajadorBAL.GetBookStructure(m_AssemblyName));

			// Grupo comprobantes
			CLS_GruposComprobantesBAL gruposComprobantesBAL = new CLS_GruposComprobantesBAL();
			// Comprobante groups and group names are separate books; scriptGruposAnioMes later
			// reads the first and updates the second.
			mBookSt.Add(gruposComprobantesBAL.GetBookStructure(m_AssemblyName));
			//Grupos Nombre
			CLS_GruposNombresBAL gruposNombresBAL = new CLS_GruposNombresBAL();
			mBookSt.Add(gruposNombresBAL.GetBookStructure(m_AssemblyName));
			// Usuario - Serie
			CLS_UserSerieBAL userSerieBAL = new CLS_UserSerieBAL();
			mBookSt.Add(userSerieBAL.GetBookStructure(m_AssemblyName));
			// Usuario - Sucursal
			CLS_UserSucursalBAL userSucursalBAL = new CLS_UserSucursalBAL();
			mBookSt.Add(userSucursalBAL.GetBookStructure(m_AssemblyName));

			// gTraslados
			CLS_gTrasladosBAL gTrasladosBAL = new CLS_gTrasladosBAL();
			mBookSt.Add(gTrasladosBAL.GetBookStructure(m_AssemblyName));

            // gRetenciones
            CLS_gRetencionesBAL gRetencionesBAL = new CLS_gRetencionesBAL();
			mBookSt.Add(gRetencionesBAL.GetBookStructure(m_AssemblyName));

			// Complemento Pagos
			mBookSt.Add(new CLS_ComplementosPagosBAL().GetBookStructure(m_AssemblyName));
			// Complemento Pagos - Relacionados
			mBookSt.Add(new CLS_ComplementosPagosBAL().GetBookStructure2(m_AssemblyName));
			// Complemento Pagos - DoctoRelacionado
			mBookSt.Add(new CLS_ComplementosPagosBAL().GetBookStructure3(m_AssemblyName));
			// Complemento Pagos - DoctoRelacionadoCancel
			mBookSt.Add(new CLS_ComplementosPagosBAL().GetBookStructure4(m_AssemblyName));
			// Complemento Pagos - DoctoRelacionadoTraslado
			mBookSt.Add(new CLS_ComplementosPagosBAL().GetBookStructure5(m_AssemblyName));
			// Complemento Pagos - DoctoRelacionadoRetencion
			mBookSt.Add(new CLS_ComplementosPagosBAL().GetBookStructure6(m_AssemblyName));
			// Complemento Pagos - ComplementoRelacion 4.0
			mBookSt.Add(new CLS_ComplementosPagosBAL().GetBookStructure7(m_AssemblyName));

			// Comercio Exterior
			CLS_ComConBAL gComConBAL = new CLS_ComConBAL();
			// Comercio exterior appears twice: CLS_ComConBAL here, and CLS_gComercioExteriorBAL
			// further down with three structures.
			mBookSt.Add(gComConBAL.GetBookStructure(m_AssemblyName));

			// QRCode
			CLS_QRCodeBAL gQRCodeBAL = new CLS_QRCodeBAL();
			mBookSt.Add(gQRCodeBAL.GetBookStructure(m_AssemblyName));

			// gTipoDocumentoBAL
			CLS_gTipoDocumentoBAL gTipoDocumentoBAL = new CLS_gTipoDocumentoBAL();
			mBookSt.Add(gTipoDocumentoBAL.GetBookStructure(m_AssemblyName));

			// gConfiguracionWS
			CLS_gConfiguracionWS_BAL gConfiguracionWS_BAL = new CLS_gConfiguracionWS_BAL();
			mBookSt.Add(gConfiguracionWS_BAL.GetBookStructure(m_AssemblyName));

            // Comercio Exterior
            CLS_gComercioExteriorBAL gComercioExteriorBAL = new CLS_gComercioExteriorBAL();
            // One instance yields three separate books through GetBookStructure, GetBookStructure2
            // and GetBookStructure3.
            mBookSt.Add(gComercioExteriorBAL.GetBookStructure(m_AssemblyName));
            mBookSt.Add(gComercioExteriorBAL.GetBookStructure2(m_AssemblyName));
            mBookSt.Add(gComercioExteriorBAL.GetBookStructure3(m_AssemblyName));

            // gConf_ImportVirtual
            CLS_gConf_ImportVirtualBAL gConf_ImportVirtualBAL = new CLS_gConf_ImportVirtualBAL();
			mBookSt.Add(gConf_ImportVirtualBAL.GetBookStructure(m_AssemblyName));
			//Conf_Import_SP
			CLS_Conf_Import_SPBAL Conf_Import_SPBAL = new CLS_Conf_Import_SPBAL();
			mBookSt.Add(Conf_Import_SPBAL.GetBookStructure(m_AssemblyName));

			//Configuracion Multiempresa
			CLS_gConfigMultiempresa_BAL gConfigMultiempresa_BAL = new CLS_gConfigMultiempresa_BAL();
			mBookSt.Add(gConfigMultiempresa_BAL.GetBookStructure(m_AssemblyName));

			// BitacoraImportacion
			CLS_BitacoraImportacion_BAL BitacoraImportacion_BAL = new CLS_BitacoraImportacion_BAL();
			mBookSt.Add(BitacoraImportacion_BAL.GetBookStructure(m_AssemblyName));

			// Bitacora Multiempresa
			CLS_BitacoraMultiempresa_BAL BitacoraMultiempresa_BAL = new CLS_BitacoraMultiempresa_BAL();
			mBookSt.Add(BitacoraMultiempresa_BAL.GetBookStructure(m_AssemblyName));

            // ValesDespensa
            CLS_ValesDeDespensa_BAL ValesDespensaBAL = new CLS_ValesDeDespensa_BAL();
            mBookSt.Add(ValesDespensaBAL.GetBookStructure(m_AssemblyName));

			//AddendaNumOrden
			CLS_AddendaNumOrden_BAL AddendaNumOrden_BAL = new CLS_AddendaNumOrden_BAL();
			mBookSt.Add(AddendaNumOrden_BAL.GetBookStructure(m_AssemblyName));

			// DIOT
			CLS_DatosGenerales_BAL DatosGenerales_BAL = new CLS_DatosGenerales_BAL();
			// The DIOT and customs books that follow (pedimento, partidas, mercancías, rates,
			// contributions and observations) are listed one class per book, in the order they are
			// added.
			mBookSt.Add(DatosGenerales_BAL.GetBookStructure(m_AssemblyName));
			CLS_TransporteMercancias_BAL TransporteMercancias_BAL = new CLS_TransporteMercancias_BAL();
			mBookSt.Add(TransporteMercancias_BAL.GetBookStructure(m_AssemblyName));
			CLS_Guias_BAL Guias_BAL = new CLS_Guias_BAL();
			mBookSt.Add(Guias_BAL.GetBookStructure(m_AssemblyName));
			CLS_Contenedores_BAL Contenedores_BAL = new CLS_Contenedores_BAL();
			mBookSt.Add(Contenedores_BAL.GetBookStructure(m_AssemblyName));
			CLS_Facturas_BAL facturas_BAL = new CLS_Facturas_BAL();
			mBookSt.Add(facturas_BAL.GetBookStructure(m_AssemblyName));
			CLS_FechaPedimento_BAL FechaPedimento_BAL = new CLS_FechaPedimento_BAL();
			mBookSt.Add(FechaPedimento_BAL.GetBookStructure(m_AssemblyName));
			CLS_CasosPedimento_BAL CasosPedimento_BAL = new CLS_CasosPedimento_BAL();
			mBookSt.Add(CasosPedimento_BAL.GetBookStructure(m_AssemblyName));
			CLS_CuentasAduanerasGarantia_BAL CuentasAduanerasGarantia_BAL = new CLS_CuentasAduanerasGarantia_BAL();
			mBookSt.Add(CuentasAduanerasGarantia_BAL.GetBookStructure(m_AssemblyName));
			CLS_TasasPedimento_BAL TasasPedimento_BAL = new CLS_TasasPedimento_BAL();
			mBookSt.Add(TasasPedimento_BAL.GetBookStructure(m_AssemblyName));
			CLS_ContribucionesPedimento_BAL ContribucionesPedimento_BAL = new CLS_ContribucionesPedimento_BAL();
			mBookSt.Add(ContribucionesPedimento_BAL.GetBookStructure(m_AssemblyName));
			CLS_ObservacionesPedimento_BAL ObservacionesPedimento_BAL = new CLS_ObservacionesPedimento_BAL();
			mBookSt.Add(ObservacionesPedimento_BAL.GetBookStructure(m_AssemblyName));
			CLS_DescargoMercancias_BAL DescargoMercancias_BAL = new CLS_DescargoMercancias_BAL();
			mBookSt.Add(DescargoMercancias_BAL.GetBookStructure(m_AssemblyName));
			CLS_DestinatariosMercancia_BAL DestinatariosMercancia_BAL = new CLS_DestinatariosMercancia_BAL();
			mBookSt.Add(DestinatariosMercancia_BAL.GetBookStructure(m_AssemblyName));
			CLS_Partidas_BAL Partidas_BAL = new CLS_Partidas_BAL();
			mBookSt.Add(Partidas_BAL.GetBookStructure(m_AssemblyName));
			CLS_Mercancias_BAL Mercancias_BAL = new CLS_Mercancias_BAL();
			mBookSt.Add(Mercancias_BAL.GetBookStructure(m_AssemblyName));
			CLS_Permisos_BAL Permisos_BAL = new CLS_Permisos_BAL();
			mBookSt.Add(Permisos_BAL.GetBookStructure(m_AssemblyName));
			CLS_IdentificadoresNivelPartida_BAL IdentificadoresNivelPartida_BAL = new CLS_IdentificadoresNivelPartida_BAL();
			mBookSt.Add(IdentificadoresNivelPartida_BAL.GetBookStructure(m_AssemblyName));
			CLS_CuentasAduanerasGarantiaPedimento_BAL CuentasAduanerasGarantiaPedimento_BAL = new CLS_CuentasAduanerasGarantiaPedimento_BAL();
			mBookSt.Add(CuentasAduanerasGarantiaPedimento_BAL.GetBookStructure(m_AssemblyName));
			CLS_TasasNivelPartida_BAL TasasNivelPartida_BAL = new CLS_TasasNivelPartida_BAL();
			mBookSt.Add(TasasNivelPartida_BAL.GetBookStructure(m_AssemblyName));
			CLS_ContribucionesNivelPartida_BAL ContribucionesNivelPartida_BAL = new CLS_ContribucionesNivelPartida_BAL();
			mBookSt.Add(ContribucionesNivelPartida_BAL.GetBookStructure(m_AssemblyName));
			CLS_ObservacionesNivelPartida_BAL ObservacionesNivelPartida_BAL = new CLS_ObservacionesNivelPartida_BAL();
			mBookSt.Add(ObservacionesNivelPartida_BAL.GetBookStructure(m_AssemblyName));
			CLS_Rectificaciones_BAL Rectificaciones_BAL = new CLS_Rectificaciones_BAL();
			mBookSt.Add(Rectificaciones_BAL.GetBookStructure(m_AssemblyName));
			CLS_DiferenciasContribucionesPedimento_BAL DiferenciasContribucionesPedimento_BAL = new CLS_DiferenciasContribucionesPedimento_BAL();
			mBookSt.Add(DiferenciasContribucionesPedimento_BAL.GetBookStructure(m_AssemblyName));
			CLS_IncidenciasReconocimientoAduanero_BAL IncidenciasReconocimientoAduanero_BAL = new CLS_IncidenciasReconocimientoAduanero_BAL();
			mBookSt.Add(IncidenciasReconocimientoAduanero_BAL.GetBookStructure(m_AssemblyName));
			CLS_SeleccionAutomatizada_BAL SeleccionAutomatizada_BAL = new CLS_SeleccionAutomatizada_BAL();
			mBookSt.Add(SeleccionAutomatizada_BAL.GetBookStructure(m_AssemblyName));
			CLS_Resumen_BAL Resumen_BAL = new CLS_Resumen_BAL();
			mBookSt.Add(Resumen_BAL.GetBookStructure(m_AssemblyName));
            CLS_ImpuestoProducto_BAL ImpuestoProducto_BAL = new CLS_ImpuestoProducto_BAL();
            mBookSt.Add(ImpuestoProducto_BAL.GetBookStructure(m_AssemblyName));
            CLS_CuentasTerceros_BAL CuentasTerceros_BAL = new CLS_CuentasTerceros_BAL();
            mBookSt.Add(CuentasTerceros_BAL.GetBookStructure(m_AssemblyName));
			//Estado de cuenta de Combustible
			CLS_EstadoDeCuentaCombustibleBAL EstadoDeCuentaCombustibleBAL = new CLS_EstadoDeCuentaCombustibleBAL();
			// Fuel account statement books come in three parts, added in this order: the
			// statement, its concepts and the transferred tax per concept.
			mBookSt.Add(EstadoDeCuentaCombustibleBAL.GetBookStructure(m_AssemblyName));
			//Concepto Estado de cuenta de Combustible
			CLS_ConceptoEdoDeCtaCombustibleBAL ConceptoEdoDeCtaCombustibleBAL = new CLS_ConceptoEdoDeCtaCombustibleBAL();
			mBookSt.Add(ConceptoEdoDeCtaCombustibleBAL.GetBookStructure(m_AssemblyName));
			//Impuesto ConceptoEstado de cuenta de Combustible
			CLS_ImptoTrasladoEdoDeCtaCombustibleBAL ImptoTrasladoEdoDeCtaCombustibleBAL = new CLS_ImptoTrasladoEdoDeCtaCombustibleBAL();
			mBookSt.Add(ImptoTrasladoEdoDeCtaCombustibleBAL.GetBookStructure(m_AssemblyName));

			// These BALs take a string constructor argument; an empty string is passed to each, as
			// it is for FieldsImport and FailsImport below.
			mBookSt.Add(new CLS_ACuentaTercerosBAL("").GetBookStructure(m_AssemblyName));

            mBookSt.Add(new CLS_TipoRelacionCFDI_BAL("").GetBookStructure(m_AssemblyName));

			mBookSt.Add(new CLS_UUIDRelacionadoCFDI_BAL("").GetBookStructure(m_AssemblyName));

            // FieldsImport
            mBookSt.Add(new CLS_FieldsImport_BAL("").GetBookStructure(m_AssemblyName));
            // FailsImport
            mBookSt.Add(new CLS_FailsImport_BAL("").GetBookStructure(m_AssemblyName));

			// Complemento Impuestolocales
			CLS_ImpuestosLocalesBAL ImpuestosLocalesBAL = new CLS_ImpuestosLocalesBAL();
			// Local tax complement books: the main book, then the transferred and the retained
			// local taxes.
			mBookSt.Add(ImpuestosLocalesBAL.GetBookStructure(m_AssemblyName));
			// Complemento TrasladosLocales
			CLS_TrasladosLocalesBAL TrasladosLocalesBAL = new CLS_TrasladosLocalesBAL();
			mBookSt.Add(TrasladosLocalesBAL.GetBookStructure(m_AssemblyName));
			// Complemento RetencionesLocales
			CLS_RetencionesLocalesBAL RetencionesLocalesBAL = new CLS_RetencionesLocalesBAL();
			mBookSt.Add(RetencionesLocalesBAL.GetBookStructure(m_AssemblyName));

			//VisorPortalSAT
			CLS_VisorPortalSATBAL VisorPortalSATBAL = new CLS_VisorPortalSATBAL();
			// SAT viewer books; the environment variables, procedures, reports and dashboards for
			// these viewers are created by other steps of ExecuteAssemblyBookStructure.
			mBookSt.Add(VisorPortalSATBAL.GetBookStructure(m_AssemblyName));
			//VisorSAT
			CLS_VisoresSATBAL VisoresSATBAL = new CLS_VisoresSATBAL();
			mBookSt.Add(VisoresSATBAL.GetBookStructure(m_AssemblyName));
			//VisoresSATData
			CLS_VisoresSATDataBAL VisoresSATDataBAL = new CLS_VisoresSATDataBAL();
			mBookSt.Add(VisoresSATDataBAL.GetBookStructure(m_AssemblyName));

			//CatalogoSAT
			// gC_CodigoPostal
			CLS_CodigoPostalBAL CatalogoSAT_CodigoPostalBAL = new CLS_CodigoPostalBAL();
			// Catalog books for postal codes, states, localities and municipalities come from the
			// CatalogoSAT business classes.
			mBookSt.Add(CatalogoSAT_CodigoPostalBAL.GetBookStructure(m_AssemblyName));

			// gC_EstadoBAL
			CLS_EstadoBAL CatalogoSAT_EstadoBAL = new CLS_EstadoBAL();
            mBookSt.Add(CatalogoSAT_EstadoBAL.GetBookStructure(m_AssemblyName));

            // gC_LocalidadBAL
            CLS_LocalidadBAL CatalogoSAT_LocalidadBAL = new CLS_LocalidadBAL();
            mBookSt.Add(CatalogoSAT_LocalidadBAL.GetBookStructure(m_AssemblyName));

            // gC_MunicipioBAL
            CLS_MunicipioBAL CatalogoSAT_MunicipioBAL = new CLS_MunicipioBAL();
            mBookSt.Add(CatalogoSAT_MunicipioBAL.GetBookStructure(m_AssemblyName));

			//Divisas
			CLS_Divisas_BAL Divisas_BAL = new CLS_Divisas_BAL();
			// The currency book is the last entry in the list.
			mBookSt.Add(Divisas_BAL.GetBookStructure(m_AssemblyName));

			// A new list is built on every call; nothing is cached between calls.
			return mBookSt;
		}

		public override string GetAssemblyDescription()
		{
			return m_AssemblyDescription;
		}

		public override Image GetAssemblyIcon()
		{
			// The module supplies no icon, so callers receive null.
			Image gIcon = null;
			return gIcon;
		}

		public override string GetAssemblyName()
		{
			// The same value serves as ProgramCode for the books, menu items and ribbon elements
			// created by this class.
			return m_AssemblyName;
		}

		public override string GetAssemblyUrl()
		{
			// An empty string, not null, is returned because the module publishes no URL.
			return string.Empty;
		}

		/// <summary>
		/// Verificación de las tablas para el sistema
		/// </summary>
		/// <remarks></remarks>
		private void VerifyGuardataMenu()
		{
			// Builds the Guardata menu tree under a single root item and then calls RepairMenu.
			// Each CreateMenuItem returns the new node's id, and that id becomes the parent
			// argument of the items under it, so a node must be created before any of its
			// children. Options carry a type ('DLL', 'INTEGRADOR', 'EXE' or 'DASHBOARD'), a
			// target, a parameter string and a PNG icon from the module resources.
			try
			{
				CLS_MenuInfo menuConfig = new CLS_MenuInfo();
				menuConfig.ProgramCode = m_AssemblyName;
				menuConfig.ParentId = 0;

				CLS_MENU menuBAL = new CLS_MENU();
				menuBAL.FindBy(menuConfig);

				CLS_ReportBAL reportBAL = new CLS_ReportBAL();
				CLS_Book bookBAL = new CLS_Book();
				CLS_SubSet subsetBAL = new CLS_SubSet();
				var intigradorBAL = new CLS_IntegradorConfigBAL();
				var x = intigradorBAL.GetEntityObject("eIntegradorEmployee");

				// Alters the menu tables before the first menu row is written, so the altered
				// columns are in place for the codes and parameter strings below.
				CLS_FixesDAL fixesDAL = new CLS_FixesDAL();
				fixesDAL.AlterColumnsDBNIVMEN00();       // para modificar el con de 10 a 50
				fixesDAL.AlterColumnsDBDBFILE01();       // para modificar los campos de 50 a 255

				// Nivel padre
				int gMenuId = menuBAL.CreateMenuItem("0101000000", 0, m_AssemblyName, "", m_AssemblyName);

				// Configuracion y Operacion

				// Configuracion
				int gConfigNodeId = menuBAL.CreateMenuItem("0101010001", gMenuId, "Configuración", "", m_AssemblyName);
				// 'Inicializa Sistema' and 'Configuración Básica' both hang under Configuración
				// and repeat the 'Configuración General' and 'Datos de la Empresa' options with
				// identical parameters, so two menu rows share each of those captions.
				int gConfigBNodeId = menuBAL.CreateMenuItem("0101010002", gConfigNodeId, "Inicializa Sistema", "", m_AssemblyName);

				// DLL options pass DefaultWinFormsDLL as the assembly and a parameter string
				// beginning with '&USR &PASS' followed by a code that differs per option;
				// string.Format("{0}", x) yields x unchanged.
				menuBAL.CreateMenuOption("0102010003", gConfigBNodeId, "Configuración General", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAI", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Configuration_Wizard, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010004", gConfigBNodeId, "Datos de la Empresa", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAC", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Company_icon2, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010005", gConfigBNodeId, "Catalogo de Clasificaciones", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAE", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.content_tree_icon, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010006", gConfigBNodeId, "Catalogos de Codigos Postales", "Llenado de catalogos", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GKD", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.content_tree_icon, ImageFormat.Png), "", m_AssemblyName);

				int gConfigBAvanzadoNodeId = menuBAL.CreateMenuItem("0101010007", gConfigNodeId, "Configuración Básica", "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010008", gConfigBAvanzadoNodeId, "Configuración General", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAI", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Configuration_Wizard, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010009", gConfigBAvanzadoNodeId, "Datos de la Empresa", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAC", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Company_icon2, ImageFormat.Png), "", m_AssemblyName);
				// INTEGRADOR options name an integrador entry instead of an assembly and pass an
				// empty parameter string.
				menuBAL.CreateMenuOption("0102010010", gConfigBAvanzadoNodeId, "Clientes", "", "INTEGRADOR", "eIntegradorClientes", "", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Group, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010011", gConfigBAvanzadoNodeId, "Proveedores", "", "INTEGRADOR", "eIntegradorProveedores", "", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Group, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010012", gConfigBAvanzadoNodeId, "Trabajadores", "", "INTEGRADOR", "eIntegradorEmployee", "", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Group, ImageFormat.Png), "", m_AssemblyName);
				// From here on the DLL name is passed directly, which produces the same value as
				// the string.Format calls above.
				menuBAL.CreateMenuOption("0102010014", gConfigBAvanzadoNodeId, "Ctas contables productos", "", "DLL", DefaultWinFormsDLL, "&USR &PASS GAN", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010016", gConfigBAvanzadoNodeId, "Ctas contables Prod-Proveedores", "", "DLL", DefaultWinFormsDLL, "&USR &PASS GAO", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010018", gConfigBAvanzadoNodeId, "Ctas contables Per-Ded-Trabajador", "", "DLL", DefaultWinFormsDLL, "&USR &PASS GAQ", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010019", gConfigBAvanzadoNodeId, "Equivalencias de impuestos locales", "", "DLL", DefaultWinFormsDLL, "&USR &PASS GKC", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);

				// Configuración avanzada
				int gConfigAvanzadoNodeId = menuBAL.CreateMenuItem("0101010020", gConfigNodeId, "Configuración Avanzada", "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102010021", gConfigAvanzadoNodeId, "Formatos de Impresión", "", "DLL", DefaultWinFormsDLL, "&USR &PASS GAG", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.print, ImageFormat.Png), "", m_AssemblyName);

				// Operación
				int gOperacionNode = menuBAL.CreateMenuItem("0101020022", gMenuId, "Operación", "", m_AssemblyName);

				// Sub-Carpeta Diaria
				int gDiariaNodeId = menuBAL.CreateMenuItem("0101020023", gOperacionNode, "Diaria", "", m_AssemblyName);
				// Options of the daily operations folder. RepairMenu, called at the end of this
				// method, rewrites the 'GAW 0' parameters given to Nóminas Importadas just below.
				menuBAL.CreateMenuOption("0102020024", gDiariaNodeId, "Importación de xml", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAB", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Drive_Cloud_icon, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102020025", gDiariaNodeId, "Comprobantes Importados", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAD", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Cloud, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102020026", gDiariaNodeId, "Nóminas Importadas", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAW 0", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Cloud, ImageFormat.Png), "", m_AssemblyName);
                // EXE options name an executable file and its parameter string instead of the
                // WinForms library.
                menuBAL.CreateMenuOption("0102020027", gDiariaNodeId, "Comprobantes con pagos", "", "EXE", "AuditaNET.exe", "&USR &PASS ANBR 0", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Cloud, ImageFormat.Png), "", m_AssemblyName);
                menuBAL.CreateMenuOption("0102020028", gDiariaNodeId, "Bitacora", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAJ", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Bitacora, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102020029", gDiariaNodeId, "Grupos Comprobantes", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAT", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Bitacora, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102020030", gDiariaNodeId, "Comprobantes no contabilizados", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAU", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Documents_Check_Out, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102020031", gDiariaNodeId, "Complementos de Pagos Emitidos", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GBB", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.stamp_up, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102020032", gDiariaNodeId, "Complementos de Pagos Recibidos", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GBA", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.stamp_up, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102020033", gDiariaNodeId, "Comprobantes Cancelados", "", "EXE", "AuditaNET.exe", "&USR &PASS ANCG 0", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Documents_Delete, ImageFormat.Png), "", m_AssemblyName);

				// Sub-Carpeta Reportes
				int gReporteNodeId = menuBAL.CreateMenuItem("0101030033", gMenuId, "Reportes", "", m_AssemblyName);

				// Reportes has three subfolders (Nómina, Pagos and Dashboards); the remaining
				// report options attach to Reportes itself.
				int gPagosG = menuBAL.CreateMenuItem("0101030035", gReporteNodeId, "Nómina", "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030036", gPagosG, "Recibos de Nóminas Duplicados SAT", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAX", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Chart, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030037", gPagosG, "Recibos de Nóminas Excel SAT", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAY", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Chart, ImageFormat.Png), "", m_AssemblyName);

				int gPagos = menuBAL.CreateMenuItem("0101030038", gReporteNodeId, "Pagos", "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030039", gPagos, "Resumen Anual de Pagos", "", "EXE", "AuditaNET.exe", "&USR &PASS ANBS 0", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Chart, ImageFormat.Png), "", m_AssemblyName);

                int gDashboards = menuBAL.CreateMenuItem("0101030051", gReporteNodeId, "Dashboards", "", m_AssemblyName);

                // The DASHBOARD overload takes the id that CLS_DashboardBAL.GetId returns for a
                // fixed dashboard name; in ExecuteAssemblyBookStructure, VerifyDefaultDashboards
                // runs before this method.
                menuBAL.CreateMenuOption("0102030052", gDashboards, "Dashboard Visor Detalle Ingreso", "Dashboard detalles similar al Portal del SAT", "DASHBOARD", new CLS_DashboardBAL().GetId("Dashboard_Visor_Ingreso_SAT_Guardata"), CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Chart, ImageFormat.Png), "", m_AssemblyName);

				// Attached directly to the Reportes node rather than to a subfolder, like every
				// option after it up to Procesos.
				menuBAL.CreateMenuOption("0102030034", gReporteNodeId, "Resumen anual", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GAk", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Chart, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030040", gReporteNodeId, "Reporte Comprobantes", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GBE 0", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030041", gReporteNodeId, "Reporte Ventas Anual", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GBG", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030042", gReporteNodeId, "Reporte Compras Anual", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GBH", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030043", gReporteNodeId, "Reporte Clientes 80-20", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJ", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030044", gReporteNodeId, "Reporte Proveedores 80-20", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJA", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030045", gReporteNodeId, "Reporte Compras por Producto 80-20", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJC", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030046", gReporteNodeId, "Reporte Ventas por Producto 80-20", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJE", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030047", gReporteNodeId, "Reporte Anual de Productos", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJF", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030048", gReporteNodeId, "Reporte Anual Cliente/Proveedor", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJG", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030049", gReporteNodeId, "Reporte Ingresos vs. Egresos", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJD", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);
				menuBAL.CreateMenuOption("0102030050", gReporteNodeId, "Reporte Empresas vs SAT", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GJH", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);

				// Sub-Carpeta Procesos
				int gProcesosNodeId = menuBAL.CreateMenuItem("0101040053", gMenuId, "Procesos", "", m_AssemblyName);
				// 'Verificación de tablas' launches the executable named by m_DefaultGuardataExe
				// with its own parameter string.
				menuBAL.CreateMenuOption("0102040054", gProcesosNodeId, "Verificación de tablas", "", "EXE", m_DefaultGuardataExe, "&USR &PASS GAA", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Documents_Check, ImageFormat.Png), "", m_AssemblyName);
				// The report name is appended with no separator, giving the parameter string '&USR
				// &PASS GKE XXXRPT_CFDI_NO_HAS_REGIMEN_FISCAL_GUARDATA'.
				menuBAL.CreateMenuOption("0102040055", gProcesosNodeId, "Actualización del Régimen Fiscal", "", "DLL", string.Format("{0}", DefaultWinFormsDLL), "&USR &PASS GKE XXX" + "RPT_CFDI_NO_HAS_REGIMEN_FISCAL_GUARDATA", CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.Order, ImageFormat.Png), "", m_AssemblyName);

				// Repare del Menú
				RepairMenu();

			}
			catch (Exception ex)
			{
				// Any failure, including one from RepairMenu, leaves as a new Exception holding
				// only the message text.
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Cleans up after the menu is built: it deletes duplicate rows from the gAgrupaciones
		/// header table and rewrites older menu parameter strings. The two batches run on different
		/// connections, CONFIG.CONN_STRING_BOOK and CONFIG.EstuderConnectionString, and any failure
		/// is rethrown with a 'RepairMenu:' prefix.
		/// </summary>
		private void RepairMenu()
		{
			try
			{
				// Finds the physical header table of the active gAgrupaciones book by joining
				// dbconf_bloq to dbMaestra. If no active book matches, the result formats as empty
				// text, the DELETE statement has no table name and fails, and the error is
				// rethrown with the RepairMenu prefix.
				var TableName = SqlHelper.ExecuteScalar("select Maestra.tab_enc from dbconf_bloq Book left outer join dbMaestra Maestra on (Book.cve_bloq = Maestra.cve_bloq) where des_bloq = 'gAgrupaciones' and Estatus = 'A';", CONFIG.CONN_STRING_BOOK);
				System.Text.StringBuilder dbAccesoQuery = new System.Text.StringBuilder();

				//Eliminamos los registros duplicados implementando un CTE
				dbAccesoQuery.AppendFormat("DELETE FROM {0} ", TableName);
				// The inner query numbers the rows within each DESCRIPCION and deletes every
				// NUM_DOC whose position is above 1, so one row survives per description. Example:
				// three 'Ventas' rows with NUM_DOC 4, 9 and 12 get positions 1, 2 and 3, and two
				// of them are deleted. The window orders by the column it partitions on, so the
				// query does not fix which row keeps position 1.
				dbAccesoQuery.AppendLine("WHERE NUM_DOC IN ");
				dbAccesoQuery.AppendLine("(SELECT NWGP.NUM_DOC  ");
				dbAccesoQuery.AppendLine("FROM ( SELECT  ROW_NUMBER() OVER(PARTITION BY GP.DESCRIPCION  ");
				dbAccesoQuery.AppendLine("ORDER BY GP.descripcion ASC) Position, ");
				dbAccesoQuery.AppendLine("GP.DESCRIPCION,GP.NUM_DOC ");
				// AppendFormat adds no line break, so the trailing spaces in these fragments keep
				// the next keyword separated.
				dbAccesoQuery.AppendFormat("FROM {0} AS GP ) NWGP ", TableName);
				dbAccesoQuery.AppendLine("WHERE NWGP.Position >1 )");
				// Runs on the same book connection that was used to look up the table name.
				SqlHelper.ExecuteNonQuery(dbAccesoQuery.ToString(), CONFIG.CONN_STRING_BOOK);

				System.Text.StringBuilder fixQuery = new System.Text.StringBuilder();
				// Both UPDATE statements are sent in one batch. The first rewrites Guardata rows
				// of TIPO01 1 whose parameters are still '&USR &PASS AA' to the 'GAC' parameters
				// and the Guardata executable.
				fixQuery.AppendLine("update dbDBFILE01 set PARAM01='&USR &PASS GAC', ARCHIVO01='Guardata.exe' where ProgramCode ='Guardata' AND TIPO01=1 AND PARAM01='&USR &PASS AA'");
                // Strips the trailing ' 0' from rows whose parameters are exactly '&USR &PASS GAW
                // 0', the string VerifyGuardataMenu passes for Nóminas Importadas.
                fixQuery.AppendLine("update dbDBFILE01 set PARAM01='&USR &PASS GAW' where PARAM01='&USR &PASS GAW 0' and ProgramCode='Guardata'");
                // Menu rows are updated through CONFIG.EstuderConnectionString, unlike the book
                // table cleaned above.
                SqlHelper.ExecuteNonQuery(fixQuery.ToString(), CONFIG.EstuderConnectionString);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("RepairMenu: {0}", ex.Message));
			}
		}

		/// <summary>
		/// Makes sure a background image file exists in the current working directory, then
		/// registers that path with the client configuration. Returns true on success; every
		/// failure is rethrown with the path in the message.
		/// </summary>
		private bool InstallBackgroundImage()
		{
			bool success = false;
			string backgroundFileName = "FondoGuardata.jpg";
			// Environment.CurrentDirectory is the process working directory, which need not be the
			// executable's folder, so where the file lands depends on how the program was started.
			string backgroundPath = System.IO.Path.Combine(Environment.CurrentDirectory, backgroundFileName);
			try
			{
				// An existing file at this path is kept as it is; the resource is written only
				// when no file is there.
				if (!System.IO.File.Exists(backgroundPath))
				{
					// The resource image is encoded as PNG bytes and written to the path as it is.
					var bckgImage = CLS_Image.ConvertImageToByteArray(Core.My.Resources.Resources.FondoGuardata, ImageFormat.Png);

					CLS_FileAccess.WriteFile(backgroundPath, bckgImage);
				}

				CLS_ClientConfiguration ClientConfigBAL = new CLS_ClientConfiguration();
				// Registration runs on every call, whether or not the file was just written.
				ClientConfigBAL.InstallBackgroundImage(backgroundPath);
				success = true;
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Error al intentar instalar [{0}]: {1}", backgroundPath, ex.Message));
			}
			return success;
		}

		/// <summary>
		/// Builds the Guardata ribbon page and its four groups (Operación, Pagos, Nómina and
		/// Configuración), then links each group to menu options by caption. An element already
		/// present with the same program code, caption and item type is reused instead of inserted
		/// again.
		/// </summary>
		private void VerifyGuardataRibbon()
		{
			int RibbonPageId = 0;
			int RibbonElementId = 0;

			CLS_RibbonConfiguration RibbonConfigurationBAL = new CLS_RibbonConfiguration();
			// The ribbon table is read once. Elements inserted by the helpers below are not added
			// to it, so lookups during this run see only the rows that existed before the call,
			// plus the program codes set by RibbonFixProgramCode.
			DataTable dtRibbonConfig = RibbonConfigurationBAL.GetSimpleTable();

			try
			{
				// Pagina del Ribbon
				RibbonPageId = RibbonAddPage(m_AssemblyName, RibbonConfigurationBAL, dtRibbonConfig);
				// Fix para los child elements que no tiene programcode
				RibbonFixProgramCode(RibbonPageId, ref dtRibbonConfig);

				// Grupo
				RibbonElementId = RibbonAddGroup("Operación", RibbonPageId, RibbonConfigurationBAL, dtRibbonConfig);

				// Options
				List<string> MenuOption = new List<string>();
				// Each caption must match a menu option created by VerifyGuardataMenu; a caption
				// with no matching option throws inside RibbonAddItems and stops the whole ribbon
				// step.
				MenuOption.Add("Catalogo de Clasificaciones");
				MenuOption.Add("Importación de xml");
				MenuOption.Add("Comprobantes Importados");
				MenuOption.Add("Comprobantes Cancelados");
				MenuOption.Add("Resumen anual");
				MenuOption.Add("Reporte Comprobantes");
				RibbonAddItems(MenuOption, RibbonElementId, RibbonConfigurationBAL, dtRibbonConfig);

				// Grupo
				RibbonElementId = RibbonAddGroup("Pagos", RibbonPageId, RibbonConfigurationBAL, dtRibbonConfig);

				// Options
				MenuOption = new List<string>();
				// Items of the Pagos group; in the menu two of these are EXE options and two are
				// DLL options, but the ribbon links them by caption alone.
				MenuOption.Add("Comprobantes con pagos");
				MenuOption.Add("Resumen Anual de Pagos");
				MenuOption.Add("Complementos de Pagos Emitidos");
				MenuOption.Add("Complementos de Pagos Recibidos");
				RibbonAddItems(MenuOption, RibbonElementId, RibbonConfigurationBAL, dtRibbonConfig);

				// Grupo
				RibbonElementId = RibbonAddGroup("Nómina", RibbonPageId, RibbonConfigurationBAL, dtRibbonConfig);

				// Options
				MenuOption = new List<string>();
				MenuOption.Add("Nóminas Importadas");
				RibbonAddItems(MenuOption, RibbonElementId, RibbonConfigurationBAL, dtRibbonConfig);

				// Grupo
				RibbonElementId = RibbonAddGroup("Configuración", RibbonPageId, RibbonConfigurationBAL, dtRibbonConfig);

				// Options
				MenuOption = new List<string>();
				// Items of the Configuración group come from the 'Configuración Básica' menu
				// folder, including the three INTEGRADOR options.
				MenuOption.Add("Clientes");
				MenuOption.Add("Proveedores");
				MenuOption.Add("Trabajadores");
				MenuOption.Add("Ctas contables productos");
				MenuOption.Add("Ctas contables Prod-Proveedores");
				MenuOption.Add("Ctas contables Per-Ded-Trabajador");
				RibbonAddItems(MenuOption, RibbonElementId, RibbonConfigurationBAL, dtRibbonConfig);
			}
			catch (Exception ex)
			{
				// Rethrown with only the message and no method-name prefix, unlike RepairMenu and
				// the other verification steps.
				throw new Exception(ex.Message);
			}
		}

		// Función para Llenar los Catalogos que usa el sistema
		private void FillDefaultDataSource()
		{
			// Carga de catalogos
			CLS_gOrigen gOrigenBAL = new CLS_gOrigen();
			// Loads default catalog rows for origen, tipo de comprobante, the general
			// configuration and agrupaciones, in that order. There is no try block, so a failure
			// propagates unchanged to ExecuteAssemblyBookStructure.
			gOrigenBAL.FillDefaulDataBase();

			CLS_gTipoComprobante gTipoComprobanteBAL = new CLS_gTipoComprobante();
			gTipoComprobanteBAL.FillDefaulDataBase();

			CLS_GeneralConfigBAL gGeneralConfigBAL = new CLS_GeneralConfigBAL();
			gGeneralConfigBAL.FillDefaulDataBase();
			CLS_AgrupacionesBAL gAgrupacionesBAL = new CLS_AgrupacionesBAL();
			gAgrupacionesBAL.FillDefaulDataBase();
		}

		/// <summary>
		/// VerifyRecibosNominaConfigurations Realizar la configuración necesaria 
		/// de subsets para Nomina, para poder mostrar los nodos, 
		/// Generar un DataSet para filtrar sin error el Codigo del grupo
		/// </summary>
		private void VerifySubsetConfigurations()
		{
			// Creates or fetches the default subsets: the bitácora, one per additional-component
			// book (clients, products, suppliers, product-supplier, workers and product-worker),
			// the two generic payment views, the multiempresa bitácora and the operations view.
			try
			{

				CLS_BitacoraBAL BitacoraBAL = new CLS_BitacoraBAL();
				BitacoraBAL.GetOrCreateBitacoraSubset(0);

				// Each additional-component book has its own nested class in
				// CLS_AdditionalComponentsBAL, and each creates its default subset on its own.
				CLS_AdditionalComponentsBAL.eClient eClient = new CLS_AdditionalComponentsBAL.eClient();
				eClient.GetOrCreateDefaultSubset();

				CLS_AdditionalComponentsBAL.eProduct eProduct = new CLS_AdditionalComponentsBAL.eProduct();
				eProduct.GetOrCreateDefaultSubset();

				CLS_AdditionalComponentsBAL.eSupplier eSupplier = new CLS_AdditionalComponentsBAL.eSupplier();
				eSupplier.GetOrCreateDefaultSubset();

				CLS_AdditionalComponentsBAL.eProductSupplier eProductSupplier = new CLS_AdditionalComponentsBAL.eProductSupplier();
				eProductSupplier.GetOrCreateDefaultSubset();

				CLS_AdditionalComponentsBAL.eTrabajador eTrabajador = new CLS_AdditionalComponentsBAL.eTrabajador();
				eTrabajador.GetOrCreateDefaultSubset();

				CLS_AdditionalComponentsBAL.eProductTrabajador eProductTrabajador = new CLS_AdditionalComponentsBAL.eProductTrabajador();
				eProductTrabajador.GetOrCreateDefaultSubset();

				// aqui empieza pagos 
				var pagosBAL = new CLS_RecepcionPagosBAL();
				// The two generic payment subsets are keyed by the labels 'Proveedores' and
				// 'Clientes', the same labels VerifyDefaultReports passes to its payment report
				// builders; the returned objects supply the Id needed below.
				var gensbsetIdProvader = pagosBAL.GetOrCreateSubsetGenericPagosProveedoresClientes(0, "Proveedores");
				var gensbsetIdCliente = pagosBAL.GetOrCreateSubsetGenericPagosProveedoresClientes(0, "Clientes");

				// Buttons are added to each subset through its Id, so the subsets must be fetched
				// or created first; a null result from the calls above would make the Id access
				// throw.
				pagosBAL.AddBotonesVisualesToSubsetPagosProveedoresClientes(gensbsetIdProvader.Id, 0);
				pagosBAL.AddBotonesVisualesToSubsetPagosProveedoresClientes(gensbsetIdCliente.Id, 0);

				CLS_BitacoraMultiempresa_BAL BitacoraMultiempresa_BAL = new CLS_BitacoraMultiempresa_BAL();

				BitacoraMultiempresa_BAL.GetOrCreateSubsetGenericBitacoraMultiempresa();

				// The 'Operaciones' subset is created last, after the multiempresa subset, on the
				// same payments BAL.
				pagosBAL.GetOrCreateSubsetOperacion(0, "Operaciones");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Creates or fetches every predefined print format and report in a fixed sequence, sharing
		/// one gMaestraBAL and one set of field-name objects. There is no try block, so a failure
		/// in any call skips all later ones and propagates to ExecuteAssemblyBookStructure.
		/// </summary>
		private void VerifyDefaultReports()
		{
			// Creacion del formato de impresión predefinido
			CLS_gComprobanteBAL gComprobanteBAL = new CLS_gComprobanteBAL();
			// The print formats for comprobantes and recibos are created before any report.
			gComprobanteBAL.GetOrCreateDefaultFormatPrint();
			CLS_ReciboBAL ReciboBAL = new CLS_ReciboBAL();
			ReciboBAL.GetOrCreateDefaultFormatPrint();
			CLS_gMaestraBAL gMaestraBAL = new CLS_gMaestraBAL();
			gMaestraBAL.GetOrCreateResumenMensual();
			gMaestraBAL.GetOrCreateResumenAnual();
			gMaestraBAL.GetOrCreateResumenMensualCancelados();
			gMaestraBAL.GetOrCreateGetGenericPayments(0);

			gMaestraBAL.CreateReportComprobantes_de_Pago();

			// Creacion de reporte de recibos de nóminas
			var Datos = new CLS_gMaestraInfo.FieldNames();
			// The FieldNames holders are created once and passed to each builder that needs column
			// names, so all the reports below share the same instances.
			var comprobante = new CLS_gComprobanteInfo.FieldNames();

			var detalleComprobante = new CLS_gComprobanteDetalleInfo.FieldNames();
			var recibospago = new CLS_ReciboInfo.FieldNames();
			var Pago = new CLS_Pago.FieldNames();
			var DoctoRelacionado = new CLS_DoctoRelacionado.FieldNames();

			// Most builders receive 0 as their first argument; only the three product reports are
			// repeated with 1 further down.
			gMaestraBAL.GetOrCreateGetGenericRecibosDuplicados(0, Datos, comprobante, recibospago);
			gMaestraBAL.GetOrCreateGetGenericGetNominaExcel(0, Datos, comprobante, recibospago);
			// Called once for 'Proveedores' and once for 'Clientes' with the same field-name
			// objects.
			gMaestraBAL.GetOrCreateGenericPagosProveedoresClientes(0, "Proveedores", Datos, Pago, DoctoRelacionado);
			gMaestraBAL.GetOrCreateGenericPagosProveedoresClientes(0, "Clientes", Datos, Pago, DoctoRelacionado);
			gMaestraBAL.GetOrCreateResumenAnualPagosG();
			gMaestraBAL.GerCreateGenericComprobantes(0, Datos, comprobante);
			gMaestraBAL.GetOrCreateGetReporteFacturasDetallado(0, Datos, comprobante, detalleComprobante);
			gMaestraBAL.GetOrCreateGetReporteFacturasResumen(0, Datos, comprobante);

			// The per-client, per-supplier and per-product reports each take only the field-name
			// holders they need.
			gMaestraBAL.GetOrCreateGetReporteGetVentasCliente_100(0, Datos, comprobante);
			gMaestraBAL.GetOrCreateGetReporteGetComprasProveedor_100(0, Datos, comprobante);
			gMaestraBAL.GetOrCreateGetReporteGetComprasProducto_100(0, Datos, comprobante, detalleComprobante);
			gMaestraBAL.GetOrCreateGetReporteGetVentasProducto_100(0, Datos);
			gMaestraBAL.GetOrCreateGetReporteGetFacturasDuplicadas(0, Datos);
			gMaestraBAL.GetOrCreateGetReporteVentasAnualGeneric(0, Datos, comprobante);
			gMaestraBAL.GetOrCreateGetReporteComprasAnualGeneric(0, Datos, comprobante);

			gMaestraBAL.GetOrCreateReportVentasCliente8020Generic(0, Datos);
			gMaestraBAL.GetOrCreateReportComprasProveedores8020Generic(0, Datos, comprobante);
			gMaestraBAL.GetOrCreateReportComprasProductos8020Generic(0, Datos, comprobante, detalleComprobante);

			// This builder takes no field-name objects, only the 0 argument.
			gMaestraBAL.GetOrCreateReportIngresosVsEgresosGeneric(0);

			gMaestraBAL.GetOrCreateReportVentasProducto8020Generic(0, Datos, detalleComprobante);
			gMaestraBAL.GetOrCreateReportProductsAnual2Generic(0, Datos, comprobante, detalleComprobante);
			// AuditaNET.exe opens the product reports over these books by their plain names (ANAX, ANAY, ANBB).
			gMaestraBAL.GetOrCreateReportComprasProductos8020Generic(1, Datos, comprobante, detalleComprobante);
			// Together with the call just before it, these repeat the three product reports with 1
			// as their first argument, so each of them is built in both the 0 and the 1 variant.
			gMaestraBAL.GetOrCreateReportVentasProducto8020Generic(1, Datos, detalleComprobante);
			gMaestraBAL.GetOrCreateReportProductsAnual2Generic(1, Datos, comprobante, detalleComprobante);

			gMaestraBAL.GetCreateClientSupplierCube(0, Datos);

			gMaestraBAL.GetOrCreateReportDashBoardEmpresasVsSATAnual();

			// The facturas-with-payments reports follow the same Proveedores/Clientes pair as the
			// payment reports above.
			gMaestraBAL.GetOrCreateGenericFacturasPagosProveedoresClientes(0, "Proveedores", Datos, Pago, DoctoRelacionado);
			gMaestraBAL.GetOrCreateGenericFacturasPagosProveedoresClientes(0, "Clientes", Datos, Pago, DoctoRelacionado);

             CLS_BitacoraImportacion_BAL BitacoraImportacion_BAL = new CLS_BitacoraImportacion_BAL();
             // The import log report comes from its own business class rather than from
             // gMaestraBAL.
             BitacoraImportacion_BAL.GetOrCreateReporteBitacora();

			gMaestraBAL.GetOrCreateResumenOperacion();

			var oCLS_BitacoraMultiempresa = new CLS_BitacoraMultiempresa_BAL();
			oCLS_BitacoraMultiempresa.GetOrCreateReporteBitacoraEnc();
			// Multiempresa log reports are created header first, then detail.
			oCLS_BitacoraMultiempresa.GetOrCreateReporteBitacoraDet();

			//DIOT
			CLS_DIOT_BAL oCLS_DIOT = new CLS_DIOT_BAL();
			// DIOT reports for invoices, payments and pedimento partidas, built by a single
			// CLS_DIOT_BAL instance.
			oCLS_DIOT.GetFacturasDIOT();
			oCLS_DIOT.GetPayments();
			oCLS_DIOT.GetOrCreateReportPedimentosPartidas();

			CLS_ReportsBAL oCLS_Reports = new CLS_ReportsBAL();
			// The report groups for the SAT viewer dashboards are created here, before
			// VerifyDefaultDashboards runs in ExecuteAssemblyBookStructure.
			oCLS_Reports.GetOrCreateGroupReportsDashboardVisorSAT();
			oCLS_Reports.CreateGroupReportsDashboardVisoresSAT();
            
			//Crear el reporte de CFDI sin Régimen Fiscal
			oCLS_Reports.GetOrCreateReportCFDINoHasRegimenFiscal();			
        }

		/// <summary>
		/// Creates the dashboard groups for the two SAT viewer families, each followed by its
		/// process dashboard group. There is no try block, so a failure propagates unchanged.
		/// </summary>
		private void VerifyDefaultDashboards()
		{
            // Dashboards SAT
			CLS_DashboardsBAL DashboardBAL = new CLS_DashboardsBAL();
			DashboardBAL.CreateGroupDashboardsVisorSAT();
			DashboardBAL.CreateGroupProcessesDashboardsVisorSAT();

			DashboardBAL.CreateGroupDashboardsVisoresSAT();
			DashboardBAL.CreateGroupProcessesDashboardsVisoresSAT();

		}

		/// <summary>
		/// Verifies the stored procedures for recibos, DIOT, bulk upload and the SAT viewers, in
		/// that order. Any failure is rethrown with the method name prefixed, so the message shows
		/// which step broke.
		/// </summary>
		private void VerifyDefaultStoredProcedures()
		{
			try
			{
				//RECIBOS
				new CLS_ReciboBAL().VerifyDefaultStored();

                //DIOT
                CLS_DIOT_BAL CLS_DIOT_BAL = new CLS_DIOT_BAL();
                CLS_DIOT_BAL.VerifyDefaultStoredProcedures();

				CLS_DefaultProceduresBAL CLS_DefaultProceduresBAL = new CLS_DefaultProceduresBAL();
				// One CLS_DefaultProceduresBAL instance handles both the bulk-upload procedure and
				// the viewer procedures.
				CLS_DefaultProceduresBAL.VerifyBulkUploadProcedure();

				CLS_DefaultProceduresBAL.CreateProceduresVisoresSAT();

			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("VerifyDefaultStoredProcedures: {0}", ex.Message));
			}
			
		}

		/// <summary>
		/// Creates the SQL functions for recibos, then those for gMaestra. There is no try block,
		/// so errors propagate unchanged.
		/// </summary>
		private void VerifyDefaultFunctions()
		{
			CLS_ReciboBAL ReciboBAL = new CLS_ReciboBAL();
			ReciboBAL.VerifyDefaultFunctions();
			CLS_gMaestraBAL gMaestraBAL = new CLS_gMaestraBAL();
			gMaestraBAL.VerifyDefaultFunctions();
		}

		/// <summary>
		/// Creates or fetches default integrador entries for clients, suppliers and employees;
		/// VerifyGuardataMenu later adds INTEGRADOR options for the same three groups.
		/// </summary>
		private void VerifyDefaultIntegrador()
		{
			//Cliente
			Client oCliente = new Client();
			oCliente.GetOrCreateDefaultIntegrador();
			// Proveedos
			CLS_SupplierBAL oProveedos = new CLS_SupplierBAL();
			oProveedos.GetOrCreateDefaultIntegrador();

			//Trabajadores
			CLS_EmployeeBAL oEmployeeBAL = new CLS_EmployeeBAL();
			oEmployeeBAL.GetOrCreateDefaultIntegrador();
		}

		/// <summary>
		/// Creates the environment variables used by the SAT viewers (last update, decimal limit,
		/// rounding style, the RFC/regime generation type, the start year and the module), then the
		/// portal viewer's own last-update variable. Failures are rethrown with the message and
		/// stack trace joined into one string.
		/// </summary>
		private void VerifyDefaultMinetraEnv()
		{
			try
			{
				CLS_VisoresSATBAL VisoresSATBAL = new CLS_VisoresSATBAL();
				VisoresSATBAL.CreateVarEnvLastUpdate();
				VisoresSATBAL.CreateVarEnvLimitDecimals();
				VisoresSATBAL.CreateVarEnvStyleOfRound();
				VisoresSATBAL.CreateVarEnvTyperRFCRegimenesGeneration();
				VisoresSATBAL.CreateVarEnvYearInitGeneration();
				VisoresSATBAL.CreateVarEnvModuleGeneration();

				CLS_VisorPortalSATBAL VisorPortalSATBAL = new CLS_VisorPortalSATBAL();
				VisorPortalSATBAL.CreateVarEnvLastUpdate();

			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("VerifyDefaultMinetraEnv: {0} {1} {2}", ex.Message, "\r\n", ex.StackTrace));
			}
		}

		/// <summary>
		/// Back-fills MesGrupo and AnioGrupo on gGruposNombre rows that lack either value, taking
		/// both from the first matching row of the gGruposComprobantes header table. Rows with no
		/// matching comprobante group keep their nulls, and all changes are saved by one Update
		/// call.
		/// </summary>
		private void scriptGruposAnioMes()
		{
			// Variables
			string TableName = string.Empty;
			DataTable dtNomina = null;

			try
			{
				// The physical table name is resolved at run time and concatenated into the SQL
				// below.
				TableName = new CLS_MAESTRA().GetHeaderTableName("gGruposComprobantes");

				// Obtiene los datos del grupo
				CLS_BookDataset GruposNombreDS = new CLS_BookDataset("gGruposNombre", "(MesGrupo Is NULL OR AnioGrupo Is NULL) and num_doc > 0");
				// Only rows where MesGrupo or AnioGrupo is NULL and num_doc is positive are
				// loaded, so groups that are already filled are never rewritten.
				if (GruposNombreDS != null && GruposNombreDS.HeaderTable.Rows.Count > 0)
				{
					foreach (DataRow rowGrupo in GruposNombreDS.HeaderTable.Rows)
					{
						// Codigo para el Mes y Año
						// obtiene el mes y el año de los grupos de nomina
						Int32 GrupoNombreId = Convert.ToInt32(rowGrupo["num_doc"]);
						// Reads every matching row on CONFIG.SystemConnectionString, a different
						// connection from the book string used elsewhere in this class, but only
						// the first row is used.
						dtNomina = SqlHelper.ExecuteDatatable("SELECT * FROM " + TableName + " WHERE GruposNombreId=" + Convert.ToString(GrupoNombreId) + " AND num_Doc>0", CONFIG.SystemConnectionString.Trim());
						if (dtNomina != null && dtNomina.Rows.Count > 0)
						{
							// Mes holds a month name and Año a number. Example: a first row with
							// Mes ' marzo ' gives MesGrupo 3 through obtenMes, and Año is copied
							// to AnioGrupo unchanged. An unrecognised month name yields 0, and a
							// DBNull Año makes Convert.ToInt32 throw.
							string Mes = Convert.ToString(dtNomina.AsEnumerable().ElementAtOrDefault(0)["Mes"]);
							Int32 Anio = Convert.ToInt32(dtNomina.AsEnumerable().ElementAtOrDefault(0)["Año"]);

							int MesInt = obtenMes(Mes);

							rowGrupo["MesGrupo"] = MesInt; // se agregan el mes y año al grupo nombre
							rowGrupo["AnioGrupo"] = Anio;
						}
					}
					// A single Update writes back every modified row; it runs even when no row
					// changed.
					GruposNombreDS.Update();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Maps a Spanish month name to 1 through 12, ignoring case and surrounding spaces: ' Marzo
		/// ' becomes 'MARZO' and returns 3. Any other text, including an English month name,
		/// returns 0, and a null argument throws from ToUpper and is rethrown.
		/// </summary>
		private int obtenMes(string MesNombre)
		{
			int Mes = 0;
			try
			{
				string mesMayuscula = MesNombre.ToUpper().Trim();
				switch (mesMayuscula)
				{
					case "ENERO":

						Mes = 1;
						break;

					case "FEBRERO":

						Mes = 2;
						break;

					case "MARZO":

						Mes = 3;
						break;

					case "ABRIL":

						Mes = 4;
						break;

					case "MAYO":

						Mes = 5;
						break;

					case "JUNIO":

						Mes = 6;
						break;

					case "JULIO":

						Mes = 7;
						break;

					case "AGOSTO":

						Mes = 8;
						break;

					case "SEPTIEMBRE":

						Mes = 9;
						break;

					case "OCTUBRE":

						Mes = 10;
						break;

					case "NOVIEMBRE":

						Mes = 11;
						break;

					case "DICIEMBRE":

						Mes = 12;
						break;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return Mes;
		}

		/// <summary>
		/// Creates the indexes on the comprobante, recibo, gMaestra and product tables, updating
		/// the wait-form text before the slower ones. It shows the wait form itself and closes it
		/// in finally, so it needs no splash from its caller.
		/// </summary>
		private void CreaIndicesATablas()
		{
			try
			{
				// Calls ShowForm even when ExecuteAssemblyBookStructure has already shown a wait
				// form; ShowWaitForm is called only when Default exists and the splash is not
				// visible.
				DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(new System.Windows.Forms.Form(), typeof(WaitForm1), true, true, false);
				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null)
				{
					if (!DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
						DevExpress.XtraSplashScreen.SplashScreenManager.Default.ShowWaitForm();
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Guardata: Verificando estructuras...");
				}

				CLS_gComprobanteBAL gComprobanteBAL = new CLS_gComprobanteBAL();
				gComprobanteBAL.CreateIdgMaestraIndex();

				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Creando indice relacion NC...");
				// The related-CFDI index is created on the same comprobante BAL, after the
				// gMaestra id index.
				gComprobanteBAL.CreateIndexComprobanteCFDIRelacionado();

				CLS_ReciboBAL ReciboBAL = new CLS_ReciboBAL();
				// Both recibo indexes are created before the gMaestra and product indexes.
				ReciboBAL.CreateIdComprobanteIndex();
				ReciboBAL.CreateClaveNominaIndex();
				CLS_gMaestraBAL gMaestraBAL = new CLS_gMaestraBAL();
				// Despite its variable name this is a CLS_ProductBAL; it creates the product index
				// on CONFIG.CONN_STRING_BOOK.
				CLS_ProductBAL productSupplierBAL = new CLS_ProductBAL();

				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Resumen Anual...");
				gMaestraBAL.CreateResumenAnualIndex();
				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Comprobantes Importados...");
				gMaestraBAL.CreateComprobantesImportadosIndex();
				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Comprobantes Con Pago...");
				gMaestraBAL.CreateComprobantesConPagoIndex();
				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Productos...");
				productSupplierBAL.CreateIndexProductosNUM_DOCAndClave(CONFIG.CONN_STRING_BOOK);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Closes the wait form on success and on failure, so ExecuteAssemblyBookStructure
				// continues with no visible wait form.
				if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
					DevExpress.XtraSplashScreen.SplashScreenManager.Default.CloseWaitForm();
			}
		}

		/// <summary>
		/// Función para Crear un Item
		/// </summary>
		/// <param name="MenuForm">DataTable de los Items</param>
		/// <param name="MenuConfiguration">Opcion del Menú</param>
		/// <returns>El Id de la Option del Item</returns>
		public int CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, CLS_MenuInfo MenuConfig, CLS_MenuOptionInfo OptionConfig)

		{
			// Returns the id of an existing entry whose OptionName equals MenuConfig.OptionName,
			// or creates one from MenuConfig and OptionConfig when none is found. The lookup uses
			// only the in-memory Menus list, and entries created here are not added to it.
			int MenuId = 0;
			int MenuIdTemp = MenuFindOptionId(MenuConfig.OptionName, Menus);
			if (MenuIdTemp > 0)
			{
				MenuId = MenuIdTemp;
			}
			else
			{
				MenuId = MenuBAL.CreateMenuItem(MenuConfig, OptionConfig);
			}
			return MenuId;
		}


		/// <summary>
		/// Función para Crear un Item
		/// </summary>
		/// <param name="MenuForm">DataTable de los Items</param>
		/// <returns>El Id de la Option del Item</returns>
		public int CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, String Caption, string Description, string ProgramCode)
		{
			// Same find-or-create by caption as the overload above; when Caption is absent from
			// Menus, it creates a plain item under ParentId.
			int MenuId = 0;
			int MenuIdTemp = MenuFindOptionId(Caption, Menus);
			if (MenuIdTemp > 0)
			{
				MenuId = MenuIdTemp;
			}
			else
			{
				MenuId = MenuBAL.CreateMenuItem(ParentId, Caption, Description, ProgramCode);
			}
			return MenuId;
		}

		/// <summary>
		/// Función para Crear un Item
		/// </summary>
		/// <param name="MenuForm">DataTable de los Items</param>
		/// <returns>El Id de la Option del Item</returns>
		public int CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, String Caption, string Description,
			string OptionType, int OptionId, byte[] Icon, string UrlDocumentation, string ProgramCode)
		{
			// Find-or-create for an option that points at an integer OptionId; the last argument
			// to CLS_MENU.CreateMenuOption is always an empty string.
			int MenuId = 0;
			int MenuIdTemp = MenuFindOptionId(Caption, Menus);
			if (MenuIdTemp > 0)
			{
				MenuId = MenuIdTemp;
			}
			else
			{
				MenuId = MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType, OptionId, Icon, UrlDocumentation, ProgramCode, "");
			}
			return MenuId;
		}

		/// <summary>
		/// Función para Crear un Item
		/// </summary>
		/// <param name="MenuForm">DataTable de los Items</param>
		/// <returns>El Id de la Option del Item</returns>
		public int CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, String Caption, string Description,
			string OptionType, string AssemblyPath, string Parameters, byte[] Icon, string UrlDocumentacion, string ProgramCode)
		{
			// Find-or-create for an option that launches an assembly or executable with a
			// parameter string. An existing entry is returned by caption alone, even when its path
			// or parameters differ from the ones given.
			int MenuId = 0;
			int MenuIdTemp = MenuFindOptionId(Caption, Menus);
			if (MenuIdTemp > 0)
			{
				MenuId = MenuIdTemp;
			}
			else
			{
				MenuId = MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType, AssemblyPath, Parameters, Icon, UrlDocumentacion, ProgramCode, "");
			}
			return MenuId;
		}

		/// <summary>
		/// Compares OptionName with null treated as an empty string on both sides and returns the
		/// Id of the first match; a null list or no match yields 0. Example: with Menus holding
		/// 'Clientes' as Id 42, 'Clientes' returns 42 and 'Proveedores' returns 0, which the
		/// callers read as 'create it'.
		/// </summary>
		public int MenuFindOptionId(String OptionName, List<CLS_MenuInfo> Menus)
		{
			CLS_MenuInfo info = Menus == null ? null : Menus.Find(x => (x.OptionName ?? "") == (OptionName ?? ""));
			return info == null ? 0 : info.Id;
		}

		// Función para Crear un Página del Ribbon
		private int RibbonAddPage(string PageName, CLS_RibbonConfiguration RibbonConfigurationBAL, DataTable dtRibbonConfig)
		{
			// Looks for an existing page (ItemType 0) with this caption and program code and
			// inserts it as a parent only when none is found.
			int PageId = 0;
			CLS_RibbonConfigurationInfo RibbonConfigurationInfo = new CLS_RibbonConfigurationInfo();
			RibbonConfigurationInfo.Descripcion = PageName;
			RibbonConfigurationInfo.ParentId = 0;
			RibbonConfigurationInfo.Order = 0;
			RibbonConfigurationInfo.ItemType = 0;
			RibbonConfigurationInfo.ProgramCode = m_AssemblyName;
			int PageIdTemp = RibbonFindElementId(dtRibbonConfig, RibbonConfigurationInfo);
			if (PageIdTemp > 0)
			{
				PageId = PageIdTemp;
			}
			else
			{
				PageId = RibbonConfigurationBAL.InsertParent(RibbonConfigurationInfo);
			}
			return PageId;
		}

		// Función para Crear un Grupo del Ribbon
		private int RibbonAddGroup(string GroupName, int PageId, CLS_RibbonConfiguration RibbonConfigurationBAL, DataTable dtRibbonConfig)
		{
			// Same lookup-then-insert for a group (ItemType 1). The lookup ignores ParentId, so a
			// group with the same caption and program code under any page counts as a match.
			int GroupId = 0;
			CLS_RibbonConfigurationInfo RibbonConfigurationInfo = new CLS_RibbonConfigurationInfo();
			RibbonConfigurationInfo.Descripcion = GroupName;
			RibbonConfigurationInfo.ParentId = PageId;
			RibbonConfigurationInfo.Order = 0;
			RibbonConfigurationInfo.ItemType = 1;
			RibbonConfigurationInfo.ProgramCode = m_AssemblyName;
			int GroupIdTemp = RibbonFindElementId(dtRibbonConfig, RibbonConfigurationInfo);
			if (GroupIdTemp > 0)
			{
				GroupId = GroupIdTemp;
			}
			else
			{
				GroupId = RibbonConfigurationBAL.InsertParent(RibbonConfigurationInfo);
			}
			return GroupId;
		}

		// Función para Crear los Items del Ribbon
		private void RibbonAddItems(List<string> MenuOption, int GroupId, CLS_RibbonConfiguration RibbonConfigurationBAL, DataTable dtRibbonConfig)
		{
			// Adds each named menu option as a ribbon item (ItemType 2) under GroupId, unless an
			// item with the same caption, program code and type already exists. The option table
			// is fetched once per call and searched by its Opcion column.
			DataTable dtMenuOption = RibbonConfigurationBAL.GetOptionMenu();
			foreach (string MenuCar in MenuOption)
			{
				// If no option has this caption, Select returns an empty array and GetValue(0)
				// throws, stopping the rest of the list. Column 0 is read as the option id and
				// column 1 as its description.
				DataRow drOption = (DataRow)dtMenuOption.Select(string.Format("Opcion = '{0}'", MenuCar)).GetValue(0);
				int MenuOptionId = Convert.ToInt32(drOption[0]);
				string MenuDescription = Convert.ToString(drOption[1]);

				CLS_RibbonConfigurationInfo RibbonConfigurationInfo = new CLS_RibbonConfigurationInfo();
				RibbonConfigurationInfo.MenuOptionId = MenuOptionId;
				RibbonConfigurationInfo.Descripcion = MenuDescription;
				RibbonConfigurationInfo.ItemType = 2;
				RibbonConfigurationInfo.Order = 0;
				RibbonConfigurationInfo.ParentId = GroupId;
				RibbonConfigurationInfo.ProgramCode = m_AssemblyName;

				// The check uses the description taken from the option row, not MenuCar, and
				// ignores ParentId, so an item already present in any Guardata group is not added
				// again.
				if (RibbonFindElementId(dtRibbonConfig, RibbonConfigurationInfo) <= 0)
				{
					RibbonConfigurationBAL.InsertChild(RibbonConfigurationInfo);
				}
			}
		}

		// Función para obtener el Id de un Elemento del Ribbon
		public int RibbonFindElementId(DataTable dtRibbonConfig, CLS_RibbonConfigurationInfo RibbonConfigurationInfo)
		{
			// Filters the cached ribbon table on ProgramCode, Description and ItemType and returns
			// the Id of the first matching row; a null or empty table, or no match, returns 0. The
			// Descripcion property is matched against the table's Description column.
			int ElementId = 0;
			DataRow[] drData = null;
			if (dtRibbonConfig != null && dtRibbonConfig.Rows.Count > 0)
			{
				drData = dtRibbonConfig.Select(string.Format("ProgramCode = '{0}' and Description = '{1}' and ItemType = '{2}'", RibbonConfigurationInfo.ProgramCode, RibbonConfigurationInfo.Descripcion, RibbonConfigurationInfo.ItemType));
				if (drData != null && drData.Length > 0)
				{
					ElementId = Convert.ToInt32(drData[0]["Id"]);
				}
			}
			return ElementId;
		}

		/// <summary>
		/// Fix para asignar el programcode a los child elements para poder quitar o dar acceso a los items del ribbon
		/// </summary>
		/// <param name="ParentId"></param>
		/// <param name="dtRibbonConfig"></param>
		/// <returns></returns>
		public int RibbonFixProgramCode(int ParentId, ref DataTable dtRibbonConfig)
		{
			// Gives the Guardata program code to children of ParentId that have none, first in the
			// cached DataTable so later lookups in this run match them, then in
			// dbRibbonConfiguration. Returns the rows affected by the UPDATE; when the cached
			// table has no such rows, the UPDATE is skipped and 0 is returned.
			int RecordsAffected = 0;
			try
			{
				DataRow[] drParents = dtRibbonConfig.Select(string.Format("isnull(ProgramCode,'') = '' and ParentId = {0}", ParentId));
				if (drParents != null && drParents.Length > 0)
				{
					foreach (DataRow drParent in drParents)
						drParent["ProgramCode"] = m_AssemblyName;

					// Uses the same condition as the in-memory Select and runs on
					// CONFIG.EstuderConnectionString; failures are rethrown with the method name
					// prefixed.
					RecordsAffected = SqlHelper.ExecuteNonQuery(string.Format("update dbRibbonConfiguration set ProgramCode = '{0}' where isnull(ProgramCode,'') = '' and ParentId = '{1}'", 
						m_AssemblyName, ParentId), CONFIG.EstuderConnectionString);
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("RibbonFixProgramCode: {0}", ex.Message));
			}
			return RecordsAffected;
		}

		//Funcion para insertar los datos por default a las tablas
		public void InsertDefaultRegisters()
		{
			// Inserts default rows for document types and the web-service configuration, then
			// loads import field definitions from CSV. Failures are rethrown with the method name
			// prefixed.
			try
			{
				//Tipo de Documentos
				CLS_gTipoDocumentoBAL CLS_gTipoDocumentoBAL = new CLS_gTipoDocumentoBAL();
				CLS_gTipoDocumentoBAL.InsertDefaultRegisters();

				CLS_gConfiguracionWS_BAL CLS_gConfiguracionWS_BAL = new CLS_gConfiguracionWS_BAL();
				CLS_gConfiguracionWS_BAL.InsertDefaultRegisters();

                // Built with an empty string, like the other import BALs listed in
                // GetDefaultBookStruct.
                CLS_FieldsImport_BAL CLS_FieldsImport_BAL = new CLS_FieldsImport_BAL("");
                CLS_FieldsImport_BAL.ImportarCSV();
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("InsertDefaultRegisters: {0}", ex.Message));
			}
		}
	
		/// <summary>
		/// Checks the fields of the payment complement, comercio exterior and comprobante detail
		/// books, in that order. Any failure is rethrown with the message and stack trace joined
		/// into one string.
		/// </summary>
		public void VerifyFields()
		{
			try
			{
				//Pagos
				CLS_ComplementosPagosBAL oCLS_ComplementosPagos = new CLS_ComplementosPagosBAL();
				oCLS_ComplementosPagos.VerifyFieldsComplementosPagos();

				CLS_gComercioExteriorBAL oCLS_gComercioExteriorBAL = new CLS_gComercioExteriorBAL();
				oCLS_gComercioExteriorBAL.VerifyFieldsComercioExterior();

				CLS_gComprobanteBAL oCLS_gComprobanteBAL = new CLS_gComprobanteBAL();
				oCLS_gComprobanteBAL.VerifyDetailFields();
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("VerifyFields: {0} {1} {2}", ex.Message, "\r\n", ex.StackTrace));
			}
		}

		/// <summary>
		/// Alters columns of gMaestra, the comprobante header and the payments books. It runs last
		/// in ExecuteAssemblyBookStructure, just before the commit.
		/// </summary>
		public void AlterFieldsBooks()
		{
			try
			{
				//Maestra
				CLS_gMaestraBAL oCLS_gMaestraBAL = new CLS_gMaestraBAL();
				oCLS_gMaestraBAL.AlterFieldsMaestra();

				CLS_gComprobanteBAL oCLS_gComprobanteBAL = new CLS_gComprobanteBAL();
				oCLS_gComprobanteBAL.AlterFieldsComprobanteENC();

				CLS_ComplementosPagosBAL oCLS_ComplementosPagos = new CLS_ComplementosPagosBAL();
				oCLS_ComplementosPagos.AlterFieldsPagos();
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("AlterFieldsBooks: {0} {1} {2}", ex.Message, "\r\n", ex.StackTrace));
			}
		}

		/// <summary>
		/// Creates the helper report group. It runs second in ExecuteAssemblyBookStructure, right
		/// after VerifyFixes, and failures carry the method name, message and stack trace.
		/// </summary>
		public void VerifyDefaultHelpers()
		{
			try
			{
				CLS_ReportsBAL oCLS_ReportsBAL = new CLS_ReportsBAL();
				oCLS_ReportsBAL.CreateGroupHelpers();				
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("VerifyDefaultHelpers: {0} {1} {2}", ex.Message, "\r\n", ex.StackTrace));
			}
		}

		/// <summary>
		/// Creates the SQL functions for string splitting, end of month, building dates from parts,
		/// SAT rounding and precision limits, then discards SAT viewer data from before a fixed
		/// cutoff. It runs first among the module's own steps, right after the base structure step.
		/// </summary>
		public void VerifyFixes()
		{
			try
			{
				CLS_FixesBAL oCLS_FixesBAL = new CLS_FixesBAL();
				oCLS_FixesBAL.CreateSQLFunctionStringSplit();				//Se cambio por Validacion Factura electronica 3.3
				oCLS_FixesBAL.CreateSQLFunctionEOMonth();					//Se cambio por Validacion Factura electronica 3.3
				oCLS_FixesBAL.CreateSQLFunctionDateFromParts();				//Se cambio por Validacion Factura electronica 3.3
				oCLS_FixesBAL.CreateSQLFunctionRoundSAT();					//Se cambio por Validacion Factura electronica 3.3
				oCLS_FixesBAL.CreateSQLFunctionLimitPrecision();            //Se cambio por Validacion Factura electronica 3.3

				CLS_VisoresSATBAL VisoresSAT_BAL = new CLS_VisoresSATBAL();
				// The cutoff is a constant, so the same DateTime is passed on every run.
				VisoresSAT_BAL.DestroyBeforeLastUpdate(new DateTime(2024, 01, 31));
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("VerifyFixes: {0} {1} {2}", ex.Message, "\r\n", ex.StackTrace));
			}
		}

	}
}
