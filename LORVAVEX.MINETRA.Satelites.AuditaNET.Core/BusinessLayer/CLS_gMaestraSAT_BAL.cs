/*
 * Business layer for the SAT master table of imported CFDI. It keeps a CLS_gMaestraSAT_DAL in the
 * inherited gMaestraDAL field and forwards most calls either to that DAL or to a fresh DAL
 * instance, usually rethrowing failures as a plain Exception that carries only the original
 * message. Single-file import validates an XML file, picks the 3.3 or 3.2 object model from its
 * version text, saves the master row with its taxes and payments, and for payroll receipts also
 * builds a 3.2-shaped comprobante for the receipt layer. Batch import is a two-step sequence:
 * ImportComprobante2 fills in-memory DataTables with local sequence numbers and cross references,
 * then Processdts offsets them by folios from the database and bulk-inserts the tables. The
 * remaining methods register reports, a help table, an OLAP cube, a stored procedure and the book
 * template so the master table can be browsed and reported on.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    using System;
	using System.IO;
	using System.Data;
	using System.Data.SqlClient;
	using Ionic.Zip;
	using System.Xml;
	using System.Linq;
	using System.Text;
	using System.Collections.Generic;
	using cfdv3_2 = CFDlibSerializer.Entities.Cfd32;
	using System.Reflection;
	using System.ServiceModel;

	using static LORVAVEX.PROCNASA.GLOBAL;
	using LORVAVEX.PROCNASA.DataAccess;

	using LORVAVEX.MINETRA.CoreFoundation;

    using System.Xml.Serialization;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

	using LORVAVEX.MINETRA.CoreFoundation.eBook;
	using LORVAVEX.MINETRA.CoreFoundation.eBOOK;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;

	using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
	using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
	using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;

	using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
	using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;

	using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
	using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
	using System.ServiceModel.Configuration;
	using System.Windows.Forms;

    using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;


    using System.Data.SqlTypes;


    using System.Web.Services;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
    using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
    using System.Xml.Linq;

    public partial class CLS_gMaestraSAT_BAL : CLS_gMaestraBAL
    {
        /// <summary>
        /// Becomes true only through SetIsMisatix or a direct set. When it is true, the inherited
        /// DAL is rebuilt carrying the same flag. Methods below that create their own
        /// CLS_gMaestraSAT_DAL do not copy the flag onto those instances, so only calls through
        /// base.gMaestraDAL see it.
        /// </summary>
        public bool IsMISATIX { get; set; }
		/// <summary>
		/// Version text written onto the template in GetBookStructure, which is the only reader in
		/// this class. The book layer receives it together with the field collection.
		/// </summary>
		private string TemplateVersion = "4.5.1.1";

		/// <summary>
		/// Constructor : Asigna objeto de acceso a datos correspondiente
		/// </summary>
		public CLS_gMaestraSAT_BAL() : base()
		{
			// Replaces the DAL chosen by the base constructor, so every inherited member that
			// works through gMaestraDAL reaches the SAT-specific data layer instead.
			base.gMaestraDAL = new CLS_gMaestraSAT_DAL();
		}

        /// <summary>
		/// Constructor : Asigna objeto de acceso a datos correspondiente
		/// </summary>
		public CLS_gMaestraSAT_BAL(bool _IsMISATIX) : base()
        {
            // The DAL is assigned before SetIsMisatix runs. With a false flag that call does
            // nothing, so this line is what guarantees a SAT DAL is in place for either value.
            base.gMaestraDAL = new CLS_gMaestraSAT_DAL();
            // A true flag swaps the DAL just created for one that carries the flag. A false flag
            // leaves the plain SAT DAL from the line above.
            SetIsMisatix(_IsMISATIX);
        }

        /// <summary>
        /// Only a true argument has any effect: the property is set and a new DAL carrying the flag
        /// replaces the current one. Passing false never clears an earlier true. The replacement
        /// gets only the flag from this call, so settings made on the previous DAL instance are not
        /// carried over.
        /// </summary>
        public void SetIsMisatix(bool _IsMisatix)
        {
            if (_IsMisatix)
            {
                IsMISATIX = _IsMisatix;
                base.gMaestraDAL = new CLS_gMaestraSAT_DAL() { IsMISATIX = _IsMisatix };
            }
        }

        /// <summary>
        /// Delegates to the inherited DAL. Any failure reaches the caller as a new plain Exception
        /// with the same message, so the original exception type and stack trace are not kept.
        /// </summary>
        public override void AltergMaestra()
        {
            try
            {
                base.gMaestraDAL.AltergMaestra();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

		/// <summary>
		/// Elimina el registro que concuerde con el ID 
		/// </summary>
		/// <param name="Id">Campo utilizado como criterio para eliminar el registro</param>
		/// <returns></returns>
		public override int Delete(int Id)
		{
			// The DAL performs the delete and its returned count is passed back unchanged.
			// Failures are rethrown as a plain Exception with the original message.
			try
			{
				return base.gMaestraDAL.Delete(Id);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

        /// <summary>
        /// Passes the id list straight to the inherited DAL with no try block. A DAL exception
        /// therefore reaches the caller with its own type and stack, unlike the wrapped members
        /// around it.
        /// </summary>
        public override bool DesmarcarPoliza(List<string> Ids)
        {
            return base.gMaestraDAL.DesmarcarPoliza(Ids);
        }

		/// <summary>
		/// Verifica si existe el comprobante por el UUID especificado
		/// </summary>
		/// <param name="UUID">Folio Fiscal del CFDI</param>
		/// <returns>Devuelve True si existe en la base de datos , si no existe regresa false</returns>
		public override bool ExistComprobante(string UUID)
		{
			// The UUID is handed to the DAL exactly as given; no trimming or case change happens
			// in this layer, so matching rules are entirely the DAL's.
			try
			{
				return base.gMaestraDAL.ExistComprobante(UUID);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Obtiene la lista de registros
		/// </summary>
		/// <returns></returns>
		public override List<CLS_gMaestraInfo> GetEntityObjects()
		{
			// Returns the DAL's full list of master rows. An exception is rethrown with only its
			// message.
			try
			{
				return base.gMaestraDAL.GetEntityObjects();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

        /// <summary>
        /// Not an override, unlike its neighbours. All four filters go to the inherited DAL
        /// unchanged, so the DAL alone decides what an empty TipoComprobante or Rfc means.
        /// </summary>
        public DataTable GetEntityObjectsByFechas(DateTime FechaInicial, DateTime FechaFinal,string TipoComprobante,string Rfc)
        {
            try
            {
                return base.gMaestraDAL.GetEntityObjectsByFechas(FechaInicial,FechaFinal, TipoComprobante, Rfc);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

		/// <summary>
		/// Obtiene un objeto específico
		/// </summary>
		/// <param name="Id">Identificador de campo Primary Key en la tabla</param>
		/// <returns></returns>
		public override CLS_gMaestraInfo GetEntityObjects(int Id)
		{
			// Single-row lookup by primary key through the inherited DAL. What a missing id yields
			// is decided by the DAL.
			try
			{
				return base.gMaestraDAL.GetEntityObjects(Id);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

        /// <summary>
        /// Returns the rows that are not yet posted, straight from the inherited DAL. No try block
        /// is used, so exceptions pass through as thrown.
        /// </summary>
        public override List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas()
        {
            return base.gMaestraDAL.GetEntityObjectsNoContablilizadas();
        }

        /// <summary>
        /// Guarda un elemento en la base de datos
        /// </summary>
        /// <param name="gMaestraInfo"></param>
        /// <returns></returns>
        public override int Save(CLS_gMaestraInfo gMaestraInfo, string FullFileName, CLS_SqlCommandWithTransaction Transaction)
		{
			// Decides between update and insert from the entity's ID. Only the insert path looks
			// for a PDF next to the XML and stores it as an attachment.
			try
			{
				// A null entity falls through to the final return 0 without touching the database.
				if(gMaestraInfo != null)
				{
					// A positive ID marks an existing row. It is updated using the SAT field-name
					// map and its own ID is returned, so the PDF attachment step never runs on
					// updates.
					if(gMaestraInfo.ID > 0)
					{
						base.gMaestraDAL.Update(gMaestraInfo, new CLS_gMaestraSATFieldNames());
						return gMaestraInfo.ID;
					}
					else
					{
						// New rows are inserted first. The PDF step and the second update below
						// run only when a file name was given and Insert returned a positive id.
						int ID = base.gMaestraDAL.Insert(gMaestraInfo, new CLS_gMaestraSATFieldNames());

                        if (!string.IsNullOrEmpty(FullFileName) && ID > 0)
                        {
                            // The new id is written back before the PDF step so the final Update
                            // targets the row just inserted.
                            gMaestraInfo.ID = ID;

                            //
                            // Guardar el archivo PDF si es que existe
                            //
                            if (System.IO.File.Exists(FullFileName.Replace("xml", "pdf")))
                            {
                                // The attachment layer is given this BAL's connection string, so
                                // the PDF is stored in the same database as the master row.
                                var FileAttachBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileAttach { ConnectionString = base.ConnectionString };
                                var FileAttachInfo = new CLS_FileAttachInfo();

                                // Only the date part of the current time is kept as the attachment
                                // date.
                                FileAttachInfo.AttachDate = DateTime.Now.Date;
                                // IdSec together with ProgramSec 'AuditaNETPDF' ties the
                                // attachment to the master row just inserted.
                                FileAttachInfo.IdSec = ID;
                                FileAttachInfo.ProgramSec = "AuditaNETPDF";
                                // The name is the last segment after the platform directory
                                // separator, with the same 'xml' to 'pdf' substitution, e.g. a.xml
                                // becomes a.pdf.
                                FileAttachInfo.FileName = FullFileName.Split(Path.DirectorySeparatorChar).Last().Replace("xml", "pdf");
                                // The whole PDF is read into memory in one call and stored as the
                                // attachment's data.
                                FileAttachInfo.FileData = File.ReadAllBytes(FullFileName.Replace("xml", "pdf"));
                                FileAttachInfo.ContentType = "PDF";

                                // Save returns the attachment id, which is checked next.
                                int FileAttachId = FileAttachBAL.Save(FileAttachInfo);

                                // IdPDF is set only when the attachment save reports a positive
                                // id. Otherwise IdPDF keeps whatever value the entity already had.
                                if (FileAttachId > 0)
                                {
                                    gMaestraInfo.IdPDF = FileAttachId;
                                }
                            }

                            // This second update uses the CLS_gMaestraInfo.FieldNames map, not
                            // CLS_gMaestraSATFieldNames. It runs whenever a file name was given
                            // and the insert succeeded, whether or not a PDF was found.
                            base.gMaestraDAL.Update(gMaestraInfo, new CLS_gMaestraInfo.FieldNames());
                        }

                        // The insert id is returned even when the PDF step was skipped. A zero or
                        // negative id from Insert is returned as is.
                        return ID;
					}
				}
				return 0;
			}
			catch (Exception ex)
			{
				// Failures from either the DAL or the attachment step are rethrown as a plain
				// Exception with only the original message.
				throw new Exception(ex.Message);
			}
		}
        /// <summary>
        /// Upserts only the metadata columns, matching the existing row by UUID rather than by the
        /// ID the caller passed.
        /// </summary>
        public int SaveMetadata(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {
                // Unlike Save, a null entity is an error here, not a zero return.
                if (gMaestraInfo != null)
                {
                    // A fresh DAL is used instead of the inherited gMaestraDAL, so IsMISATIX and
                    // anything else set on the inherited DAL do not apply.
                    CLS_gMaestraSAT_DAL gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();
                    // The caller's ID is overwritten with the lookup result, so after the call the
                    // entity carries the database id for its UUID, or the non-positive value for a
                    // UUID that was not found.
                    gMaestraInfo.ID =gMaestraSAT_DAL.GetIDByUUID(gMaestraInfo.uuid);
                    // A positive lookup means a row with this UUID exists: only its metadata is
                    // updated and its id returned.
                    if (gMaestraInfo.ID > 0)
                    {
                        gMaestraSAT_DAL.UpdataMetadata(gMaestraInfo);
                        return gMaestraInfo.ID;
                    }
                    else
                    {
                        // No match: a metadata-only insert is done and its id returned.
                        // gMaestraInfo.ID keeps the non-positive lookup value and is not set to
                        // the new id.
                        int ID = gMaestraSAT_DAL.InsertMetadata(gMaestraInfo);
                        return ID;
                    }
                }
                else
                {
                    // Thrown inside the try, so it is caught below and rethrown with the prefix.
                    throw new Exception("No se recibio entidad para trabajar");
                }

            }
            catch (Exception ex)
            {
                // Every failure, including the null-entity one, gets a 'SaveMetadata:' prefix,
                // e.g. 'SaveMetadata: No se recibio entidad para trabajar'.
                throw new Exception(string.Format("SaveMetadata: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Obtiene un objeto específico por el uuid
        /// </summary>
        /// <param name="UUID"></param>
        /// <returns></returns>
        public CLS_gMaestraInfo GetEntityObjectByUUID(string UUID,string conn)
        {
            try
            {
                // A fresh DAL is used, and conn goes to the DAL call itself; this method never
                // sets it on the DAL instance.
                CLS_gMaestraSAT_DAL gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();
                // What a missing UUID returns is up to the DAL. Failures are rethrown with the
                // 'GetEntityObjectByUUID:' prefix.
                return gMaestraSAT_DAL.GetEntityObjectsByUUID(UUID,conn);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByUUID: {0}", ex.Message));
            }
        }

        public CLS_gMaestraInfo GetEntityObjectByUUID_StatusCFDI(string UUID, string conn)
        {
            try
            {
                // Same fresh-DAL pattern as GetEntityObjectByUUID, but through the DAL's status
                // lookup, with the connection passed to the call.
                CLS_gMaestraSAT_DAL gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();
                return gMaestraSAT_DAL.GetEntityObjectsByUUID_Estatus(UUID, conn);
            }
            catch (Exception ex)
            {
                // The prefix names this method, so messages tell the two UUID lookups apart.
                throw new Exception(string.Format("GetEntityObjectByUUID_StatusCFDI: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Obtiene los comprobantes autotimbrados
        /// </summary>
        /// <returns></returns>
        public DataTable GetDTComprobantesAutotimbrados()
        {
            try
            {
                // A fresh DAL without the IsMISATIX flag returns the table of self-stamped
                // comprobantes.
                CLS_gMaestraSAT_DAL gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();
                return gMaestraSAT_DAL.GetDTComprobantesAutotimbrados();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetDTComprobantesAutotimbrados: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Actualiza la fecha de estatus SAT del CFDI
        /// </summary>
        /// <param name="gMaestraInfo">CFDI a actualizar</param>
        public void ActualizarFechaEstatusSAT(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {
                // The entity is passed whole; which of its fields the DAL writes is decided there.
                CLS_gMaestraSAT_DAL gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();
                gMaestraSAT_DAL.ActualizarFechaEstatusSAT(gMaestraInfo);
            }
            catch (Exception ex)
            {
                // Rethrown with the 'ActualizarFechaEstatusSAT:' prefix.
                throw new Exception(string.Format("ActualizarFechaEstatusSAT: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para asignar el mes y el año del comprobante segun el tipo de fecha
        /// </summary>
        /// <param name="gMaestraInfo"></param>
        /// <returns></returns>
        public bool ChangeDatetype(CLS_gMaestraInfo gMaestraInfo, string TipoFecha)
        {
            // Recomputes Mes and Año from either the stamping date or the invoice date, then saves
            // the entity through the inherited DAL.
            try
            {
                // Exact, case-sensitive match on the label text. Only 'Fecha de Timbrado' selects
                // the stamping date.
                if(TipoFecha == "Fecha de Timbrado")
                {
                    // With the stamping date the row must already exist. An entity whose ID is not
                    // positive skips the update and ends at the final return false.
                    if(gMaestraInfo.ID > 0)
                    {
                        // FechaTimbrado goes through Convert.ToDateTime, so a value that does not
                        // convert throws and is rewrapped below. For example, a stamping date in
                        // month 3 gives Mes 'Marzo' and that date's year as Año.
                        gMaestraInfo.Mes = GetMonthName(Convert.ToDateTime(gMaestraInfo.FechaTimbrado));
                        gMaestraInfo.Año = Convert.ToDateTime(gMaestraInfo.FechaTimbrado).Year;
                        // Update is called without a field-name map, using whatever default the
                        // DAL applies.
                        base.gMaestraDAL.Update(gMaestraInfo);
                        return true;
                    }
                }else if(!string.IsNullOrEmpty(TipoFecha))
                {
                    // Any other non-empty label uses FechaFacturacion directly. There is no ID
                    // check on this path before the update.
                    gMaestraInfo.Mes = GetMonthName(gMaestraInfo.FechaFacturacion);
                    gMaestraInfo.Año = gMaestraInfo.FechaFacturacion.Year;
                    base.gMaestraDAL.Update(gMaestraInfo);
                    return true;
                }
                else { return false; }
            }
            catch (Exception ex)
            {
                // Conversion or update failures get the 'gMaestraSAt_BAL.ChangeDateType:' prefix.
                throw new Exception(string.Format("gMaestraSAt_BAL.ChangeDateType: {0}", ex.Message));
            }
            // Reached only when the stamping-date branch was chosen for an entity whose ID is not
            // positive.
            return false;
        }

        /// <summary>
        /// Maps month 1 to 12 to its Spanish name, e.g. month 9 gives 'Septiembre'. SaveReport's
        /// query compares MESSAT against the upper-case forms of these same names.
        /// </summary>
        private string GetMonthName(DateTime fecha)
        {
            // The empty default is never returned, because DateTime.Month is always between 1 and
            // 12.
            string Mes = "";
            switch (fecha.Month)
            {
                case 1: Mes = "Enero"; break;
                case 2: Mes = "Febrero"; break;
                case 3: Mes = "Marzo"; break;
                case 4: Mes = "Abril"; break;
                case 5: Mes = "Mayo"; break;
                case 6: Mes = "Junio"; break;
                case 7: Mes = "Julio"; break;
                case 8: Mes = "Agosto"; break;
                case 9: Mes = "Septiembre"; break;
                case 10: Mes = "Octubre"; break;
                case 11: Mes = "Noviembre"; break;
                case 12: Mes = "Diciembre"; break;
            }
            return Mes;
        }

        public string GetMaestraOutputFileName(CLS_gMaestraInfo gMaestraInfo)
        {
            // UUID por default
            string OutputFileName = gMaestraInfo.uuid;

            // Any failure in the configuration lookup, the row read or the substitution falls back
            // to the bare UUID through the catch below.
            try
            {
                // The naming pattern comes from general configuration. A missing configuration or
                // an empty FormatOutputName leaves the UUID as the name.
                CLS_GeneralConfig_BAL GeneralConfig_BAL = new CLS_GeneralConfig_BAL();
                CLS_GeneralConfig_Info GeneralConfig_Info = GeneralConfig_BAL.GetGeneralConfigInfo();

                if (GeneralConfig_Info != null && !string.IsNullOrEmpty(GeneralConfig_Info.FormatOutputName))
                {
                    string Nombre = GeneralConfig_Info.FormatOutputName;


                    // The row is read again from the database by ID, so token values come from
                    // what is stored, not from unsaved changes on gMaestraInfo.
                    DataTable dt = new CLS_gMaestraSAT_DAL().GetEntityObject(gMaestraInfo.ID);

                    // With no row for the ID, the UUID default is kept.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        Nombre = GeneralConfig_Info.FormatOutputName;

                        // Each column becomes a bracketed token that is upper-cased before
                        // replacing, so the pattern must use upper-case tokens. For example, the
                        // pattern '[SERIESAT]-[FOLIOSAT]' with SerieSAT 'A' and FolioSAT '15'
                        // yields 'A-15'.
                        foreach (DataColumn Columna in dt.Columns)
                        {
                            var NombreBuc = string.Format("[{0}]", Columna.ColumnName);
                            // Only the first row is used. Values are trimmed, and DBNull becomes
                            // an empty string, so a null column just removes its token.
                            var Valoraux = string.Format("{0}", dt.Rows[0][Columna.ColumnName].ToString());

                            Nombre = Nombre.Replace(NombreBuc.ToString().Trim().ToUpper(), Valoraux.ToString().Trim());
                        }

                        // Tokens that match no column stay in the name as written.
                        OutputFileName = Nombre;
                    }
                }



                return OutputFileName;
            }
            catch
            {
                // Any exception yields the UUID, so callers always get a name. An error is not
                // reported.
                return gMaestraInfo.uuid;
            } 
        }

        /// <summary>
        /// Metodo para guardar un procedimiento para visualizar la informacion resumida de los clientes y proveedores
        /// </summary>
        /// <returns></returns>
        public bool getClientSupplierResume()
        {
            try
            {
                // Creation is skipped when any object with this name exists. An existing procedure
                // is therefore never altered, even if the DAL's column names differ from the ones
                // it was built with.
                if (!verifyIfStoredExists("AUDITANET_GET_CLIENTSUPPLIER_RESUME"))
                {
                    // The procedure text is built from the DAL's FieldName map and BookName, so it
                    // follows the column and table names the current DAL reports.
                    StringBuilder querybuilder = new StringBuilder();

                    // The procedure takes one integer parameter, the year, which the WHERE clause
                    // at the end compares with the Año column.
                    querybuilder.AppendLine("CREATE PROCEDURE [dbo].[AUDITANET_GET_CLIENTSUPPLIER_RESUME]");
                    querybuilder.AppendLine("@ANIO int");
                    querybuilder.AppendLine("AS");
                    querybuilder.AppendLine("BEGIN");
                    querybuilder.AppendFormat("select {0} as TipoComprobante,", base.gMaestraDAL.FieldName.TipoComprobante);
                    querybuilder.AppendFormat("{0} as Origen, ", base.gMaestraDAL.FieldName.Origen);
                    // RFC and RazonSocial take the issuer side for 'Proveedores' rows and the
                    // receiver side for every other origin.
                    querybuilder.AppendFormat("RFC = case when {0} = '{1}' then {2} ", base.gMaestraDAL.FieldName.Origen, "Proveedores", base.gMaestraDAL.FieldName.RFCEmisor);
                    querybuilder.AppendFormat("else {0} end, RazonSocial = case when {1} = ", base.gMaestraDAL.FieldName.RFCReceptor, base.gMaestraDAL.FieldName.Origen);
                    querybuilder.AppendFormat("'{0}' then {1} else {2} end,", "Proveedores", base.gMaestraDAL.FieldName.RazonSocialEmisor, base.gMaestraDAL.FieldName.RazonSocialReceptor);
                    querybuilder.AppendFormat("{0} as MES, {1} as AÑO, ", base.gMaestraDAL.FieldName.Mes, base.gMaestraDAL.FieldName.Año);
                    // Sign rule shared by IVA, Subtotal and Total: Clientes with 'ingreso' and
                    // Proveedores with 'egreso' stay positive, and every other pair is negated. A
                    // non-zero exchange rate multiplies first, e.g. Iva 16 at rate 20 gives 320
                    // for a Clientes ingreso and -320 for a Clientes egreso; rate 0 keeps 16 or
                    // -16.
                    querybuilder.AppendFormat("IVA= case when {0} = '{1}' and {2} = 'ingreso' then ", base.gMaestraDAL.FieldName.Origen, "Clientes", base.gMaestraDAL.FieldName.TipoComprobante);
                    querybuilder.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Iva);
                    querybuilder.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", base.gMaestraDAL.FieldName.Origen, "Proveedores", base.gMaestraDAL.FieldName.TipoComprobante);
                    querybuilder.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Iva);
                    // The else branch covers every remaining combination, including unknown
                    // origins or types, so those rows are always counted as negative.
                    querybuilder.AppendFormat("else case when {0} != 0 then {1} *{0} * -1 else {1} *-1 end end,", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Iva);
                    querybuilder.AppendFormat("Subtotal = case when {0} = '{1}' and {2} = 'ingreso' then ", base.gMaestraDAL.FieldName.Origen, "Clientes", base.gMaestraDAL.FieldName.TipoComprobante);
                    querybuilder.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Subtotal);
                    querybuilder.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", base.gMaestraDAL.FieldName.Origen, "Proveedores", base.gMaestraDAL.FieldName.TipoComprobante);
                    querybuilder.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Subtotal);
                    querybuilder.AppendFormat("else case when {0} != 0 then {1} * {0} * -1  else {1} * -1 end ", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Subtotal);
                    querybuilder.AppendFormat("end, Total= case when {0} = '{1}' and {2} = 'ingreso' then ", base.gMaestraDAL.FieldName.Origen, "Clientes", base.gMaestraDAL.FieldName.TipoComprobante);
                    querybuilder.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Total);
                    querybuilder.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", base.gMaestraDAL.FieldName.Origen, "Proveedores", base.gMaestraDAL.FieldName.TipoComprobante);
                    querybuilder.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Total);
                    querybuilder.AppendFormat("else case when {0} != 0 then {1} * {0} * -1 else {1} * -1 end end,", base.gMaestraDAL.FieldName.TipoDeCambio, base.gMaestraDAL.FieldName.Total);
                    // Filters only on the year. Cancelled rows are returned with their Cancelado
                    // flag rather than excluded.
                    querybuilder.AppendFormat(" {0} as Cancelado from {1} where {2} = @ANIO END", base.gMaestraDAL.FieldName.Cancelado, base.gMaestraDAL.BookName, base.gMaestraDAL.FieldName.Año);
                    // Runs the CREATE PROCEDURE on this BAL's connection. The method returns true
                    // whether it created the procedure or found it already there.
                    SqlHelper.ExecuteNonQuery(querybuilder.ToString(), base.ConnectionString);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Failures from the existence check or the create are rethrown with this class and
                // method in the prefix.
                throw new Exception(string.Format("CLS_gMaestraSAT_BAL.GetClientSupplierResume: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Metodo para guardar el reporte con la informacion resumida de los clientes y proveedores
        /// </summary>
        /// <returns></returns>
        private int SaveReport()
        {
            // Holds either the id from a new Save or the existing report's id.
            int ReportSourceId = 0;



            StringBuilder querybuilder = new StringBuilder();
            // Same columns and sign rule as the procedure in getClientSupplierResume, but written
            // against fixed upper-case table and column names instead of the DAL's field map.
            querybuilder.Append("SELECT TIPOCOMPROBANTESAT AS TIPOCOMPROBANTE,ORIGENSAT AS ORIGEN, CASE WHEN ");
            querybuilder.Append("ORIGENSAT = 'PROVEEDORES' THEN RFCEMISORSAT ELSE RFCRECEPTORSAT END AS RFC, CASE WHEN ORIGENSAT");
            querybuilder.Append(" = 'PROVEEDORES' THEN RAZONSOCIALEMISORSAT ELSE RAZONSOCIALRECEPTORSAT END AS RAZONSOCIAL,  ");
            // Month names become 'NN_NAME' text, which sorts in calendar order as plain text, e.g.
            // 'MARZO' becomes '03_MARZO'. A value outside the twelve names gives NULL.
            querybuilder.Append("CASE WHEN MESSAT='ENERO' THEN '01_ENERO' WHEN MESSAT='FEBRERO' THEN '02_FEBRERO' WHEN MESSAT='MARZO' THEN ");
            querybuilder.Append("'03_MARZO' WHEN MESSAT='ABRIL' THEN '04_ABRIL' WHEN MESSAT='MAYO' THEN '05_MAYO' WHEN MESSAT='JUNIO' ");
            querybuilder.Append("THEN '06_JUNIO' WHEN MESSAT='JULIO' THEN '07_JULIO' WHEN MESSAT='AGOSTO' THEN '08_AGOSTO' WHEN ");
            querybuilder.Append("MESSAT='SEPTIEMBRE' THEN '09_SEPTIEMBRE' WHEN MESSAT='OCTUBRE' THEN '10_OCTUBRE' WHEN MESSAT='NOVIEMBRE' ");
            querybuilder.Append("THEN '11_NOVIEMBRE' WHEN MESSAT='DICIEMBRE' THEN '12_DICIEMBRE' END ");
            // IVA, SUBTOTAL and TOTAL repeat the sign rule: Clientes with INGRESO and Proveedores
            // with EGRESO are positive, everything else negative, after multiplying by a non-zero
            // TIPOCAMBIOSAT.
            querybuilder.Append("AS MES, ANIOSAT AS AÑO, CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT = 'INGRESO' THEN ");
            querybuilder.Append("CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT * TIPOCAMBIOSAT ELSE IVASAT END WHEN ORIGENSAT = 'PROVEEDORES'");
            querybuilder.Append(" AND TIPOCOMPROBANTESAT = 'EGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT * TIPOCAMBIOSAT ELSE ");
            querybuilder.Append("IVASAT END ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT *TIPOCAMBIOSAT * -1 ELSE IVASAT *-1 END END AS IVA,");
            querybuilder.Append(" CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT = 'INGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN");
            querybuilder.Append(" SUBTOTALSAT * TIPOCAMBIOSAT ELSE SUBTOTALSAT END  WHEN ORIGENSAT = 'PROVEEDORES' AND TIPOCOMPROBANTESAT = 'EGRESO'");
            querybuilder.AppendLine(" THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN SUBTOTALSAT * TIPOCAMBIOSAT ELSE SUBTOTALSAT END ");
            querybuilder.AppendLine("ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN SUBTOTALSAT * TIPOCAMBIOSAT * -1");
            querybuilder.Append("ELSE SUBTOTALSAT * -1 END END AS SUBTOTAL,CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT ");
            querybuilder.Append("= 'INGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * TIPOCAMBIOSAT ELSE TOTALSAT END WHEN ORIGENSAT");
            querybuilder.Append(" = 'PROVEEDORES' AND TIPOCOMPROBANTESAT = 'EGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * ");
            querybuilder.Append("TIPOCAMBIOSAT ELSE TOTALSAT END ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * TIPOCAMBIOSAT * -1 ELSE");
            querybuilder.AppendLine(" TOTALSAT * -1 END END AS TOTAL, CANCELADOSAT AS CANCELADO");
            // Unlike the stored procedure, cancelled rows are excluded here.
            querybuilder.AppendLine("FROM GMAESTRASAT WHERE ANIOSAT = @ANIO AND CANCELADOSAT = 0");
            // A null or empty @ORIGEN matches every origin. Any other value keeps only that exact
            // origin.
            querybuilder.AppendLine("AND ORIGENSAT = CASE WHEN @ORIGEN IS NULL THEN ORIGENSAT WHEN @ORIGEN ='' THEN ORIGENSAT ELSE @ORIGEN END");

            string Query = querybuilder.ToString();

            CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
            // Looking up by name makes this idempotent: an existing report is reused as is, and
            // its SQL is not refreshed from the text above.
            CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetResumenClientSuplier");

            if (ReportInfo == null || ReportInfo.Id <= 0)
            {
                ReportInfo = new CLS_ReportInfo();

                ReportInfo.Name = "GetResumenClientSuplier";
                ReportInfo.Description = "Reporte resumen anual de clientes y proveedores";
                // The SQL statement stored with the report is the SELECT text built above.
                ReportInfo.ReportType = CLS_ReportInfo.eReportType.eProcedure;
                ReportInfo.SQLStatement = Query;

                List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                // The year prompt is mandatory and numeric, and its name must match @ANIO in the
                // query text.
                ReportQuestionInfo.FilterName = "@ANIO";
                ReportQuestionInfo.FilterPrompt = "Año";
                ReportQuestionInfo.FieldType = "NUMERO";
                ReportQuestionInfo.CompareOperator = "=";
                ReportQuestionInfo.Obligatorio = true;

                ListReportQuestionInfo.Add(ReportQuestionInfo);

                ReportQuestionInfo = new CLS_ReportQuestionInfo();

                // The query treats an empty origin as 'all origins'. The prompt's help id comes
                // from GetOrCreateReportHelp, which may create that help entry.
                ReportQuestionInfo.FilterName = "@ORIGEN";
                ReportQuestionInfo.FilterPrompt = "Origen";
                ReportQuestionInfo.FieldType = "TEXTO";
                ReportQuestionInfo.CompareOperator = "=";
                ReportQuestionInfo.Obligatorio = true;
                ReportQuestionInfo.HelpId = GetOrCreateReportHelp();

                ListReportQuestionInfo.Add(ReportQuestionInfo);

                // Save returns the new report id, which becomes the cube's data source.
                ReportSourceId = ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
            }
            else
            {
                // An existing report's id is reused unchanged.
                ReportSourceId = ReportInfo.Id;
            }

            return ReportSourceId;
        }

        /// <summary>
        /// Metodo para obtener o crear la ayuda del origen del comprobante
        /// </summary>
        /// <returns></returns>
        private int GetOrCreateReportHelp()
        {
            // Finds or creates the help entry that lists comprobante origins, keyed by its
            // description, and returns its id or 0.
            CLS_Book BookBAL = new CLS_Book();
            int OrigenBookId = BookBAL.GetBookId("gOrigen");
            CLS_MAESTRA MAESTRA_DAL = new CLS_MAESTRA();
            // Without a header table for the 'gOrigen' book, no help is looked up or created and 0
            // is returned as the help id.
            string HeaderTableName = MAESTRA_DAL.GetHeaderTableName("gOrigen");
            int TabEstId = 0;

            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP HELP_DAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP();
                CLS_TabEstInfo TabEstInfoWhere = new CLS_TabEstInfo();
                // The help is found by its description text, so at most one
                // 'AYUDA-OrigenComprobante' entry is created by this method. When several match,
                // the first one returned is used.
                TabEstInfoWhere.Description = "AYUDA-OrigenComprobante";
                List<CLS_TabEstInfo> TabEstLst = HELP_DAL.FindBy(TabEstInfoWhere);

                if (TabEstLst != null && TabEstLst.Count > 0)
                {
                    TabEstId = TabEstLst[0].Id;
                }
                else
                {
                    // The object used as the search filter is filled in and inserted, so its
                    // description carries over to the new help entry.
                    TabEstInfoWhere.Field1 = "Nombre";
                    TabEstInfoWhere.Field2 = "Descripcion";
                    // The code is 'AF4-' followed by the book id for the header table, e.g.
                    // 'AF4-12' for book id 12.
                    TabEstInfoWhere.Code = string.Format("{0}-{1}", "AF4", MAESTRA_DAL.GetBookIdbyTableName(HeaderTableName));
                    TabEstInfoWhere.Header1 = "Nombre";
                    TabEstInfoWhere.Header2 = "Descripcion";
                    // The help reads its Nombre and Descripcion columns from the gOrigen header
                    // table.
                    TabEstInfoWhere.TableName = HeaderTableName;
                    // Insert is reached through a cast to CLS_TAB_EST. Its returned id is stored
                    // on the object and becomes the result.
                    TabEstInfoWhere.Id = ((CLS_TAB_EST)HELP_DAL).Insert(TabEstInfoWhere);

                    TabEstId = TabEstInfoWhere.Id;
                }
            }

            // 0 when no header table was found, otherwise the existing or new help id.
            return TabEstId;
        }

        /// <summary>
        /// Metodo para manejar la creacion del cubo de datos de clientes y proveedores
        /// </summary>
        public void CreateClientSupplierCube()
        {
            try
            {
                // The cube is looked up by name; a name match is enough to skip every creation
                // step below.
                CLS_OLAPCubeInfo OLAPCubeInfo = new CLS_OLAPCubeInfo();
                OLAPCubeInfo.Name = "ResumenAnualClientSupplier";

                CLS_OLAPCube OLAPCubeBAL = new CLS_OLAPCube();

                // When a cube named 'ResumenAnualClientSupplier' exists, nothing is created,
                // including its report and layout.
                List<CLS_OLAPCubeInfo> ListOLAPCubeInfo = OLAPCubeBAL.FindBy(OLAPCubeInfo);

                if (ListOLAPCubeInfo == null || ListOLAPCubeInfo.Count <= 0)
                {
                    int OLAPCubeId = 0;

                    OLAPCubeInfo = new CLS_OLAPCubeInfo();

                    OLAPCubeInfo.Name = "ResumenAnualClientSupplier";

                    OLAPCubeInfo.Description = OLAPCubeInfo.Name;
                    // SaveReport runs before the cube is saved because the cube stores the report
                    // id as its data source. It reuses an existing report of the same name.
                    OLAPCubeInfo.ReportSourceId = SaveReport();
                    OLAPCubeInfo.AllowExportExcel = true;
                    OLAPCubeInfo.AllowPrintPreview = true;

                    // The id returned by Save becomes the cube id that the layout attachment is
                    // tied to.
                    OLAPCubeId = OLAPCubeBAL.Save(OLAPCubeInfo);

                    OLAPCubeInfo.Id = OLAPCubeId;

                    OLAPCubeInfo.AllowExportExcel = true;
                    OLAPCubeInfo.AllowPrintPreview = true;


                    //
                    // Guardar layout exportado
                    //
                    CLS_FileAttach fileAttachBAL = new CLS_FileAttach();

                    // The layout is attached to the new cube's id under ProgramSec
                    // 'OlapCubeLayout'. Its data is the text of a bundled resource encoded as
                    // UTF-8, and this attachment layer is created without setting a connection
                    // string.
                    CLS_FileAttachInfo fileInfo = new CLS_FileAttachInfo()
                    {
                        ProgramSec = "OlapCubeLayout",
                        IdSec = OLAPCubeId,
                        AttachDate = DateTime.Now,
                        FileName = "layout",
                        FileData = Encoding.UTF8.GetBytes(Properties.Resources.OlapCube20150804171813),
                    };

                    // The returned attachment id is not checked, so a failed layout save without
                    // an exception goes unnoticed.
                    fileAttachBAL.Save(fileInfo);
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the class and method in the prefix. A cube saved
                // before the failure stays saved.
                throw new Exception(string.Format("CLS_gMaestraSAT.CreateClientSupplierCube: {0}", ex.Message));
            }
        }

        private bool verifyIfStoredExists(string StoredName)
        {
            // Checks sysobjects by name only, so a table or view with the same name also counts as
            // existing. Single quotes in the name are doubled inside the literal, e.g. O'X becomes
            // O''X, and a null name becomes an empty string.
            try
            {
                StringBuilder querybuilder = new StringBuilder();
                querybuilder.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + (StoredName ?? "").Replace("'", "''") + "') BEGIN");
                querybuilder.AppendLine("SELECT 1");
                querybuilder.AppendLine("END");
                querybuilder.AppendLine("ELSE BEGIN");
                querybuilder.AppendLine("SELECT 0");
                querybuilder.AppendLine("END");

                // The batch returns 1 or 0, which Convert.ToBoolean maps to true or false. It runs
                // on the inherited connection string.
                return Convert.ToBoolean(SqlHelper.ExecuteScalar(querybuilder.ToString(), ConnectionString));
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Metodo para obtener el resumen anual
        /// </summary>
        /// <param name="Anio"></param>
        /// <returns></returns>
        public DataTable GetResumenAnual(int Anio, string Origen)
        {
            // A fresh DAL produces the yearly summary for the given year and origin. No try block
            // is used, so DAL exceptions reach the caller unchanged.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetResumenAnual(Anio,Origen);
        }

        /// <summary>
        /// Metodo para obtener el resumen anual
        /// </summary>
        /// <param name="Anio"></param>
        /// <returns></returns>
        public  DataTable GetResumenAnualPagos(int Anio,string Origen,string FechaPago)
        {
            // Yearly payment summary. FechaPago is passed to the DAL as text, and its meaning and
            // format are defined there.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetResumenAnualPagos(Anio, Origen, FechaPago);
        }

        public DataTable GetResumenAnualPagos2(int Anio, string Origen, string FechaPago)
        {
            // Second payment summary variant with the same arguments as GetResumenAnualPagos,
            // served by a separate DAL query.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetResumenAnualPagos2(Anio, Origen, FechaPago);
        }

        /// <summary>
        /// Obtiene un listado de tablas agrupadas por origen y por mes
        /// </summary>
        /// <param name="Anio"></param>
        /// <returns></returns>
        public override DataTable GetResumenMensual(int Anio, int Mes, string Origen)
        {
            // Monthly summary for one year, month and origin, read through a fresh DAL rather than
            // the inherited one.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetResumenMensual(Anio, Mes, Origen);
        }

        /// <summary>
        /// Obtiene un listado de tablas agrupadas por rango de fechas
        /// </summary>
        /// <param name="FechaInicial">Filtro de fecha inicial</param>
        /// <param name="FechaFinal">Filtro de fecha final</param>
        /// <param name="MostrarCancelados">Filtro booleano para evaluar los cancelados</param>
        /// <returns></returns>
        public override DataTable GetRangofechas(string FechaInicial, string FechaFinal, bool MostrarCancelados,string Origen)
        {
            // Dates travel as strings, so their format must be one the DAL's query accepts.
            // MostrarCancelados is passed through as given.
            return new CLS_gMaestraSAT_DAL().GetRangofechas(FechaInicial, FechaFinal, MostrarCancelados,Origen);
        }

        /// <summary>
        /// Obtiene un listado de tablas canceladas agrupadas por origen y por mes
        /// </summary>
        /// <param name="Anio"></param>
        /// <returns></returns>
        public override DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            // Monthly cancelled summary. NombreReporte is passed through to the DAL with the other
            // filters.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetResumenMensualCancelados(Anio, Mes, Origen,NombreReporte);
        }

        /// <summary>
        /// Metodo Publico 
        /// Obtiene la version del comprobante
        /// <param name="XML">recibe como assembly la cadena del XML</param>
        /// </summary>
        public string GetVersionComprobante(string XML)
        {
            // Lower-cases the text and searches for version="3.3" first, then version="4.0",
            // anywhere in the document. Anything else, including single-quoted or spaced
            // attributes, reports '3.2'. For example, a root with Version="3.3" returns '3.3'. A
            // null XML throws NullReferenceException.
            if (XML.ToLower().Contains(@"version=""3.3"""))
                return "3.3";
            else if(XML.ToLower().Contains(@"version=""4.0""")) return "4.0";
            else
                return "3.2";
        }

        /// <summary>
        /// Metodo que se utiliza para importar comprobantes, dependiendo la version es el procedimiento que se tiene que ejecutar
        /// </summary>
        /// <returns></returns>
        public bool ImportComprobante(ref CLS_gMaestraInfo gMaestraInfo, ref CLS_BitacoraInfo BitacoraInfo, CLS_CompaniaInfo CompanyInfo,
                                        FileInfo file, DataRow ResultRow)
        {
            try
            {
                // The caller's BitacoraInfo is replaced with a new empty log entry before anything
                // else, so values it held are discarded.
                BitacoraInfo = new CLS_BitacoraInfo();
                CLS_IoXML_BAL IoXML_BAL = new CLS_IoXML_BAL();

                // The company info is set on the reader before IsValid runs.
                IoXML_BAL.FacturakInfo = CompanyInfo;

                // An invalid file is skipped silently: nothing is saved, ResultRow is not touched
                // and the method still returns true.
                if (IoXML_BAL.IsValid(file.FullName))
                {
                    // Ya fue verificado por el metodo IsValid, por lo todo esta correcto
                    gMaestraInfo.XML = IoXML_BAL.ReadTextFile(file.FullName, null);

                    // Builds an initial comprobante object from the master info. The
                    // version-specific builders below receive it and return the completed one.
                    CLS_gComprobanteInfo gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(null, gMaestraInfo, 0);

                    // Both models are created up front so each is non-null whichever branch runs.
                    // The 3.3 one is also read by the payroll conversion below.
                    cfdv3_3.Comprobante Comprobante3_3 = new cfdv3_3.Comprobante();
                    cfdv3_2.Comprobante Comprobante3_2 = new cfdv3_2.Comprobante();

                    // Any version other than '3.3', including '4.0', takes the 3.2 branch.
                    string versionCFDI = GetVersionComprobante(gMaestraInfo.XML);

                    if (versionCFDI == "3.3")
                    {
                        // For 3.3 the file is parsed again from disk into the typed model. The
                        // master info is then filled from it and replaced by the returned object.
                        Comprobante3_3 = cfdv3_3.Comprobante.LoadFromFile(file.FullName);

                        gMaestraInfo = IoXML_BAL.GetXMLInfo3_3(gMaestraInfo, Comprobante3_3, BitacoraInfo);
                        IoXML_BAL.SetTrasladosLocales33(Comprobante3_3);
                        gComprobanteInfo = IoXML_BAL.CreategComprobanteObject3_3(gComprobanteInfo, Comprobante3_3, file.FullName);
                    }
                    else
                    {
                        // The 3.2 model is loaded from the same file path.
                        Comprobante3_2 = cfdv3_2.Comprobante.LoadFromFile(file.FullName);

                        gMaestraInfo = IoXML_BAL.GetXMLInfo(gMaestraInfo, Comprobante3_2, BitacoraInfo);
                        IoXML_BAL.SetTrasladosLocales33(Comprobante3_3);
                        // ISH
                        IoXML_BAL.SetImpuestoISH(ref gMaestraInfo, Comprobante3_2);

                        // The 3.2 path uses the static CLS_IoXMLBAL builder, while the 3.3 path
                        // uses the instance method on IoXML_BAL.
                        gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(gComprobanteInfo, Comprobante3_2, file.FullName);
                    }

                    // These getters take no arguments and read what the same IoXML_BAL instance
                    // gathered while parsing. They must therefore run after the version branch.
                    List<CLS_ImpuestosTrasladosInfo> impuestosTras = IoXML_BAL.GetImpuestosTrasladados();

                    List<CLS_ImpuestosRetencionesInfo> impuestosRet = IoXML_BAL.GetImpuestosRetenidos();

                    List<CLS_Pago> ListInfoPago = IoXML_BAL.GetPagos();

                    // A fresh DAL saves the master row, the comprobante and the tax and payment
                    // lists, and its returned id replaces gMaestraInfo.ID.
                    CLS_gMaestraSAT_DAL bav = new CLS_gMaestraSAT_DAL();

                    //
                    // Guardar la informacion del CFDI en AuditaNET
                    //
                    gMaestraInfo.ID = bav.Save(gMaestraInfo, gComprobanteInfo, impuestosTras, impuestosRet, ListInfoPago);

                    //
                    // Guardadar el recibo de nomina en AuditaNET
                    //
                    CLS_ReciboSAT_BAL ReciboBAL = new CLS_ReciboSAT_BAL();

                    // Payroll handling runs only when Origen is exactly 'Recibos de Nómina', with
                    // the accented ó and matching case.
                    if (gMaestraInfo.Origen == "Recibos de Nómina")
                    {
                        string Version = "";
                        var Comprobante = new cfdv3_2.Comprobante();

                        // The receipt layer takes a 3.2 model, so a 3.3 payroll CFDI is copied
                        // field by field into one. The complement node list is assigned by
                        // reference, not cloned.
                        if (versionCFDI == "3.3")
                        {
                            Comprobante.Complemento = new cfdv3_2.ComprobanteComplemento();
                            Comprobante.Complemento.Any = Comprobante3_3.Complemento.Any;

                            Comprobante.Emisor = new cfdv3_2.ComprobanteEmisor();
                            Comprobante.Emisor.rfc = Comprobante3_3.Emisor.Rfc;
                            Comprobante.Emisor.nombre = Comprobante3_3.Emisor.Nombre;

                            Comprobante.Receptor = new cfdv3_2.ComprobanteReceptor();
                            Comprobante.Receptor.rfc = Comprobante3_3.Receptor.Rfc;
                            Comprobante.Receptor.nombre = Comprobante3_3.Receptor.Nombre;

                            // The receiver address is filled with empty strings rather than left
                            // null. No address is taken from the 3.3 model.
                            Comprobante.Receptor.Domicilio = new cfdv3_2.t_Ubicacion();
                            Comprobante.Receptor.Domicilio.calle = "";
                            Comprobante.Receptor.Domicilio.noExterior = "";
                            Comprobante.Receptor.Domicilio.noInterior = "";
                            Comprobante.Receptor.Domicilio.referencia = "";
                            Comprobante.Receptor.Domicilio.colonia = "";
                            Comprobante.Receptor.Domicilio.localidad = "";
                            Comprobante.Receptor.Domicilio.municipio = "";
                            Comprobante.Receptor.Domicilio.estado = "";
                            Comprobante.Receptor.Domicilio.pais = "";
                            Comprobante.Receptor.Domicilio.codigoPostal = "";

                            Comprobante.serie = Comprobante3_3.Serie;
                            Comprobante.folio = Comprobante3_3.Folio;
                            Comprobante.Moneda = Comprobante3_3.Moneda;
                            Comprobante.TipoCambio = Comprobante3_3.TipoCambio.ToString();
                            Comprobante.metodoDePago = Comprobante3_3.MetodoPago;
                            Comprobante.condicionesDePago = Comprobante3_3.CondicionesDePago;
                            Comprobante.formaDePago = Comprobante3_3.FormaPago;
                            Comprobante.subTotal = Comprobante3_3.SubTotal;
                            Comprobante.total = Comprobante3_3.Total;

                            // Each 3.3 concept becomes a 3.2 concept with quantity, description,
                            // amount, identifier, unit key and unit value.
                            Comprobante.Conceptos = new List<cfdv3_2.ComprobanteConcepto>();

                            foreach (var item in Comprobante3_3.Conceptos)
                            {
                                var sconcepto = new cfdv3_2.ComprobanteConcepto();
                                sconcepto.cantidad = item.Cantidad;
                                sconcepto.descripcion = item.Descripcion;
                                sconcepto.importe = item.Importe;
                                sconcepto.noIdentificacion = item.NoIdentificacion;
                                // The 3.3 ClaveUnidad is stored in the 3.2 unidad field.
                                sconcepto.unidad = item.ClaveUnidad;
                                sconcepto.valorUnitario = item.ValorUnitario;

                                Comprobante.Conceptos.Add(sconcepto);
                            }
                            // Indexing [0] requires at least one concept. An empty list throws,
                            // and the message ends up in ResultRow through the catch below.
                            Comprobante.Conceptos[0].descripcion = Comprobante3_3.Conceptos[0].Descripcion;
                        }
                        else
                        {
                            // A 3.2 file needs no conversion; the parsed model is used directly.
                            Comprobante = Comprobante3_2;
                        }


                        // ReciboBAL.Save returns the payroll key and fills Version through ref,
                        // and that version picks the fill routine below. TipoNomina is taken from
                        // the first concept's description.
                        gMaestraInfo.ClaveNomina = ReciboBAL.Save(file.FullName, Comprobante, ref Version, gMaestraInfo.uuid);
                        gMaestraInfo.TipoNomina = Comprobante.Conceptos[0].descripcion;

                        // Exactly '1.2' uses the 1.2 filler. Any other value, including empty,
                        // uses the older filler, which also takes the UUID.
                        if (Version == "1.2")
                        {
                            // Both fillers read the DataSet the reader kept from parsing, so they
                            // must run after the version branch above.
                            ReciboBAL.FillgMaestraObjectWithRecibo12(ref gMaestraInfo, Comprobante, IoXML_BAL.ActualDataSet);
                        }
                        else
                        {
                            ReciboBAL.FillgMaestraObjectWithRecibo(ref gMaestraInfo, Comprobante, IoXML_BAL.ActualDataSet, gMaestraInfo.uuid);
                        }

                        // Links the saved receipt, by its payroll key, to the comprobante with
                        // this UUID.
                        ReciboBAL.ActualizarComprobanteIdXUUID(gMaestraInfo.ClaveNomina, gMaestraInfo.uuid);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from parsing through saving is caught here. Its message goes to
                // the 'Resultado' column when a result row was given, and is otherwise lost.
                if (ResultRow != null)
                {
                    ResultRow["Resultado"] = ex.Message;
                }
            }

            // Always true, so success must be judged from ResultRow, not from the return value.
            return true;
        }
        /// <summary>
        /// Batch variant of ImportComprobante. Instead of saving row by row, it hands the passed
        /// DataTables and counters to Save3 and fills dtRecibos itself; Processdts later turns the
        /// local numbers into real ids. It expects the master row for this file to be the last row
        /// of dtGmaestrasat when payroll columns are patched.
        /// </summary>
        public string ImportComprobante2(ref CLS_gMaestraInfo gMaestraInfo, ref CLS_BitacoraInfo BitacoraInfo, CLS_CompaniaInfo CompanyInfo,
                                        FileInfo file, DataRow ResultRow, ref DataTable dtGmaestrasat, ref DataTable dtComprobantesH, ref DataTable dtComprobantesD,
                                        ref DataTable dtImpuestosTras, ref DataTable dtImpuestosRet, ref DataTable dtPagos, ref DataTable dtPagosDocs, ref DataTable dtPagosImpuestos,
                                        ref DataTable dtPagosTraslados, ref DataTable dtPagosRetenciones, ref DataTable dtRecibos, int maestra, int comprob, ref int idimptras, ref int idimpret,
                                        ref int idpago, ref int idpagodoc, ref int idpagoimp, ref int idpagoimpret, ref int idpagoimptras, ref int idrecibo)
        {
            // Never reassigned, so the method returns an empty string; failures show only in
            // ResultRow.
            string msg = "";
            try
            {
                // The caller's log entry is replaced with a new one, as in ImportComprobante.
                BitacoraInfo = new CLS_BitacoraInfo();
                CLS_IoXML_BAL IoXML_BAL = new CLS_IoXML_BAL();

                IoXML_BAL.FacturakInfo = CompanyInfo;

                // An invalid file adds nothing to any table and leaves every counter unchanged.
                if (IoXML_BAL.IsValid(file.FullName))
                {
                    // Ya fue verificado por el metodo IsValid, por lo todo esta correcto
                    gMaestraInfo.XML = IoXML_BAL.ReadTextFile(file.FullName, null);

                    CLS_gComprobanteInfo gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(null, gMaestraInfo, 0);

                    cfdv3_3.Comprobante Comprobante3_3 = new cfdv3_3.Comprobante();
                    cfdv3_2.Comprobante Comprobante3_2 = new cfdv3_2.Comprobante();

                    // As in ImportComprobante, only '3.3' selects the 3.3 model and every other
                    // version uses the 3.2 one.
                    string versionCFDI = GetVersionComprobante(gMaestraInfo.XML);

                    if (versionCFDI == "3.3")
                    {
                        Comprobante3_3 = cfdv3_3.Comprobante.LoadFromFile(file.FullName);

                        // The master info is filled from the 3.3 model and replaced by the
                        // returned object before the tables are written.
                        gMaestraInfo = IoXML_BAL.GetXMLInfo3_3(gMaestraInfo, Comprobante3_3, BitacoraInfo);
                        IoXML_BAL.SetTrasladosLocales33(Comprobante3_3);
                        gComprobanteInfo = IoXML_BAL.CreategComprobanteObject3_3(gComprobanteInfo, Comprobante3_3, file.FullName);
                    }
                    else
                    {
                        // The 3.2 model is loaded from disk, then the master info and ISH tax are
                        // filled from it.
                        Comprobante3_2 = cfdv3_2.Comprobante.LoadFromFile(file.FullName);

                        gMaestraInfo = IoXML_BAL.GetXMLInfo(gMaestraInfo, Comprobante3_2, BitacoraInfo);
                        IoXML_BAL.SetImpuestoISH(ref gMaestraInfo, Comprobante3_2);
                        IoXML_BAL.SetTrasladosLocales33(Comprobante3_3);

                        gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(gComprobanteInfo, Comprobante3_2, file.FullName);
                    }

                    // The tax, withholding and payment lists come from the reader's state after
                    // parsing, as in ImportComprobante.
                    List<CLS_ImpuestosTrasladosInfo> impuestosTras = IoXML_BAL.GetImpuestosTrasladados();

                    List<CLS_ImpuestosRetencionesInfo> impuestosRet = IoXML_BAL.GetImpuestosRetenidos();

                    List<CLS_Pago> ListInfoPago = IoXML_BAL.GetPagos();

                    // Save3 takes the tables and the tax and payment counters by ref, but maestra
                    // and comprob by value. This call cannot advance those two, so the caller must
                    // advance them per file.
                    CLS_gMaestraSAT_DAL bav = new CLS_gMaestraSAT_DAL();

                    //
                    // Guardar la informacion del CFDI en AuditaNET
                    //
                    bav.Save3(gMaestraInfo, gComprobanteInfo, impuestosTras, impuestosRet, ref dtGmaestrasat, ref dtComprobantesH,
                        ref dtComprobantesD, ref dtImpuestosTras, ref dtImpuestosRet, ref dtPagos, ref dtPagosDocs, ref dtPagosImpuestos,
                        ref dtPagosTraslados, ref dtPagosRetenciones, maestra, comprob, ref idimptras, ref idimpret,
                                        ref idpago, ref idpagodoc, ref idpagoimp, ref idpagoimpret, ref idpagoimptras,ListInfoPago);

                    //
                    // Guardadar el recibo de nomina en AuditaNET
                    //
                    if (gMaestraInfo.Origen == "Recibos de Nómina")
                    {
                        // Holds the trimmed FechaPagoSAT of the last receipt row copied below, and
                        // is written onto the master row after the loop.
                        string FechaPagoSAT = "";
                        CLS_ReciboSAT_BAL ReciboBAL = new CLS_ReciboSAT_BAL();
                        var Comprobante = new cfdv3_2.Comprobante();

                        // Same 3.3 to 3.2 conversion as in ImportComprobante. The complement node
                        // list is shared by reference.
                        if (versionCFDI == "3.3")
                        {
                            Comprobante.Complemento = new cfdv3_2.ComprobanteComplemento();
                            Comprobante.Complemento.Any = Comprobante3_3.Complemento.Any;

                            Comprobante.Emisor = new cfdv3_2.ComprobanteEmisor();
                            Comprobante.Emisor.rfc = Comprobante3_3.Emisor.Rfc;
                            Comprobante.Emisor.nombre = Comprobante3_3.Emisor.Nombre;

                            Comprobante.Receptor = new cfdv3_2.ComprobanteReceptor();
                            Comprobante.Receptor.rfc = Comprobante3_3.Receptor.Rfc;
                            Comprobante.Receptor.nombre = Comprobante3_3.Receptor.Nombre;

                            Comprobante.Receptor.Domicilio = new cfdv3_2.t_Ubicacion();
                            Comprobante.Receptor.Domicilio.calle = "";
                            Comprobante.Receptor.Domicilio.noExterior = "";
                            Comprobante.Receptor.Domicilio.noInterior = "";
                            Comprobante.Receptor.Domicilio.referencia = "";
                            Comprobante.Receptor.Domicilio.colonia = "";
                            Comprobante.Receptor.Domicilio.localidad = "";
                            Comprobante.Receptor.Domicilio.municipio = "";
                            Comprobante.Receptor.Domicilio.estado = "";
                            Comprobante.Receptor.Domicilio.pais = "";
                            Comprobante.Receptor.Domicilio.codigoPostal = "";

                            Comprobante.serie = Comprobante3_3.Serie;
                            Comprobante.folio = Comprobante3_3.Folio;
                            Comprobante.Moneda = Comprobante3_3.Moneda;
                            Comprobante.TipoCambio = Comprobante3_3.TipoCambio.ToString();
                            Comprobante.metodoDePago = Comprobante3_3.MetodoPago;
                            Comprobante.condicionesDePago = Comprobante3_3.CondicionesDePago;
                            Comprobante.formaDePago = Comprobante3_3.FormaPago;
                            Comprobante.subTotal = Comprobante3_3.SubTotal;
                            Comprobante.total = Comprobante3_3.Total;

                            Comprobante.Conceptos = new List<cfdv3_2.ComprobanteConcepto>();

                            foreach (var item in Comprobante3_3.Conceptos)
                            {
                                var sconcepto = new cfdv3_2.ComprobanteConcepto();
                                sconcepto.cantidad = item.Cantidad;
                                sconcepto.descripcion = item.Descripcion;
                                sconcepto.importe = item.Importe;
                                sconcepto.noIdentificacion = item.NoIdentificacion;
                                sconcepto.unidad = item.ClaveUnidad;
                                sconcepto.valorUnitario = item.ValorUnitario;

                                Comprobante.Conceptos.Add(sconcepto);
                            }
                            // Requires at least one concept; an empty list throws and is reported
                            // through ResultRow.
                            Comprobante.Conceptos[0].descripcion = Comprobante3_3.Conceptos[0].Descripcion;
                        }
                        else
                        {
                            Comprobante = Comprobante3_2;
                        }

                        LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookDataset ActualDA = null;
                        string ClaveNomina = "";
                        string Version2 = "";
                        // The whole XML file is also read into a DataSet, so the Nomina attributes
                        // can be read as table columns.
                        System.Data.DataSet ZDataSet = new DataSet();
                        ZDataSet.ReadXml(file.FullName);
                        // Without a Nomina table that has a row and a Version column, ActualDA
                        // stays null, no receipt rows are added and ClaveNomina stays empty. The
                        // master row is still patched below.
                        if (ZDataSet != null && ZDataSet.Tables.Contains("Nomina") && ZDataSet.Tables["Nomina"].Rows.Count > 0 &&
                            ZDataSet.Tables["Nomina"].Columns.Contains("Version"))
                        {
                            // Exactly '1.2' selects the 1.2 path. Any other version value is
                            // treated as 1.1.
                            if (ZDataSet.Tables["Nomina"].Rows[0]["Version"].ToString() == "1.2")
                            {
                                Version2 = "1.2";
                                // The receipt book dataset for 1.2 is built from the file, the
                                // comprobante and the UUID.
                                ActualDA = ReciboBAL.GetNomina12BookDataSet(file.FullName, Comprobante, gMaestraInfo.uuid);
                                string empleado = "";
                                // For 1.2 the employee number comes from the nomina12:Receptor
                                // element. If several nomina12:Nomina complements exist, the last
                                // one that has a Receptor wins.
                                if (Comprobante.Complemento.Any != null && Comprobante.Complemento.Any.Count > 0)
                                {
                                    foreach (XmlElement ComplementoChild in Comprobante.Complemento.Any)
                                    {
                                        if (ComplementoChild.Name == "nomina12:Nomina" && ComplementoChild.GetElementsByTagName("nomina12:Receptor").Count > 0)
                                        {
                                            // Only the first Receptor element is read, by parsing
                                            // its outer XML into a DataSet whose first table holds
                                            // its attributes as columns.
                                            XmlTextReader xtr = new XmlTextReader(ComplementoChild.GetElementsByTagName("nomina12:Receptor").Item(0).OuterXml, XmlNodeType.Element, null);
                                            DataSet XmlDocument = new DataSet();
                                            XmlDocument.ReadXml(xtr);
                                            DataTable ZreceptorTable = new DataTable();
                                            empleado = XmlDocument.Tables[0].Rows[0]["NumEmpleado"].ToString();

                                        }
                                    }
                                }
                                // ClaveNomina joins the receiver RFC, the employee number, the
                                // start and end pay dates as yyyyMMdd and the first concept
                                // description, with no separators. For example, RFC R, employee 7,
                                // dates S and E and description 'Sueldo' give R7SESueldo. A
                                // missing or non-date pay date throws.
                                ClaveNomina = Comprobante.Receptor.rfc + empleado + Convert.ToDateTime(ZDataSet.Tables["Nomina"].Rows[0]["FechaInicialPago"]).ToString("yyyyMMdd") + Convert.ToDateTime(ZDataSet.Tables["Nomina"].Rows[0]["FechaFinalPago"]).ToString("yyyyMMdd") + Comprobante.Conceptos[0].descripcion;
                            }
                            else
                            {
                                // Versions other than 1.2 are recorded as '1.1' and read with the
                                // older receipt book builder.
                                Version2 = "1.1";
                                ActualDA = ReciboBAL.GetNominaBookDataSet(file.FullName, Comprobante, gMaestraInfo.uuid);
                                // The 1.1 key takes NumEmpleado straight from the Nomina table and
                                // is otherwise built the same way as the 1.2 key.
                                ClaveNomina = Comprobante.Receptor.rfc + ZDataSet.Tables["Nomina"].Rows[0]["NumEmpleado"] + Convert.ToDateTime(ZDataSet.Tables["Nomina"].Rows[0]["FechaInicialPago"]).ToString("yyyyMMdd") + Convert.ToDateTime(ZDataSet.Tables["Nomina"].Rows[0]["FechaFinalPago"]).ToString("yyyyMMdd") + Comprobante.Conceptos[0].descripcion;
                            }
                        }
                        // Each header row of the receipt book dataset becomes one dtRecibos row
                        // numbered with the running idrecibo. Source columns that are missing
                        // become DBNull.
                        if (ActualDA != null)
                        {
                            foreach (DataRow rec in ActualDA.HeaderTable.Rows)
                            {
                                DataRow rows = dtRecibos.NewRow();
                                // NUM_DOC holds the local sequence number; Processdts adds the
                                // reserved gRecibosSAT folio to it.
                                rows["NUM_DOC"] = idrecibo;
                                rows["CVE_BLOQ"] = 0;
                                // FHA_ALTA is stored as text in 'yyyy-MM-dd H:mm:ss' format, with
                                // a 24-hour hour that is not zero-padded.
                                rows["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                // USUARIO takes the initials of the global current user.
                                rows["USUARIO"] = gUsuario.Iniciales;
                                // Parent links and the block are set to 0, and CONT_ENC to 1, for
                                // every receipt row.
                                rows["NUMDOCPADRE"] = 0;
                                rows["BLQPADRE"] = 0;
                                rows["CONT_ENC"] = 1;
                                rows["TipoNominaSAT"] = rec.Table.Columns.Contains("TipoNominaSAT") ? rec["TipoNominaSAT"] : (Object)DBNull.Value;
                                rows["EmisorCurpSAT"] = rec.Table.Columns.Contains("EmisorCurpSAT") ? rec["EmisorCurpSAT"] : (Object)DBNull.Value;
                                rows["SindicalizadoSAT"] = rec.Table.Columns.Contains("SindicalizadoSAT") ? rec["SindicalizadoSAT"] : (Object)DBNull.Value;
                                rows["ClaveEntFedSAT"] = rec.Table.Columns.Contains("ClaveEntFedSAT") ? rec["ClaveEntFedSAT"] : (Object)DBNull.Value;
                                rows["SubRFCLaboraSAT"] = rec.Table.Columns.Contains("SubRFCLaboraSAT") ? rec["SubRFCLaboraSAT"] : (Object)DBNull.Value;
                                rows["TipoOtroPagoSAT"] = rec.Table.Columns.Contains("TipoOtroPagoSAT") ? rec["TipoOtroPagoSAT"] : (Object)DBNull.Value;
                                rows["OtroPagoClaveSAT"] = rec.Table.Columns.Contains("OtroPagoClaveSAT") ? rec["OtroPagoClaveSAT"] : (Object)DBNull.Value;
                                rows["VersionSAT"] = rec.Table.Columns.Contains("VersionSAT") ? rec["VersionSAT"] : (Object)DBNull.Value;
                                rows["Series_FoliosSAT"] = rec.Table.Columns.Contains("Series_FoliosSAT") ? rec["Series_FoliosSAT"] : (Object)DBNull.Value;
                                rows["ConceptoPagoSAT"] = rec.Table.Columns.Contains("ConceptoPagoSAT") ? rec["ConceptoPagoSAT"] : (Object)DBNull.Value;
                                // ClaveNominaSAT gets the key built above, not a value from the
                                // source row.
                                rows["ClaveNominaSAT"] = ClaveNomina;
                                rows["FormaPagoSAT"] = rec.Table.Columns.Contains("FormaPagoSAT") ? rec["FormaPagoSAT"] : (Object)DBNull.Value;
                                rows["CondicionesDePagoSAT"] = rec.Table.Columns.Contains("CondicionesDePagoSAT") ? rec["CondicionesDePagoSAT"] : (Object)DBNull.Value;
                                rows["MetodoPagoSAT"] = rec.Table.Columns.Contains("MetodoPagoSAT") ? rec["MetodoPagoSAT"] : (Object)DBNull.Value;
                                rows["ErrorMessageSAT"] = rec.Table.Columns.Contains("ErrorMessageSAT") ? rec["ErrorMessageSAT"] : (Object)DBNull.Value;
                                rows["NoInteriorSAT"] = rec.Table.Columns.Contains("NoInteriorSAT") ? rec["NoInteriorSAT"] : (Object)DBNull.Value;
                                rows["IdOperationSAT"] = rec.Table.Columns.Contains("IdOperationSAT") ? rec["IdOperationSAT"] : (Object)DBNull.Value;
                                rows["FolioSAT"] = rec.Table.Columns.Contains("FolioSAT") ? rec["FolioSAT"] : (Object)DBNull.Value;
                                rows["TipoRegimenSAT"] = rec.Table.Columns.Contains("TipoRegimenSAT") ? rec["TipoRegimenSAT"] : (Object)DBNull.Value;
                                rows["TipoPercepcion_DeduccionSAT"] = rec.Table.Columns.Contains("TipoPercepcion_DeduccionSAT") ? rec["TipoPercepcion_DeduccionSAT"] : (Object)DBNull.Value;
                                rows["TipoMovimientoSAT"] = rec.Table.Columns.Contains("TipoMovimientoSAT") ? rec["TipoMovimientoSAT"] : (Object)DBNull.Value;
                                rows["TipoJornadaSAT"] = rec.Table.Columns.Contains("TipoJornadaSAT") ? rec["TipoJornadaSAT"] : (Object)DBNull.Value;
                                rows["TipoHorasExtraSAT"] = rec.Table.Columns.Contains("TipoHorasExtraSAT") ? rec["TipoHorasExtraSAT"] : (Object)DBNull.Value;
                                rows["TipoContratoSAT"] = rec.Table.Columns.Contains("TipoContratoSAT") ? rec["TipoContratoSAT"] : (Object)DBNull.Value;
                                rows["SucursalSAT"] = rec.Table.Columns.Contains("SucursalSAT") ? rec["SucursalSAT"] : (Object)DBNull.Value;
                                rows["SerieSAT"] = rec.Table.Columns.Contains("SerieSAT") ? rec["SerieSAT"] : (Object)DBNull.Value;
                                rows["RiesgoPuestoSAT"] = rec.Table.Columns.Contains("RiesgoPuestoSAT") ? rec["RiesgoPuestoSAT"] : (Object)DBNull.Value;
                                rows["RFCSAT"] = rec.Table.Columns.Contains("RFCSAT") ? rec["RFCSAT"] : (Object)DBNull.Value;
                                rows["RegistroPatronalSAT"] = rec.Table.Columns.Contains("RegistroPatronalSAT") ? rec["RegistroPatronalSAT"] : (Object)DBNull.Value;
                                rows["RfcPatronOrigenSAT"] = rec.Table.Columns.Contains("RfcPatronOrigenSAT") ? rec["RfcPatronOrigenSAT"] : (Object)DBNull.Value;
                                rows["ReferenciaSAT"] = rec.Table.Columns.Contains("ReferenciaSAT") ? rec["ReferenciaSAT"] : (Object)DBNull.Value;
                                rows["RazonSocialSAT"] = rec.Table.Columns.Contains("RazonSocialSAT") ? rec["RazonSocialSAT"] : (Object)DBNull.Value;
                                rows["PuestoSAT"] = rec.Table.Columns.Contains("PuestoSAT") ? rec["PuestoSAT"] : (Object)DBNull.Value;
                                rows["PeriodicidadPagoSAT"] = rec.Table.Columns.Contains("PeriodicidadPagoSAT") ? rec["PeriodicidadPagoSAT"] : (Object)DBNull.Value;
                                string PeriodicidadPagoSAT = rows["PeriodicidadPagoSAT"].ToString().Trim();
                                rows["PaisSAT"] = rec.Table.Columns.Contains("PaisSAT") ? rec["PaisSAT"] : (Object)DBNull.Value;
                                rows["NumSeguridadSocialSAT"] = rec.Table.Columns.Contains("NumSeguridadSocialSAT") ? rec["NumSeguridadSocialSAT"] : (Object)DBNull.Value;
                                rows["NumEmpleadoSAT"] = rec.Table.Columns.Contains("NumEmpleadoSAT") ? rec["NumEmpleadoSAT"] : (Object)DBNull.Value;
                                rows["NoExteriorSAT"] = rec.Table.Columns.Contains("NoExteriorSAT") ? rec["NoExteriorSAT"] : (Object)DBNull.Value;
                                rows["NoControlSAT"] = rec.Table.Columns.Contains("NoControlSAT") ? rec["NoControlSAT"] : (Object)DBNull.Value;
                                rows["MunicipioSAT"] = rec.Table.Columns.Contains("MunicipioSAT") ? rec["MunicipioSAT"] : (Object)DBNull.Value;
                                rows["MonedaSAT"] = rec.Table.Columns.Contains("MonedaSAT") ? rec["MonedaSAT"] : (Object)DBNull.Value;
                                rows["LocalidadSAT"] = rec.Table.Columns.Contains("LocalidadSAT") ? rec["LocalidadSAT"] : (Object)DBNull.Value;
                                rows["EstadoSAT"] = rec.Table.Columns.Contains("EstadoSAT") ? rec["EstadoSAT"] : (Object)DBNull.Value;
                                rows["EmailSAT"] = rec.Table.Columns.Contains("EmailSAT") ? rec["EmailSAT"] : (Object)DBNull.Value;
                                rows["DepartamentoSAT"] = rec.Table.Columns.Contains("DepartamentoSAT") ? rec["DepartamentoSAT"] : (Object)DBNull.Value;
                                rows["CURPSAT"] = rec.Table.Columns.Contains("CURPSAT") ? rec["CURPSAT"] : (Object)DBNull.Value;
                                rows["ConceptoSAT"] = rec.Table.Columns.Contains("ConceptoSAT") ? rec["ConceptoSAT"] : (Object)DBNull.Value;
                                rows["ColoniaSAT"] = rec.Table.Columns.Contains("ColoniaSAT") ? rec["ColoniaSAT"] : (Object)DBNull.Value;
                                rows["CodigoPostalSAT"] = rec.Table.Columns.Contains("CodigoPostalSAT") ? rec["CodigoPostalSAT"] : (Object)DBNull.Value;
                                rows["ClaveSAT"] = rec.Table.Columns.Contains("ClaveSAT") ? rec["ClaveSAT"] : (Object)DBNull.Value;
                                rows["CLABESAT"] = rec.Table.Columns.Contains("CLABESAT") ? rec["CLABESAT"] : (Object)DBNull.Value;
                                rows["CalleSAT"] = rec.Table.Columns.Contains("CalleSAT") ? rec["CalleSAT"] : (Object)DBNull.Value;
                                rows["BancoSAT"] = rec.Table.Columns.Contains("BancoSAT") ? rec["BancoSAT"] : (Object)DBNull.Value;
                                rows["CuentaBancariaSAT"] = rec.Table.Columns.Contains("CuentaBancariaSAT") ? rec["CuentaBancariaSAT"] : (Object)DBNull.Value;
                                rows["AntiguedadSAT"] = rec.Table.Columns.Contains("AntiguedadSAT") ? rec["AntiguedadSAT"] : (Object)DBNull.Value;
                                rows["OrigenRecursoSAT"] = rec.Table.Columns.Contains("OrigenRecursoSAT") ? rec["OrigenRecursoSAT"] : (Object)DBNull.Value;
                                rows["OtroPagoConceptoSAT"] = rec.Table.Columns.Contains("OtroPagoConceptoSAT") ? rec["OtroPagoConceptoSAT"] : (Object)DBNull.Value;
                                rows["FechaPagoSAT"] = rec.Table.Columns.Contains("FechaPagoSAT") ? rec["FechaPagoSAT"] : (Object)DBNull.Value;
                                // Captured on every row, so after the loop it holds the last row's
                                // value, trimmed. DBNull becomes an empty string.
                                FechaPagoSAT = rows["FechaPagoSAT"].ToString().Trim();
                                rows["FechaInicioRelLaboralSAT"] = rec.Table.Columns.Contains("FechaInicioRelLaboralSAT") ? rec["FechaInicioRelLaboralSAT"] : (Object)DBNull.Value;
                                rows["FechaInicialPagoSAT"] = rec.Table.Columns.Contains("FechaInicialPagoSAT") ? rec["FechaInicialPagoSAT"] : (Object)DBNull.Value;
                                rows["FechaFinalPagoSAT"] = rec.Table.Columns.Contains("FechaFinalPagoSAT") ? rec["FechaFinalPagoSAT"] : (Object)DBNull.Value;
                                rows["IsInGuardataSAT"] = rec.Table.Columns.Contains("IsInGuardataSAT") ? rec["IsInGuardataSAT"] : (Object)DBNull.Value;
                                rows["IsCanceledSAT"] = rec.Table.Columns.Contains("IsCanceledSAT") ? rec["IsCanceledSAT"] : (Object)DBNull.Value;
                                // ComprobanteBookIdSAT is always 0 in this batch path.
                                rows["ComprobanteBookIdSAT"] = 0;
                                // ComprobanteIdSAT takes the local comprob number, which
                                // Processdts offsets by the gComprobanteSATENC folio.
                                rows["ComprobanteIdSAT"] = comprob;
                                rows["IdBitacoraSAT"] = rec.Table.Columns.Contains("IdBitacoraSAT") ? rec["IdBitacoraSAT"] : (Object)DBNull.Value;
                                rows["ProcesadoSAT"] = rec.Table.Columns.Contains("ProcesadoSAT") ? rec["ProcesadoSAT"] : (Object)DBNull.Value;
                                rows["TotalSAT"] = rec.Table.Columns.Contains("TotalSAT") ? rec["TotalSAT"] : (Object)DBNull.Value;
                                rows["TipoIncapacidadSAT"] = rec.Table.Columns.Contains("TipoIncapacidadSAT") ? rec["TipoIncapacidadSAT"] : (Object)DBNull.Value;
                                rows["TipodeCambioSAT"] = rec.Table.Columns.Contains("TipodeCambioSAT") ? rec["TipodeCambioSAT"] : (Object)DBNull.Value;
                                rows["SubtotalSAT"] = rec.Table.Columns.Contains("SubtotalSAT") ? rec["SubtotalSAT"] : (Object)DBNull.Value;
                                rows["SalarioDiarioIntegradoSAT"] = rec.Table.Columns.Contains("SalarioDiarioIntegradoSAT") ? rec["SalarioDiarioIntegradoSAT"] : (Object)DBNull.Value;
                                rows["SalarioBaseCotAporSAT"] = rec.Table.Columns.Contains("SalarioBaseCotAporSAT") ? rec["SalarioBaseCotAporSAT"] : (Object)DBNull.Value;
                                rows["NumDiasPagadosSAT"] = rec.Table.Columns.Contains("NumDiasPagadosSAT") ? rec["NumDiasPagadosSAT"] : (Object)DBNull.Value;
                                rows["IVAImporteSAT"] = rec.Table.Columns.Contains("IVAImporteSAT") ? rec["IVAImporteSAT"] : (Object)DBNull.Value;
                                rows["ImportePagadoHorasExtraSAT"] = rec.Table.Columns.Contains("ImportePagadoHorasExtraSAT") ? rec["ImportePagadoHorasExtraSAT"] : (Object)DBNull.Value;
                                rows["ImporteGravadoSAT"] = rec.Table.Columns.Contains("ImporteGravadoSAT") ? rec["ImporteGravadoSAT"] : (Object)DBNull.Value;
                                rows["ImporteExentoSAT"] = rec.Table.Columns.Contains("ImporteExentoSAT") ? rec["ImporteExentoSAT"] : (Object)DBNull.Value;
                                rows["HorasExtraSAT"] = rec.Table.Columns.Contains("HorasExtraSAT") ? rec["HorasExtraSAT"] : (Object)DBNull.Value;
                                rows["DiasIncapacidadSAT"] = rec.Table.Columns.Contains("DiasIncapacidadSAT") ? rec["DiasIncapacidadSAT"] : (Object)DBNull.Value;
                                rows["DiasHorasExtraSAT"] = rec.Table.Columns.Contains("DiasHorasExtraSAT") ? rec["DiasHorasExtraSAT"] : (Object)DBNull.Value;
                                rows["DescuentoIncapacidadSAT"] = rec.Table.Columns.Contains("DescuentoIncapacidadSAT") ? rec["DescuentoIncapacidadSAT"] : (Object)DBNull.Value;
                                rows["MontoRecursoPropioSAT"] = rec.Table.Columns.Contains("MontoRecursoPropioSAT") ? rec["MontoRecursoPropioSAT"] : (Object)DBNull.Value;
                                rows["SubPorcentajeTiempoSAT"] = rec.Table.Columns.Contains("SubPorcentajeTiempoSAT") ? rec["SubPorcentajeTiempoSAT"] : (Object)DBNull.Value;
                                rows["AccionValorMercadoSAT"] = rec.Table.Columns.Contains("AccionValorMercadoSAT") ? rec["AccionValorMercadoSAT"] : (Object)DBNull.Value;
                                rows["AccionPrecioAlOtorgarseSAT"] = rec.Table.Columns.Contains("AccionPrecioAlOtorgarseSAT") ? rec["AccionPrecioAlOtorgarseSAT"] : (Object)DBNull.Value;
                                rows["JubTotalPagadoSAT"] = rec.Table.Columns.Contains("JubTotalPagadoSAT") ? rec["JubTotalPagadoSAT"] : (Object)DBNull.Value;
                                rows["JubTotalParcialidadSAT"] = rec.Table.Columns.Contains("JubTotalParcialidadSAT") ? rec["JubTotalParcialidadSAT"] : (Object)DBNull.Value;
                                rows["JubMontoDiarioSAT"] = rec.Table.Columns.Contains("JubMontoDiarioSAT") ? rec["JubMontoDiarioSAT"] : (Object)DBNull.Value;
                                rows["JubIngresoAcumulableSAT"] = rec.Table.Columns.Contains("JubIngresoAcumulableSAT") ? rec["JubIngresoAcumulableSAT"] : (Object)DBNull.Value;
                                rows["JubIngresoNoAcumulableSAT"] = rec.Table.Columns.Contains("JubIngresoNoAcumulableSAT") ? rec["JubIngresoNoAcumulableSAT"] : (Object)DBNull.Value;
                                rows["SepTotalPagadoSAT"] = rec.Table.Columns.Contains("SepTotalPagadoSAT") ? rec["SepTotalPagadoSAT"] : (Object)DBNull.Value;
                                rows["SepNumAniosServicioSAT"] = rec.Table.Columns.Contains("SepNumAniosServicioSAT") ? rec["SepNumAniosServicioSAT"] : (Object)DBNull.Value;
                                rows["SepUltimoSueldoMensOrdSAT"] = rec.Table.Columns.Contains("SepUltimoSueldoMensOrdSAT") ? rec["SepUltimoSueldoMensOrdSAT"] : (Object)DBNull.Value;
                                rows["SepIngresoAcumulableSAT"] = rec.Table.Columns.Contains("SepIngresoAcumulableSAT") ? rec["SepIngresoAcumulableSAT"] : (Object)DBNull.Value;
                                rows["SepIngresoNoAcumulableSAT"] = rec.Table.Columns.Contains("SepIngresoNoAcumulableSAT") ? rec["SepIngresoNoAcumulableSAT"] : (Object)DBNull.Value;
                                rows["OtroPagoImporteSAT"] = rec.Table.Columns.Contains("OtroPagoImporteSAT") ? rec["OtroPagoImporteSAT"] : (Object)DBNull.Value;
                                rows["OtroPagoSubsidioCausadoSAT"] = rec.Table.Columns.Contains("OtroPagoSubsidioCausadoSAT") ? rec["OtroPagoSubsidioCausadoSAT"] : (Object)DBNull.Value;
                                rows["CompensacionSaldoAFavorSAT"] = rec.Table.Columns.Contains("CompensacionSaldoAFavorSAT") ? rec["CompensacionSaldoAFavorSAT"] : (Object)DBNull.Value;
                                rows["CompensacionAnioSAT"] = rec.Table.Columns.Contains("CompensacionAnioSAT") ? rec["CompensacionAnioSAT"] : (Object)DBNull.Value;
                                rows["CompensacionRemanenteSalFavSAT"] = rec.Table.Columns.Contains("CompensacionRemanenteSalFavSAT") ? rec["CompensacionRemanenteSalFavSAT"] : (Object)DBNull.Value;
                                rows["DeduccionImporteSAT"] = rec.Table.Columns.Contains("DeduccionImporteSAT") ? rec["DeduccionImporteSAT"] : (Object)DBNull.Value;
                                rows["ImporteMonetarioSAT"] = rec.Table.Columns.Contains("ImporteMonetarioSAT") ? rec["ImporteMonetarioSAT"] : (Object)DBNull.Value;
                                // The row is added to the caller's table; nothing is written to
                                // the database here.
                                dtRecibos.Rows.Add(rows);
                                // The counter advances by one per row through ref, so numbering
                                // continues across files in the same batch.
                                ++idrecibo;
                            }
                        }
                        // Patches the last master row, which must be the one Save3 added for this
                        // file. An empty dtGmaestrasat makes the index -1 and throws.
                        dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count-1]["ClaveNominaSAT"] = ClaveNomina;
                        // TipoNominaSAT is the first concept description, as in ImportComprobante.
                        dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["TipoNominaSAT"] = Comprobante.Conceptos[0].descripcion;
                        dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["FechaPagoSAT"] = FechaPagoSAT;
                        // Version2 is empty when no Nomina version was found, which selects the
                        // older filler.
                        if (Version2 == "1.2")
                        {
                            // The fillers update gMaestraInfo in memory from the reader's DataSet;
                            // they do not touch the DataTables.
                            ReciboBAL.FillgMaestraObjectWithRecibo12(ref gMaestraInfo, Comprobante, IoXML_BAL.ActualDataSet);
                        }
                        else
                        {
                            ReciboBAL.FillgMaestraObjectWithRecibo(ref gMaestraInfo, Comprobante, IoXML_BAL.ActualDataSet, gMaestraInfo.uuid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops work on this file. The message goes to ResultRow, and rows
                // already appended to the tables for this file stay there.
                if (ResultRow != null)
                {
                    ResultRow["Resultado"] = ex.Message;
                }
            }

            return msg;
        }
        /// <summary>
        /// Final step of a batch import. It turns the local numbers from ImportComprobante2 into
        /// database ids, bulk-inserts every table, then runs Updbloq on each book. It must be
        /// called once, after all files were numbered with the same counters.
        /// </summary>
        public void Processdts(DataTable dtGmaestrasat, DataTable dtComprobantesH, DataTable dtComprobantesD,
                                        DataTable dtImpuestosTras, DataTable dtImpuestosRet, DataTable dtPagos, DataTable dtPagosDocs, DataTable dtPagosImpuestos,
                                        DataTable dtPagosTraslados, DataTable dtPagosRetenciones, DataTable dtBitacora, DataTable dtRecibos,int idmaestra, int idcomprob, int idimptras, int idimpret,
                                        int idpago, int idpagodoc, int idpagoimp, int idpagoimpret, int idpagoimptras, int idbitacora, int idrecibo)
        {
            // One DAL instance reserves folios, inserts and updates blocks for the whole batch.
            CLS_gMaestraSAT_DAL bav = new CLS_gMaestraSAT_DAL();
            // Each table's counter is exchanged for a base folio from GetFolio, and that base is
            // added to every local number that refers to the table.
            idmaestra = bav.GetFolio("gmaestraSAT", idmaestra);
            idcomprob = bav.GetFolio("gComprobanteSATENC", idcomprob);
            idimptras = bav.GetFolio("Aud_ImpuestosTraslados", idimptras);
            idimpret = bav.GetFolio("Aud_ImpuestosRetenciones",idimpret);
            idpago = bav.GetFolio("ComplementosPagosPagoSAT", idpago);
            idpagodoc = bav.GetFolio("ComplementosPagosDoctoRelacionadoSAT", idpagodoc);
            idpagoimp = bav.GetFolio("ComplementosPagosImpuestosSAT", idpagoimp);
            idpagoimpret = bav.GetFolio("ComplementosPagosRetencionSAT", idpagoimpret);
            idpagoimptras = bav.GetFolio("ComplementosPagosTrasladoSAT", idpagoimptras);
            idbitacora = bav.GetFolio("gBitacoraSAT", idbitacora);
            idrecibo = bav.GetFolio("gRecibosSAT", idrecibo);

            // Example: if GetFolio returned 500 for gmaestraSAT, a master row numbered 3 becomes
            // 503, and every child that pointed at 3 through IdgMaestraSAT, IdComprobante or
            // OperacionIdSAT also becomes 503. The values are read as text and parsed with
            // Convert.ToInt32.
            foreach (DataRow dr in dtGmaestrasat.Rows)
            {
                dr["NUM_DOC"] = idmaestra + Convert.ToInt32(dr["NUM_DOC"].ToString());
            }
            foreach (DataRow dr in dtComprobantesH.Rows)
            {
                dr["NUM_DOC"] = idcomprob + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Header rows point at their master row, so they get the master base as well as
                // their own.
                dr["IdgMaestraSAT"] = idmaestra + Convert.ToInt32(dr["IdgMaestraSAT"].ToString());
            }
            foreach (DataRow dr in dtComprobantesD.Rows)
            {
                // Detail rows share the header's comprobante numbering, so they get the
                // comprobante base, not a base of their own.
                dr["NUM_DOC"] = idcomprob + Convert.ToInt32(dr["NUM_DOC"].ToString());
            }
            foreach (DataRow dr in dtImpuestosTras.Rows)
            {
                dr["NUM_DOC"] = idimptras + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Transferred taxes point at the master row, hence idmaestra.
                dr["IdComprobante"] = idmaestra + Convert.ToInt32(dr["IdComprobante"].ToString());
            }
            foreach (DataRow dr in dtImpuestosRet.Rows)
            {
                dr["NUM_DOC"] = idimpret + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Withholdings also point at the master row.
                dr["IdComprobante"] = idmaestra + Convert.ToInt32(dr["IdComprobante"].ToString());
            }
            foreach (DataRow dr in dtPagos.Rows)
            {
                dr["NUM_DOC"] = idpago + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Payments point at the master row through OperacionIdSAT.
                dr["OperacionIdSAT"] = idmaestra + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosDocs.Rows)
            {
                dr["NUM_DOC"] = idpagodoc + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Related documents point at their payment, so the payment base is added.
                dr["OperacionIdSAT"] = idpago + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosImpuestos.Rows)
            {
                dr["NUM_DOC"] = idpagoimp + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Payment taxes also point at their payment.
                dr["OperacionIdSAT"] = idpago + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosTraslados.Rows)
            {
                dr["NUM_DOC"] = idpagoimptras + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Payment transfers point at the payment tax row, hence idpagoimp.
                dr["OperacionIdSAT"] = idpagoimp + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtPagosRetenciones.Rows)
            {
                dr["NUM_DOC"] = idpagoimpret + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Payment withholdings also point at the payment tax row.
                dr["OperacionIdSAT"] = idpagoimp + Convert.ToInt32(dr["OperacionIdSAT"].ToString());
            }
            foreach (DataRow dr in dtBitacora.Rows)
            {
                // Log rows only get their own base; nothing here points into them.
                dr["NUM_DOC"] = idbitacora + Convert.ToInt32(dr["NUM_DOC"].ToString());
            }
            foreach (DataRow dr in dtRecibos.Rows)
            {
                dr["NUM_DOC"] = idrecibo + Convert.ToInt32(dr["NUM_DOC"].ToString());
                // Receipts point at the comprobante header, hence idcomprob.
                dr["ComprobanteIdSAT"] = idcomprob + Convert.ToInt32(dr["ComprobanteIdSAT"].ToString());
            }
            // Tracks the step in progress so the failure log below can name it.
            string TableName = "";
            try
            {
                TableName = "gBitacoraSAT";
                // The log table is inserted first, then master, comprobante header and detail,
                // taxes, the payment tables and receipts. Each table is inserted after the tables
                // its offset ids refer to.
                bav.BulkIns("gBitacoraSAT", "1", dtBitacora);
                TableName = "gmaestraSAT";
                bav.BulkIns("gmaestraSAT", "3",dtGmaestrasat);
                TableName = "gComprobanteSATENC";
                bav.BulkIns("gComprobanteSATENC", "1",dtComprobantesH);
                TableName = "gComprobanteSATDET";
                // Details go to the gComprobanteSATENC book with section '2', while TableName
                // carries the DET label for the failure log.
                bav.BulkIns("gComprobanteSATENC", "2", dtComprobantesD);
                TableName = "ImpuestosTraslados";
                bav.BulkIns("Aud_ImpuestosTraslados", "1", dtImpuestosTras);
                TableName = "ImpuestosRetenciones";
                bav.BulkIns("Aud_ImpuestosRetenciones", "1", dtImpuestosRet);
                TableName = "ComplementosPagosPagoSAT";
                bav.BulkIns("ComplementosPagosPagoSAT", "1", dtPagos);
                TableName = "ComplementosPagosDoctoRelacionadoSAT";
                bav.BulkIns("ComplementosPagosDoctoRelacionadoSAT", "1", dtPagosDocs);
                TableName = "ComplementosPagosImpuestosSAT";
                bav.BulkIns("ComplementosPagosImpuestosSAT", "1", dtPagosImpuestos);
                TableName = "ComplementosPagosTrasladoSAT";
                bav.BulkIns("ComplementosPagosTrasladoSAT", "1", dtPagosTraslados);
                TableName = "ComplementosPagosRetencionSAT";
                bav.BulkIns("ComplementosPagosRetencionSAT", "1", dtPagosRetenciones);
                TableName = "gRecibosSAT";
                bav.BulkIns("gRecibosSAT", "1", dtRecibos);
                // Updbloq runs for each book and section pair only after every bulk insert has
                // succeeded.
                bav.Updbloq("gBitacoraSAT", "1");
                bav.Updbloq("gmaestraSAT", "3");
                bav.Updbloq("gComprobanteSATENC", "1");
                bav.Updbloq("gComprobanteSATENC", "2");
                bav.Updbloq("Aud_ImpuestosTraslados", "1");
                bav.Updbloq("Aud_ImpuestosRetenciones", "1");
                bav.Updbloq("ComplementosPagosPagoSAT", "1");
                bav.Updbloq("ComplementosPagosDoctoRelacionadoSAT", "1");
                bav.Updbloq("ComplementosPagosImpuestosSAT", "1");
                bav.Updbloq("ComplementosPagosTrasladoSAT", "1");
                bav.Updbloq("ComplementosPagosRetencionSAT", "1");
                bav.Updbloq("gRecibosSAT", "1");
            }
            catch (Exception)
            {
                // On any failure, a log entry is saved with Origen set to the current step name,
                // and the exception is rethrown with its original stack. Rows inserted by earlier
                // steps are not removed here.
                CLS_Bitacora_BAL GDr_Bitacora_BAL = new CLS_Bitacora_BAL();
                CLS_BitacoraInfo gBitacoraInfo = new CLS_BitacoraInfo();
                gBitacoraInfo.FileName = "";
                gBitacoraInfo.FechaImportacion = DateTime.Now;
                gBitacoraInfo.XML = "";
                gBitacoraInfo.FullFileName = "";
                gBitacoraInfo.Origen = TableName;
                gBitacoraInfo.FechaDeEvento = DateTime.Now;
                // The log is attributed to the global current user's login.
                gBitacoraInfo.Usuario = gUsuario.Login;
                gBitacoraInfo.Evento = "Importación";
                GDr_Bitacora_BAL.Save(gBitacoraInfo);
                throw;
            }
        }
        public void ExecImport(string sql)
        {
            // The SQL text is passed to the DAL as given.
            CLS_gMaestraSAT_DAL bav = new CLS_gMaestraSAT_DAL();
            bav.ExecImport(sql);
        }
        public bool SetCodesToProducts()
        {

            // A fresh DAL assigns codes to products, and its boolean result is returned unchanged.
            CLS_gMaestraSAT_DAL myDAL = new CLS_gMaestraSAT_DAL();

            return myDAL.SetCodeToProduct();
        }
        public DataTable GetTableSchema(string Book, string tipo)
        {
            // Returns the schema table for the given book and tipo as the DAL builds it.
            CLS_gMaestraSAT_DAL bav = new CLS_gMaestraSAT_DAL();
            return bav.GetTableSchema(Book,tipo);
        }
        public List<string> getuuids (string fecha)
        {
            // Returns the UUID list that the DAL finds for the given fecha text.
            CLS_gMaestraSAT_DAL bav = new CLS_gMaestraSAT_DAL();
            return bav.getuuids(fecha);
        }
        public DataTable GetResumenAnualPagosG(int Anio, string Origen, string FechaPago)
        {
            // Another payment summary variant, with the same arguments as GetResumenAnualPagos.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetResumenAnualPagosG(Anio, Origen, FechaPago);
        }
        /// <summary>
        /// The index members below go through the inherited gMaestraDAL, so they use the DAL chosen
        /// at construction, including IsMISATIX.
        /// </summary>
        public override bool CreateAnioMesOrigenIndex()
        {
            return base.gMaestraDAL.CreateAnioMesOrigenIndex();
        }

        /// <summary>
        /// Returns the DAL's string for the year, month and origin index.
        /// </summary>
        public override string BuidQueryAnioMesOrigenIndex()
        {
            return base.gMaestraDAL.BuidQueryAnioMesOrigenIndex();
        }

        /// <summary>
        /// Index creation for the yearly summary, through the inherited DAL.
        /// </summary>
        public override bool CreateResumenAnualIndex()
        {
            return base.gMaestraDAL.CreateResumenAnualIndex();
        }

        /// <summary>
        /// Returns the DAL's string for the yearly summary index.
        /// </summary>
        public override string BuildQueryResumenAnualIndex()
        {
            return base.gMaestraDAL.BuildQueryResumenAnualIndex();
        }
        /// <summary>
        /// Index creation for the imported comprobantes, through the inherited DAL.
        /// </summary>
        public override bool CreateComprobantesImportadosIndex()
        {
            return base.gMaestraDAL.CreateComprobantesImportadosIndex();
        }

        /// <summary>
        /// Returns the DAL's string for the imported comprobantes index.
        /// </summary>
        public override string BuildQueryComprobantesImportadosIndex()
        {
            return base.gMaestraDAL.BuildQueryComprobantesImportadosIndex();
        }

        /// <summary>
        /// Index creation for comprobantes with payments, through the inherited DAL.
        /// </summary>
        public override bool CreateComprobantesConPagoIndex()
        {
            return base.gMaestraDAL.CreateComprobantesConPagoIndex();
        }

        /// <summary>
        /// Returns the DAL's string for the comprobantes-with-payments index.
        /// </summary>
        public override string BuildQueryComprobantesConPagoIndex()
        {
            return base.gMaestraDAL.BuildQueryComprobantesConPagoIndex();
        }

        public DataTable GetFacturasPagosGeneric(int satellite, string UUID, CLS_Pago.FieldNames FieldsPagosPago, CLS_DoctoRelacionado.FieldNames FieldsDocRel, CLS_gMaestraInfo.FieldNames FieldsMaestra)
        {
            // The field-name maps for payments, related documents and master rows are supplied by
            // the caller, not taken from this BAL, together with the satellite number and UUID.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetFacturasPagosGeneric(satellite, UUID, FieldsPagosPago, FieldsDocRel, FieldsMaestra);
        }

        /// <summary>
        /// Metodo para obtener los comprobantes rechazados
        /// </summary>
        /// <param name="ANIO"></param>
        /// <returns></returns>
        public DataTable GetComprobantesRechazados(int ANIO, int MES, int FILTROFECHA,string ORIGEN)
        {
            // Rejected comprobantes for a year, month, date filter and origin. The integer
            // FILTROFECHA is interpreted by the DAL.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetComprobantesRechazados(ANIO,MES,FILTROFECHA,ORIGEN);
        }

        /// <summary>
        /// Metodo para obtener los comprobantes cancelados de la fenreVik
        /// </summary>
        /// <param name="FHAINI"></param>
        /// <returns></returns>
        public DataTable GetFacturasCanceladasFenreVik(string FHAINI, string FHAFIN, bool Verificar,
                                                        string TipoComprobante, string RFCEmpresa, string ConexionExporacion,
                                                        int IdConf)
        {
            // All filters, the external connection and the configuration id are passed through
            // unchanged.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetFacturasCanceladasFenreVik(FHAINI,FHAFIN,Verificar,TipoComprobante,RFCEmpresa,ConexionExporacion,IdConf);
        }

        /// <summary>
        /// Metodo que regresa un datatable con los datos de canclacion de oracle
        /// </summary>
        /// <param name="m_Servidor"></param>
        /// <param name="m_database"></param>
        /// <param name="m_usuario"></param>
        /// <param name="m_password"></param>
        /// <param name="ListaUUIDs"></param>
        /// <param name="DT_Aud"></param>
        /// <param name="SP"></param>
        /// <param name="TablaCancelaciones"></param>
        /// <returns></returns>
        public DataTable GetCanceladosOracle(string m_Servidor, string m_protocolo,string m_puerto,string m_Service_Name, string m_database, string m_usuario, string m_password,
                                                    string ListaUUIDs, DataTable DT_Aud, DevExpress.XtraSplashScreen.SplashScreenManager SP, string TablaCancelaciones)
        {
            // Connection details, the UUID list, the comparison table and the splash screen
            // manager all go to the DAL, which does the querying and progress display.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetCanceladosOracle(m_Servidor, m_protocolo,m_puerto,m_Service_Name, m_database, m_usuario, m_password, ListaUUIDs,DT_Aud, SP, TablaCancelaciones);
        }
            
        /// <summary>
        /// Obtiene las estructura de a procesar los canclados de fenreVik
        /// </summary>
        /// <returns></returns>
        public DataTable GetStructureFenreVik()
        {
            // Returns the DAL's empty structure used when processing these cancellations.
            CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
            return GMSAND_Dal.GetStructureFenreVik();
        }

        /// <summary>
        /// Actualiza los datos del calendario de pagos
        /// </summary>
        /// <param name="gMaestraInfo"></param>
        /// <returns></returns>
        public int UpdateCalendarioPago(CLS_gMaestraInfo gMaestraInfo, string Conn)
        {
            try
            {
                if (gMaestraInfo != null)
                {
                    #region Guardar datos del CFDI en gMaestra

                    // This DAL gets Conn as its connection string, so the UUID lookup runs against
                    // that database. Conn is also passed to the update call.
                    CLS_gMaestraSAT_DAL gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL { ConnectionString = Conn};
                    // The caller's ID is overwritten with the id found for the UUID.
                    gMaestraInfo.ID = gMaestraSAT_DAL.GetIDByUUID(gMaestraInfo.uuid);
                    if (gMaestraInfo.ID > 0)
                    {
                        // Only an existing row is updated, and its id is returned.
                        gMaestraSAT_DAL.UpdateCalendarioPago(gMaestraInfo,Conn);
                        return gMaestraInfo.ID;
                    }
                    else
                    {
                        // No row for the UUID: nothing is updated and 0 is returned.
                        return 0;
                    }

                    #endregion
                }
                else
                {
                    // Thrown inside the try, so it reaches the caller with the
                    // 'UpdateCalendarioPago:' prefix.
                    throw new Exception("No se recibio entidad para trabajar");
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("UpdateCalendarioPago: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Obtiene un objeto específico por el uuid
        /// </summary>
        /// <param name="UUID"></param>
        /// <returns></returns>
        public CLS_gMaestraInfo GetEntityObjectsByUUIDFenreVik(string UUID, string conn)
        {
            try
            {
                // Same fresh-DAL pattern as the other UUID lookups, with the connection passed to
                // the call.
                CLS_gMaestraSAT_DAL gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();
                return gMaestraSAT_DAL.GetEntityObjectsByUUIDFenreVik(UUID, conn);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByUUID: {0}", ex.Message));
            }
        }

        #region Procedimientos para reportes como los ERPVentas

        /// <summary>
        /// Genera el reporte de comprobantes con pagos de manera lineal
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteComprobantesConPagoLineal()
        {
            // Looks the report up by name and builds it only when missing.
            CLS_ReportInfo ReportInfo = new CLS_ReportBAL().GetReport("AuditaNet_ComprobantesConPagoLineal");

            // Only a null lookup triggers creation. A report object with Id 0 is returned as 0.
            if (ReportInfo == null)
            {
                return CreateReportComprobantes_de_Pago();
            }
            else
            {
                return ReportInfo.Id;
            }
        }

        /// <summary>
        /// Genera el reporte de comprobantes con pagos de manera lineal
        /// </summary>
        /// <returns></returns>
        public int CreateReportComprobantes_de_Pago()
        {
            int ReportSourceId = 0;

            CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
            string ReportName = "AuditaNet_ComprobantesConPagoLineal";
            CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

            // Unlike the other report builders, an existing report is kept and its definition
            // overwritten, so its Id is preserved.
            if (ReportInfo == null || ReportInfo.Id <= 0)
            {
                ReportInfo = new CLS_ReportInfo();
            }

            ReportInfo.Name = "AuditaNet_ComprobantesConPagoLineal";
            ReportInfo.Description = "Reporte que obtiene los comprobantes de pago por año y mes determinado";
            ReportInfo.ReportType = CLS_ReportInfo.eReportType.eProcedure;

            // Obtener el nombre de la tabla
            CLS_Book BookBAL = new CLS_Book();

            // The book named by BookName3 must exist. Its header table replaces
            // @TABLEDOCTORELACIONADO in the bundled SQL.
            var BookInfo = BookBAL.GetBook(new CLS_ComplementosPagosSATDAL().BookName3);

            if (BookInfo == null)
            {
                // The message tells the user the module's book is missing from this project.
                throw new Exception(string.Format("No fue posible encontrar el book [{0}]. Verifique si tiene instalado AuditaNet en este proyecto.", new CLS_ComplementosPagosSATDAL().BookName3));
            }

            // Header table names are substituted into the resource text with plain string Replace
            // before the SQL is stored.
            var HEADER_DOCTORELACIONADO_NAME = BookInfo.HeaderTableName;
            // BookName2's book supplies the payment header table, which replaces @TABLEPAGO.
            var HEADER_PAGO_TABLE_NAME = BookBAL.GetBook(new CLS_ComplementosPagosSATDAL().BookName2).HeaderTableName;

            //
            // Extraer datos
            //
            ReportInfo.SQLStatement = Properties.Resources.Auditanet_ComprobanteConPagoLineal.Replace("@TABLEDOCTORELACIONADO", HEADER_DOCTORELACIONADO_NAME).Replace("@TABLEPAGO", HEADER_PAGO_TABLE_NAME);

            // Year and month prompts are both mandatory numeric filters, named @ANIO and @MES.
            List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo ReportQuestion = null;

            ReportQuestion = new CLS_ReportQuestionInfo();
            ReportQuestion.FilterName = "@ANIO";
            ReportQuestion.FilterPrompt = "ANIO";
            ReportQuestion.FieldType = "NUMERO";
            ReportQuestion.CompareOperator = "=";
            ReportQuestion.Obligatorio = true;

            ListReportQuestionInfo.Add(ReportQuestion);

            ReportQuestion = new CLS_ReportQuestionInfo();
            ReportQuestion.FilterName = "@MES";
            ReportQuestion.FilterPrompt = "MES";
            ReportQuestion.FieldType = "NUMERO";
            ReportQuestion.CompareOperator = "=";
            ReportQuestion.Obligatorio = true;

            ListReportQuestionInfo.Add(ReportQuestion);

            // The definition is saved only when ActualizarPorChk is set on the report object.
            // Otherwise the changes above stay in memory.
            if (ReportInfo.ActualizarPorChk)
            {
                ReportSourceId = ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
            }

            // A positive existing Id overrides the Save result. A new report that was not saved
            // returns 0.
            if (ReportInfo.Id > 0)
            {
                ReportSourceId = ReportInfo.Id;
            }

            return ReportSourceId;
        }



        /// <summary>
        /// Metodo para crear la tabla 
        /// </summary>
        public void CreateTableUUIDS_TMP(ref SqlTransaction transacConnection)
        {
            try
            {
                // Creates the temporary UUID table on the caller's transaction, which the DAL
                // receives by ref.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                GMSAND_Dal.CreateTableUUIDS_TMP(ref transacConnection);
            }
            catch (Exception ex)
            {
                // Rethrown with the 'CreateTableUUIDS_TMP:' prefix; the transaction is left for
                // the caller to handle.
                throw new Exception(string.Format("CreateTableUUIDS_TMP: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para borrar la tabla 
        /// </summary>
        public void DROPTableUUIDS_TMP(ref SqlTransaction transacConnection)
        {
            try
            {
                // Drops the temporary UUID table on the same transaction, so creating, deleting
                // and dropping can share one transaction.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                GMSAND_Dal.DROPTableUUIDS_TMP(ref transacConnection);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("DROPTableUUIDS_TMP: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para ejecutar la eliminacion de comprobantes por UUID
        /// </summary>
        public void ExecDeleteUUIDs(ref SqlTransaction transacConnection)
        {
            try
            {
                // Runs the UUID-based deletion on the caller's transaction. Ordering the create,
                // delete and drop calls is the caller's job.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                GMSAND_Dal.ExecDeleteUUIDs(ref transacConnection);
            }
            catch (Exception ex)
            {
                throw new Exception("CreateScriptsDeleteUUIDs: " + ex.Message);
            }
        }

        /// <summary>
        /// Template Field Collection
        /// </summary>
        /// <returns></returns>
        public override CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            // Builds the field list of the master book template. The FieldName values correspond
            // to the column names the report SQL uses, such as MesSAT, AnioSAT and TipoCambioSAT.
            try
            {
                CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();
                CLS_Template_Fields TemplateField = new CLS_Template_Fields();
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 5;
                TemplateField.Coord_Y = 5;
                // Hidden numeric field with column letter A. Letters are set only on the numeric
                // fields A to E.
                TemplateField.Description = "AgrupacionIdSAT";
                TemplateField.FieldName = "AgrupacionIdSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 100;
                TemplateField.Letter = "A";
                TemplateField.Read_Only = false;
                // Every field here uses section 'E'.
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 1;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 5;
                TemplateField.Coord_Y = 5;
                TemplateField.Description = "TipoComprobanteSAT";
                TemplateField.FieldName = "TipoComprobanteSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 255;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 1;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // FechaTimbradoSAT is the stamping date that ChangeDatetype can use to derive the
                // month and year.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 305;
                TemplateField.Coord_Y = 23;
                TemplateField.Description = "FechaTimbradoSAT";
                TemplateField.FieldName = "FechaTimbradoSAT";
                TemplateField.FieldType = "FECHA";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 2;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 95;
                TemplateField.Description = "FolioSAT";
                TemplateField.FieldName = "FolioSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 3;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // Holds the attachment id that Save sets when a PDF sits next to the imported XML.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 5;
                TemplateField.Coord_Y = 65;
                TemplateField.Description = "IdPDFSAT";
                TemplateField.FieldName = "IdPDFSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 100;
                TemplateField.Letter = "B";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 4;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // IvaSAT, SubtotalSAT and TotalSAT are the amounts the summary queries multiply by
                // the exchange rate and sign.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 306;
                TemplateField.Coord_Y = 118;
                TemplateField.Description = "IvaSAT";
                TemplateField.FieldName = "IvaSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "C";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 5;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // OrigenSAT holds values such as 'Clientes', 'Proveedores' or 'Recibos de Nómina'
                // that the import and summaries compare exactly.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 25;
                TemplateField.Description = "OrigenSAT";
                TemplateField.FieldName = "OrigenSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 6;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // Both company-name fields share position 305,300 with length 500 and width 250.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 305;
                TemplateField.Coord_Y = 300;
                TemplateField.Description = "RazonSocialEmisorSAT";
                TemplateField.FieldName = "RazonSocialEmisorSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 7;
                TemplateField.Width = 250;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 305;
                TemplateField.Coord_Y = 300;
                TemplateField.Description = "RazonSocialReceptorSAT";
                TemplateField.FieldName = "RazonSocialReceptorSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 8;
                TemplateField.Width = 250;
                FieldCollection.Add(TemplateField);

                // The two RFC fields are the ones the summaries choose between by origin.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 47;
                TemplateField.Description = "RFCEmisorSAT";
                TemplateField.FieldName = "RFCEmisorSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 9;
                TemplateField.Width = 170;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 71;
                TemplateField.Description = "RFCReceptorSAT";
                TemplateField.FieldName = "RFCReceptorSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 10;
                TemplateField.Width = 170;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 117;
                TemplateField.Description = "SerieSAT";
                TemplateField.FieldName = "SerieSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 12;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 306;
                TemplateField.Coord_Y = 95;
                TemplateField.Description = "SubtotalSAT";
                TemplateField.FieldName = "SubtotalSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "D";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 13;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 306;
                TemplateField.Coord_Y = 141;
                TemplateField.Description = "TotalSAT";
                TemplateField.FieldName = "TotalSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "E";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 14;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // UUIDSAT is visible, 50 long and 420 wide. The UUID is what the save, lookup and
                // calendar methods key on.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 180;
                TemplateField.Description = "UUIDSAT";
                TemplateField.FieldName = "UUIDSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 50;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 420;
                FieldCollection.Add(TemplateField);

                // XmlSAT is hidden with length 4000 and shares position 0,180 with UUIDSAT.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 180;
                TemplateField.Description = "XmlSAT";
                TemplateField.FieldName = "XmlSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 4000;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 420;
                FieldCollection.Add(TemplateField);



                // AnioSAT and MesSAT are the values ChangeDatetype recomputes. MesSAT holds the
                // Spanish month names from GetMonthName.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "AnioSAT";
                TemplateField.FieldName = "AnioSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 255;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "MesSAT";
                TemplateField.FieldName = "MesSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 255;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                // Numeric cancellation flag. SaveReport's query keeps only rows where it is 0.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "CanceladoSAT";
                TemplateField.FieldName = "CanceladoSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 255;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "MonedaSAT";
                TemplateField.FieldName = "MonedaSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                // TipoCambioSAT is the rate the summaries apply when it is non-zero.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "TipoCambioSAT";
                TemplateField.FieldName = "TipoCambioSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 255;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "InformacionSAT";
                TemplateField.FieldName = "InformacionSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 4000;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "IsValidSAT";
                TemplateField.FieldName = "IsValidSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 255;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 15;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                // Filled for payroll receipts with the concatenated key built during import.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "ClaveNominaSAT";
                TemplateField.FieldName = "ClaveNominaSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 16;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                // Payroll type taken from the first concept's description.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "TipoNominaSAT";
                TemplateField.FieldName = "TipoNominaSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 16;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "PeriodicidadPagoSAT";
                TemplateField.FieldName = "PeriodicidadPagoSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 16;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                // Typed FECHA, while the batch import writes the trimmed text of the receipt's
                // payment date into it.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "FechaPagoSAT";
                TemplateField.FieldName = "FechaPagoSAT";
                TemplateField.FieldType = "FECHA";
                TemplateField.Hide = true;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 16;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 220;
                TemplateField.Description = "PolizaGeneradaSAT";
                TemplateField.FieldName = "PolizaGeneradaSAT";
                TemplateField.FieldType = "SINO";
                TemplateField.Hide = true;
                TemplateField.Length = 50;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 20;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 240;
                TemplateField.Description = "FechaGeneracionPolizaSAT";
                TemplateField.FieldName = "FechaGeneracionPolizaSAT";
                TemplateField.FieldType = "FECHA";
                TemplateField.Hide = true;
                TemplateField.Length = 50;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 25;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "FechaFacturacionSAT";
                TemplateField.FieldName = "FechaFacturacionSAT";
                TemplateField.FieldType = "FECHA";
                TemplateField.Hide = true;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 16;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                // Hidden numeric flag stored next to CanceladoSAT.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "CanceladoContabilizadoSAT";
                TemplateField.FieldName = "CanceladoContabilizadoSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 16;
                TemplateField.Width = 150;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 220;
                TemplateField.Description = "AcuseCanceladoSAT";
                TemplateField.FieldName = "AcuseCanceladoSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = true;
                TemplateField.Length = 4000;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 17;
                TemplateField.Width = 420;
                FieldCollection.Add(TemplateField);

                // Discount and the two ISH fields are hidden numeric fields, 250 long and 50 wide.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 240;
                TemplateField.Description = "DescuentoSAT";
                TemplateField.FieldName = "DescuentoSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 250;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 20;
                TemplateField.Width = 50;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 260;
                TemplateField.Description = "ISHPorcentajeSAT";
                TemplateField.FieldName = "ISHPorcentajeSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 250;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 20;
                TemplateField.Width = 50;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 280;
                TemplateField.Description = "ISHImporteSAT";
                TemplateField.FieldName = "ISHImporteSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = true;
                TemplateField.Length = 250;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 20;
                TemplateField.Width = 50;
                FieldCollection.Add(TemplateField);

                // VersionSAT shares position 0,117 and tab index 12 with SerieSAT.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 117;
                TemplateField.Description = "VersionSAT";
                TemplateField.FieldName = "VersionSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 12;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 138;
                TemplateField.Description = "FormaDePagoSAT";
                TemplateField.FieldName = "FormaDePagoSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 16;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 159;
                TemplateField.Description = "MetodoDePagoSAT";
                TemplateField.FieldName = "MetodoDePagoSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 20;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 180;
                TemplateField.Description = "EstatusSAT";
                TemplateField.FieldName = "EstatusSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 50;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 36;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // FechaIniSAT and FechaActualizacionSAT are text fields, not FECHA.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 200;
                TemplateField.Description = "FechaIniSAT";
                TemplateField.FieldName = "FechaIniSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 50;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 37;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 220;
                TemplateField.Description = "FechaActualizacionSAT";
                TemplateField.FieldName = "FechaActualizacionSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 50;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 38;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 240;
                TemplateField.Description = "MontoPagoSAT";
                TemplateField.FieldName = "MontoPagoSAT";
                TemplateField.FieldType = "NUMERO";
                TemplateField.Hide = false;
                TemplateField.Length = 250;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 39;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 260;
                TemplateField.Description = "FechaCancelacionSAT";
                TemplateField.FieldName = "FechaCancelacionSAT";
                TemplateField.FieldType = "FECHA";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 40;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 260;
                TemplateField.Description = "FechaCambioEstatusSAT";
                TemplateField.FieldName = "FechaCambioEstatusSAT";
                TemplateField.FieldType = "FECHA";
                TemplateField.Hide = false;
                TemplateField.Length = 100;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 41;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 280;
                TemplateField.Description = "LugarExpedicionSAT";
                TemplateField.FieldName = "LugarExpedicionSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 42;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                // The five observation fields step down 20 units apiece from y 300 to 380, with
                // tab indexes 43 to 47.
                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 300;
                TemplateField.Description = "ObservacionesSAT1";
                TemplateField.FieldName = "ObservacionesSAT1";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 43;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 320;
                TemplateField.Description = "ObservacionesSAT2";
                TemplateField.FieldName = "ObservacionesSAT2";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 44;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 340;
                TemplateField.Description = "ObservacionesSAT3";
                TemplateField.FieldName = "ObservacionesSAT3";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 45;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 360;
                TemplateField.Description = "ObservacionesSAT4";
                TemplateField.FieldName = "ObservacionesSAT4";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 46;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 380;
                TemplateField.Description = "ObservacionesSAT5";
                TemplateField.FieldName = "ObservacionesSAT5";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 500;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 47;
                TemplateField.Width = 112;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 400;
                TemplateField.Description = "RFCProvCertifSAT";
                TemplateField.FieldName = "RFCProvCertifSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 48;
                TemplateField.Width = 170;
                FieldCollection.Add(TemplateField);

                TemplateField = new CLS_Template_Fields();
                TemplateField.Coord_X = 0;
                TemplateField.Coord_Y = 420;
                TemplateField.Description = "LeyendaSAT";
                TemplateField.FieldName = "LeyendaSAT";
                TemplateField.FieldType = "TEXTO";
                TemplateField.Hide = false;
                TemplateField.Length = 300;
                TemplateField.Letter = "";
                TemplateField.Read_Only = false;
                TemplateField.SectionType = 'E';
                TemplateField.TabIndex = 49;
                TemplateField.Width = 170;
                FieldCollection.Add(TemplateField);


                // The collection is returned in the order the fields were added.
                return FieldCollection;
            }
            catch (Exception ex)
            {
                // Rethrown with only the original message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Book Structure
        /// </summary>
        /// <returns></returns>
        public override CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                //
                //Book
                //
                CLS_BookInfo BookInfo = new CLS_BookInfo();

                // Book and template names both come from the inherited DAL's BookName, so the DAL
                // set at construction decides them.
                BookInfo.Description = "Tabla maestra de auditaNET";
                BookInfo.HeaderTableName = base.gMaestraDAL.BookName;
                BookInfo.IsForModule = true;
                BookInfo.Name = base.gMaestraDAL.BookName;

                CLS_Template TemplateInfo = new CLS_Template();

                TemplateInfo.Description = base.gMaestraDAL.BookName;
                TemplateInfo.Fields = GetTemplateFieldCollection();
                // TemplateVersion is stamped here, and the fields come from
                // GetTemplateFieldCollection.
                TemplateInfo.Version = TemplateVersion;

                //
                //Book Structure
                //
                return new CLS_BookStructure(AssemblyName, BookInfo, "Tabla maestra de auditaNET", TemplateInfo);
            }
            catch (Exception ex) { throw new Exception(string.Format("GetBookStructure: {0}", ex.Message)); }
        }

        #region Reportes


        /// <summary>
        /// Metodo para crear un reporte resumen de facturas
        /// </summary>
        /// <returns>Regresa el ID del reporte creado o existente</returns>
        public int GetOrCreateReportReporteFacturaResumen()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                // Table names are resolved at run time from the book names and substituted for the
                // <GMAESTRASAT> and <GCOMPROBANTESATENC> placeholders in the bundled SQL.
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                string Query = Properties.Resources.scr_ReporteFacturasResumen.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReporteFacturasResumen");

                // Only a missing report is built. When the report already exists, the method ends
                // with return 0 rather than its id.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "ReporteFacturasResumen";
                    ReportInfo.Description = "Reporte de facturas";
                    // Stored as a query report.
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    // @FECHA_I with >= and @FECHA_F with <= form an inclusive date range.
                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@ORIGEN";
                    ReportQuestionInfo.FilterPrompt = "Origen";
                    ReportQuestionInfo.FieldType = "TEXTO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // The origin prompt gets its pick list from the help found or created by
                    // GetOrCreateReportHelp.
                    ReportQuestionInfo.HelpId = GetOrCreateReportHelp();

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    // Saved only when ActualizarPorChk is true on the new object. Otherwise the
                    // unsaved object's Id is returned.
                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteFacturaResumen: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para crear un reporte detallado de facturas
        /// </summary>
        /// <returns>Regresa el ID del reporte creado o existente</returns>
        public int GetOrCreateReportReporteFacturaDetallado()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());
                // The detail table name comes from GetDetailTableName for the same book as the
                // header.
                string gComprobanteSATDET = Master.GetDetailTableName(gComprobanteSAT.BookName.ToString());

                // Header and detail table names replace <GCOMPROBANTESATENC> and
                // <GCOMPROBANTESATDET>. The master table is not used by this report.
                string Query = Properties.Resources.scr_ReporteFacturasDetallado.Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC)
                    .Replace("<GCOMPROBANTESATDET>", gComprobanteSATDET);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReporteFacturasDetallado");

                // As with the summary report, an existing report makes the method return 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "ReporteFacturasDetallado";
                    ReportInfo.Description = "Reporte de Facturas";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@ORIGEN";
                    ReportQuestionInfo.FilterPrompt = "Origen";
                    ReportQuestionInfo.FieldType = "TEXTO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // Same origin help as the summary report, created on first use.
                    ReportQuestionInfo.HelpId = GetOrCreateReportHelp();

                    ListReportQuestionInfo.Add(ReportQuestionInfo);


                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteFacturaDetallado: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteVentasxCliente()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                // Master and header table names are substituted into the clients sales SQL.
                string Query = Properties.Resources.scr_GetVentasCliente_100.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetVentasCliente_100");

                // Builds the definition only when no report with this name exists, and otherwise
                // returns 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "GetVentasCliente_100";
                    ReportInfo.Description = "Reporte Ventas-Clientes 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    // This report's date parameters are named @FECHAINICIAL and @FECHAFINAL,
                    // unlike the @FECHA_I and @FECHA_F pair above.
                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    // Saved only when the new object's ActualizarPorChk is set.
                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteVentasxCliente: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteVentasxProducto()
        {
            try
            {
                // No placeholders are replaced; the resource SQL is stored exactly as bundled.
                string Query = Properties.Resources.scr_GetVentasProducto_100;

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetVentasProducto_100");

                // Created only when missing; an existing report gives 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "GetVentasProducto_100";
                    ReportInfo.Description = "Reporte Ventas-Producto 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    // Same inclusive @FECHAINICIAL to @FECHAFINAL range as the clients sales
                    // report.
                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteVentasxProducto: {0}", ex.Message));
            }
        }

        #region Reportes sobre Comprobantes Emitidos
        public int GetOrCreateReportReporteComprasxProveedor()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                // Master and header table names are substituted into the suppliers purchases SQL.
                string Query = Properties.Resources.scr_GetComprasProveedor_100.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetComprasProveedor_100");

                // Created only when missing; an existing report gives 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "GetComprasProveedor_100";
                    ReportInfo.Description = "Reporte Compras-Proveedor 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteComprasxProveedor: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteComprasxProducto()
        {
            try
            {
                // Used exactly as bundled, with no placeholder replacement.
                string Query = Properties.Resources.scr_GetComprasProducto_100;

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetComprasProducto_100");

                // Created only when missing; an existing report gives 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "GetComprasProducto_100";
                    ReportInfo.Description = "Reporte Compras-Producto 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteComprasxProducto: {0}", ex.Message));
            }
        }
        #endregion Reportes sobre Comprobantes Emitidos

        public int GetOrCreateReportReporteFacturasDuplicadas()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                // Only the master table name is substituted.
                string Query = Properties.Resources.scr_FacturasDuplicadas.Replace("<GMAESTRASAT>", gMaestraSAT);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("FacturasDuplicadas");

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "FacturasDuplicadas";
                    ReportInfo.Description = "Reporte Facturas Duplicadas";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    // The report has no prompts, so an empty question list is saved with it.
                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteFacturasDuplicadas: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteHistorialdeSolicitudesXUsuario()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                // The table name is resolved from the 'SATWSSolicitud' book and replaces
                // <SATWSSOLICITUD>.
                string SATWSSolicitud = Master.GetHeaderTableName("SATWSSolicitud");

                string Query = Properties.Resources.scr_HistorialdeSolicitudesXUsuario.Replace("<SATWSSOLICITUD>", SATWSSolicitud);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("HistorialdeSolicitudesXUsuario");

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "HistorialdeSolicitudesXUsuario";
                    ReportInfo.Description = "Reporte Historial de Solicitudes X Usuario";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    // No prompts for this report either.
                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteHistorialdeSolicitudesXUsuario: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteRecibosNomina()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string ReciboSAT = Master.GetHeaderTableName(Recibo.BookName);

                // Master, comprobante header and receipt table names replace their three
                // placeholders.
                string Query = Properties.Resources.scr_RecibosdeNmina.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC).Replace("<GRECIBOSSAT>", ReciboSAT);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("RecibosdeNmina");

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "RecibosdeNmina";
                    ReportInfo.Description = "Reporte de Recibos de Nomina";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    // Inclusive @FECHA_I to @FECHA_F range on payroll receipts.
                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                // Unlike its siblings, an existing report returns its own Id.
                return ReportInfo.Id;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteRecibosNomina: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteRecibosdeNominaDetallado()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string ReciboSAT = Master.GetHeaderTableName(Recibo.BookName);

                // Same three table substitutions as the receipts report, in the detailed SQL.
                string Query = Properties.Resources.scr_RecibosdeNominaDetallado.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC).Replace("<GRECIBOSSAT>", ReciboSAT);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("RecibosdeNominaDetallado");

                // Created only when missing; an existing report gives 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "RecibosdeNominaDetallado";
                    ReportInfo.Description = "Reporte de Recibos de Nomina Detallado";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteRecibosdeNominaDetallado: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteNomina3()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string ReciboSAT = Master.GetHeaderTableName(Recibo.BookName);

                // Same three table substitutions, applied to the third payroll report's SQL.
                string Query = Properties.Resources.scr_ReporteNomina3.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC).Replace("<GRECIBOSSAT>", ReciboSAT);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReporteNomina3");

                // Created only when missing; an existing report gives 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "ReporteNomina3";
                    ReportInfo.Description = "Reporte de Recibos de Nomina 3";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteNomina3: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteRecibosDuplicados()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string ReciboSAT = Master.GetHeaderTableName(Recibo.BookName);

                // Same three table substitutions, applied to the duplicated receipts SQL.
                string Query = Properties.Resources.scr_RecibosDuplicados.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC).Replace("<GRECIBOSSAT>", ReciboSAT);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("RecibosDuplicados");

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "RecibosDuplicados";
                    ReportInfo.Description = "Reporte de Recibos Duplicados";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    // No prompts are defined for duplicated receipts.
                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteRecibosDuplicados: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteNominasImportadas()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string ReciboSAT = Master.GetHeaderTableName(Recibo.BookName);

                // Same three table substitutions, applied to the imported payrolls SQL.
                string Query = Properties.Resources.scr_NominasImportadas.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC).Replace("<GRECIBOSSAT>", ReciboSAT);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("NominasImportadas");

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "NominasImportadas";
                    ReportInfo.Description = "Reporte de Nominas Importadas";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_HELP HelpBAL = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_HELP();

                    ReportQuestionInfo.FilterName = "@ANIO";
                    ReportQuestionInfo.FilterPrompt = "Año";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // Year and month prompts use existing help entries found by GetHelpId; this
                    // method does not create them.
                    ReportQuestionInfo.HelpId = HelpBAL.GetHelpId("AYUDA-Anios-");

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@MES";
                    ReportQuestionInfo.FilterPrompt = "Mes";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = HelpBAL.GetHelpId("AYUDA-Meses-");

                    ListReportQuestionInfo.Add(ReportQuestionInfo);


                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                // As with the receipts report, an existing report returns its own Id.
                return ReportInfo.Id;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteNominasImportadas: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteNominasImportadasSAT()
        {
            try
            {
                CLS_MAESTRA Master = new CLS_MAESTRA();
                string gMaestraSAT = Master.GetHeaderTableName(gMaestraDAL.BookName);

                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                string gComprobanteSATENC = Master.GetHeaderTableName(gComprobanteSAT.BookName.ToString());

                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string ReciboSAT = Master.GetHeaderTableName(Recibo.BookName);

                // Same three table substitutions, applied to the SAT variant of imported payrolls.
                string Query = Properties.Resources.scr_NominasImportadasSAT.Replace("<GMAESTRASAT>", gMaestraSAT)
                    .Replace("<GCOMPROBANTESATENC>", gComprobanteSATENC).Replace("<GRECIBOSSAT>", ReciboSAT);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("NominasImportadasSAT");

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "NominasImportadasSAT";
                    ReportInfo.Description = "Reporte de Nominas Importadas SAT";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_HELP HelpBAL = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_HELP();

                    ReportQuestionInfo.FilterName = "@ANIO";
                    ReportQuestionInfo.FilterPrompt = "Año";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = HelpBAL.GetHelpId("AYUDA-Anios-");

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@MES";
                    ReportQuestionInfo.FilterPrompt = "Mes";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // Month help is looked up the same way as the year help, by its fixed key.
                    ReportQuestionInfo.HelpId = HelpBAL.GetHelpId("AYUDA-Meses-");

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                // Unlike GetOrCreateReportReporteNominasImportadas, an existing report returns 0
                // here.
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteNominasImportadasSAT: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReportePagosDetallado()
        {
            try
            {
                // Used exactly as bundled, with no placeholder replacement.
                string Query = Properties.Resources.scr_ReportePagosDetallado;

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReportePagosDetallado");

                // Created only when missing; an existing report gives 0.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();

                    ReportInfo.Name = "ReportePagosDetallado";
                    ReportInfo.Description = "Reporte Pagos Detallado";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.eQuery;
                    ReportInfo.SQLStatement = Query;

                    List<CLS_ReportQuestionInfo> ListReportQuestionInfo = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_HELP HelpBAL = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_HELP();

                    ReportQuestionInfo.FilterName = "@ANIO";
                    ReportQuestionInfo.FilterPrompt = "Año";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = HelpBAL.GetHelpId("AYUDA-Anios-");

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@MES";
                    ReportQuestionInfo.FilterPrompt = "Mes";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = HelpBAL.GetHelpId("AYUDA-Meses-");

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();

                    ReportQuestionInfo.FilterName = "@ORIGEN";
                    ReportQuestionInfo.FilterPrompt = "Origen";
                    ReportQuestionInfo.FieldType = "TEXTO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // The third prompt adds the origin pick list from GetOrCreateReportHelp.
                    ReportQuestionInfo.HelpId = GetOrCreateReportHelp();

                    ListReportQuestionInfo.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        return ReportBAL.Save(ReportInfo, ListReportQuestionInfo);
                    }

                    return ReportInfo.Id;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReportePagosDetallado: {0}", ex.Message));
            }
        }
        #endregion
        /// <summary>
        /// Metodo para ejecutar el procedimiento almacenado de comprobantes SAT
        /// </summary>
        public void VerifyStoredProcedureComprobantesSAT()
        {
            try
            {
                // A fresh DAL checks for the comprobantes stored procedure.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                GMSAND_Dal.VerifyStoredProcedureComprobantesSAT();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoredProcedureERPPagosEjecutivo: {0}", ex.Message));
            }
        }

        public DataSet ObtenerComprobatesSAT(DateTime fechaInicio,DateTime fechafin, string Origen, string TipoFecha, string UUIDs, string RFCs, string tipo)
        {
            try
            {
                // This DAL gets this BAL's connection string, unlike most fresh DALs in this
                // class.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL { ConnectionString = base.ConnectionString };

                // 'FACTURAS' in any letter case selects invoices. Any other tipo returns payment
                // complements, and a null tipo throws.
                if (tipo.ToUpper() == "FACTURAS")
                {
                    return GMSAND_Dal.ObtenerComprobantesSAT(fechaInicio, fechafin, Origen, TipoFecha, UUIDs, RFCs);
                }
                else
                {
                    return GMSAND_Dal.ObtenerComplementosPagoSAT(fechaInicio, fechafin, Origen, TipoFecha, UUIDs, RFCs);
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoredProcedureERPPagosEjecutivo: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Permite obtener las bases de datos.
        /// </summary>
        /// <returns></returns>
        public DataTable GetDatabases(string ConnectionStringExterna)
        {
            try
            {
                // Runs on the external connection string given, not on this BAL's, and returns one
                // row per database name.
                string Sql = "select name from sys.databases;";

                return SqlHelper.ExecuteDatatable(Sql, ConnectionStringExterna);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetDatabases: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Permite obtener los nombres de las tablas existentes.
        /// </summary>
        /// <returns></returns>
        public DataTable GetTablesName(string ConnectionStringExterna)
        {
            try
            {
                // information_schema.tables lists views as well as tables, for the database named
                // in the given connection string.
                string Sql = "select table_name from information_schema.tables;";

                return SqlHelper.ExecuteDatatable(Sql, ConnectionStringExterna);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetDatabases: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Permite obtener los nombres de las columnas de la tabla en la BD.
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="vConnectionString"></param>
        /// <returns></returns>
        public List<string> GetTableColumns(string TableName, string vConnectionString)
        {
            try
            {
                // A null, empty or blank name is rejected before any query is run.
                if (string.IsNullOrWhiteSpace(TableName))
                {
                    throw new Exception("No se recibió el nombre de la tabla.");
                }

                // Single quotes in the name are doubled inside the literal, e.g. O'X becomes O''X.
                string Sql = string.Format("select COLUMN_NAME from information_schema.columns where TABLE_NAME = '{0}'", TableName.Replace("'", "''"));

                var Table = SqlHelper.ExecuteDatatable(Sql, vConnectionString);
                if (Table != null && Table.Rows.Count > 0)
                {
                    List<string> TableColumns = new List<string>();
                    // Rows come back in whatever order the server returns, since the query has no
                    // ORDER BY.
                    foreach (DataRow Row in Table.Rows)
                    {
                        TableColumns.Add(Row["COLUMN_NAME"].ToString());
                    }

                    return TableColumns;
                }

                // No rows, for example an unknown table, returns null rather than an empty list.
                return null;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetTableColumns: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para obtener el total de los CFDI que existen en la BD externa
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public int GetTotalCFDIExternalBD(string TableName, string Filter, string _ConnectionString = "")
        {
            try
            {
                // An empty connection string falls back to this BAL's own.
                if (string.IsNullOrEmpty(_ConnectionString))
                {
                    _ConnectionString = base.ConnectionString;
                }

                // A non-empty filter is wrapped in WHERE. For example, 'procesado = 0' gives
                // 'select top 1000 id from T  WHERE procesado = 0 '.
                if (!string.IsNullOrEmpty(Filter))
                {
                    Filter = string.Format(" WHERE {0} ", Filter);
                }

                // TableName and Filter are placed into the SQL text as given. At most 1000 ids are
                // fetched, so the result never exceeds 1000.
                DataTable Rows = SqlHelper.ExecuteDatatable(string.Format("select top 1000 id from {0} {1}", TableName, Filter), _ConnectionString);

                if (Rows.Rows.Count > 0)
                {
                    return Rows.Rows.Count;
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetTotalCFDIExternalBD: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Metodo para setear el valor de procesado en los registros
        /// </summary>
        /// <param name="ids"></param>
        public void UpdatePagosExterno(string TableName, string ids, string _ConnectionString = "")
        {
            // ids must be a ready comma-separated list such as '1,2,3'. Unlike the readers around
            // it, an empty connection string is passed on as is instead of being replaced with
            // this BAL's.
            SqlHelper.ExecuteNonQuery(string.Format("Update {0} set procesado = 1 where id in ({1})", TableName, ids), _ConnectionString);
        }

        /// <summary>
        /// Metodo para obtener los datos de la tabla
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public DataTable GetImportPagosSQL(string TableName, string Filter, string _ConnectionString = "")
        {
            try
            {
                // An empty connection string falls back to this BAL's own.
                if (string.IsNullOrEmpty(_ConnectionString))
                {
                    _ConnectionString = base.ConnectionString;
                }

                if (!string.IsNullOrEmpty(Filter))
                {
                    // The filter is wrapped in WHERE the same way as in GetTotalCFDIExternalBD.
                    Filter = string.Format(" WHERE {0} ", Filter);
                }

                // Reads at most 500 rows with a fixed column list. The source table must have
                // every listed column, including the bracketed [Version].
                return SqlHelper.ExecuteDatatable(string.Concat(string.Concat("Select top 500 id, [Version],RFCEmisor,OrigenComprobante,TipoComprobante,IdDocumentoPago,SeriePago,FolioPago,UUIDPago,ClaveProveedor,RFCProveedor,RazonSocialProveedor,FechaPago,", 
                    "FormaPago,Moneda,TipoCambio,MontoPago,FechaRegistro,SerieFactura,FolioFactura,UUIDFactura,FechaFacturacion,MonedaDR,TipoCambioDR,Parcialidad,ImporteFactura,ImportePagado,SaldoFactura"), string.Format(",Departamento,ReferenciaERP,MetodoPago,Observaciones,Procesado from {0} {1}", TableName, Filter)), _ConnectionString);

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetImportPagosSQL: {0}", ex.Message));
            }
        }
        public bool GetDTbyMesAñoCalculado2(string Mes, int Anio, bool IncludeCancelled, string Origen, ref SqlConnection Connection)
        {
            // These wrappers pass the caller's connection by ref to a fresh DAL. This class
            // neither opens nor closes that connection.
            CLS_gMaestraSAT_DAL GMrDALSAT = new CLS_gMaestraSAT_DAL();
            return GMrDALSAT.GetDTbyMesAñoCalculado2(Mes, Anio, IncludeCancelled, Origen, ref Connection);
        }
        public bool GetComprobantesGuardata(string Mes, int Anio, bool IncludeCancelled, string Origen, CLS_gMaestraInfo.FieldNames FieldName, ref SqlConnection Connection)
        {
            // Same mode of use, for comprobantes in Guardata, filtered by month, year,
            // cancellation and origin.
            CLS_gMaestraSAT_DAL GMrDALSAT = new CLS_gMaestraSAT_DAL();
            return GMrDALSAT.GetComprobantesGuardata(Mes, Anio, IncludeCancelled, Origen, ref Connection);
        }
        public void GetPagosAuditaNet(ref SqlConnection Connection)
        {
            // Payments from AuditaNet, read over the caller's connection.
            CLS_gMaestraSAT_DAL GMrDAL = new CLS_gMaestraSAT_DAL();
             GMrDAL.GetPagosAuditaNet(ref Connection);
        }
        public void GetPagosGuardata(ref SqlConnection Connection)
        {
            // Payments from Guardata, read over the caller's connection.
            CLS_gMaestraSAT_DAL GMrDAL = new CLS_gMaestraSAT_DAL();
             GMrDAL.GetPagosGuardata(ref Connection);
        }
        public DataTable GetPagosCancelaciones(ref SqlConnection Connection)
        {
            // Payment cancellations, returned as a table read over the caller's connection.
            CLS_gMaestraSAT_DAL GMrDAL = new CLS_gMaestraSAT_DAL();
            return GMrDAL.GetPagosCancelaciones(ref Connection);
        }
        public void GetNotasCreditoAuditaNet(int Anio, int Mes, ref SqlConnection Connection)
        {
            // Credit notes from AuditaNet for one year and month.
            CLS_gMaestraSAT_DAL GMrDAL = new CLS_gMaestraSAT_DAL();
            GMrDAL.GetNotasCreditoAuditaNet(Anio, Mes, ref Connection);
        }
        public void GetNotasCreditoGuardata(int Anio, int Mes, ref SqlConnection Connection)
        {
            // Credit notes from Guardata for one year and month.
            CLS_gMaestraSAT_DAL GMrDAL = new CLS_gMaestraSAT_DAL();
            GMrDAL.GetNotasCreditoGuardata(Anio, Mes, ref Connection);
        }
        public DataTable GetNotasCreditoCancelaciones(ref SqlConnection Connection)
        {
            // Credit note cancellations, returned as a table.
            CLS_gMaestraSAT_DAL GMrDAL = new CLS_gMaestraSAT_DAL();
            return GMrDAL.GetNotasCreditoCancelaciones(ref Connection);
        }

        public DataTable GetNCDtByUUIDsCalculadoPaper( int Anio, int Mes, 
            CLS_gMaestraInfo.FieldNames FieldsMaestra, CLS_gComprobanteInfo.FieldNames FieldsComprobante, ref SqlConnection Connection)
        {
            // Credit notes for one year and month, shaped by the caller's master and comprobante
            // field-name maps.
            CLS_gMaestraSAT_DAL GMrDALSAT = new CLS_gMaestraSAT_DAL();
            return GMrDALSAT.GetNCDtByUUIDsCalculadoPaper(Anio,Mes,FieldsMaestra,FieldsComprobante, ref Connection);
        }
        /// <summary>
        /// Metodo que trae al CFDI completo por medio del UUID
        /// </summary>
        /// <param name="UUID"></param>
        /// <returns></returns>
        public CLS_gMaestraInfo GetCFDIByUUID(string UUID)
        {
            try
            {
                // A fresh DAL returns the complete CFDI for the UUID.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                return GMSAND_Dal.GetCFDIByUUID(UUID);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetCFDIByUUID: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para obtener los documentos relacionados a un UUID en espesifico
        /// </summary>
        /// <param name="UUID"></param>
        /// <returns></returns>
        public List<CLS_gMaestraInfo> GetRelatedDocumentsFromAUUID(string UUID)
        {
            try
            {
                // The related documents for one UUID, as master-row objects.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                return GMSAND_Dal.GetRelatedDocumentsFromAUUID(UUID);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetRelatedDocumentsFromAUUID: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Actualiza los campos de solicitud y acuse de la cancelacion
        /// </summary>
        /// <param name="gMaestraInfo"></param>
        public void ActualizarAcuseSolicitudCancelacion(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {
                // The solicitation and acknowledgement fields are written from the entity by a
                // fresh DAL.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                GMSAND_Dal.ActualizarAcuseSolicitudCancelacion(gMaestraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ActualizarAcuseSolicitudCancelacion: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Metodo para obtener el tipo de relacion
        /// </summary>
        /// <param name="UUID"></param>
        /// <returns></returns>
        public string GetRelationshipTypeRelatedDocument(string UUID)
        {
            try
            {
                // Returns the relationship type the DAL reads for the UUID.
                CLS_gMaestraSAT_DAL GMSAND_Dal = new CLS_gMaestraSAT_DAL();
                return GMSAND_Dal.GetRelationshipTypeRelatedDocument(UUID);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetRelatedDocumentsFromAUUID: {0}", ex.Message));
            }
        }

        #endregion

    }
}
