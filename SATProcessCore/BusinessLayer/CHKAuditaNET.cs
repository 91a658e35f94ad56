/*
 * Prepares a database for the SAT processing assembly. It reports the assembly's name, description
 * and book structures, and ExecuteAssemblyBookStructure runs the setup against the eBook database.
 * That setup opens a CLS_CHKConnections transaction and publishes it through
 * SqlHelper.CHKConnections. It then lets the base class build the books and adds reports, a
 * default subset, stored procedures, extra and widened columns, blob-storage tables and indexes
 * before committing. The T-SQL batches built here check INFORMATION_SCHEMA or the metadata tables
 * before changing anything, so a second run leaves an updated database as it is. The connection
 * strings and ProjectID must be set before GetDefaultBookStruct or ExecuteAssemblyBookStructure is
 * called, since both read them.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.PROCNASA.Clases;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.Historics;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// Exposes the SAT processing assembly to the host through the CLS_AssemblyStructure overrides.
    /// An instance holds only connection strings, a project id and three name constants, and each
    /// setup step builds its own BAL or data-layer objects.
    /// </summary>
    public class CHKAuditaNET : CLS_AssemblyStructure
    {
        /// <summary>
        /// Assembly name passed to every GetBookStructure call in GetDefaultBookStruct, so all
        /// listed books are requested under this one name.
        /// </summary>
        string m_AssemblyName = "SATProcess";
        /// <summary>
        /// Program code used both as the search criterion and as the owner of every menu item and
        /// option created in verifyAuditaNETMenu.
        /// </summary>
        string m_AssemblyNameAuditaNet = "AuditaNET";
        /// <summary>
        /// Executable that the EXE-type menu options launch; the argument string built next to it
        /// carries the project id.
        /// </summary>
        private const string m_DefaultAuditaNETExe = "SATProcess.exe";

        /// <summary>
        /// Connection string for the eBook database. The three bitácora BALs in
        /// GetDefaultBookStruct and most schema steps in ExecuteAssemblyBookStructure receive it,
        /// so it must be set before either method runs.
        /// </summary>
        public string EBookConnectionString { get; set; }
        /// <summary>
        /// Copied into CLS_CHKConnections.PassConnectionString when ExecuteAssemblyBookStructure
        /// starts.
        /// </summary>
        public string PasswordConnectionString { get; set; }
        /// <summary>
        /// Given to the CLS_CHKConnections object and to the menu data layer in
        /// verifyAuditaNETMenu.
        /// </summary>
        public string EstuderConnectionString { get; set; }
        /// <summary>
        /// Appended to the menu arguments and passed to the two bulk-metadata stored-procedure
        /// creators; it stays 0 unless the caller sets it.
        /// </summary>
        public int ProjectID { get; set; }

        public CHKAuditaNET()
        {

        }

        /// <summary>
        /// METHODS
        /// </summary>
        /// <returns></returns>
        public override string GetAssemblyDescription()
        {
            // The text comes from the embedded Resources, so it is changed there and not in code.
            return Resources.ProgramDescription;
        }
        public override Image GetAssemblyIcon()
        {
            // No icon is supplied, so callers receive null and must handle it.
            return null;
        }
        public override string GetAssemblyName()
        {
            return Resources.AssemblyName;
        }
        public override string GetAssemblyUrl()
        {
            // An empty string, not null, is returned when there is no URL.
            return string.Empty;
        }

        /// <summary>
        /// Returns one book structure per BAL, in the order listed. Three BALs receive
        /// EBookConnectionString and the rest receive an empty string or no argument. An unset
        /// EBookConnectionString therefore reaches only those three.
        /// </summary>
        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            List<CLS_BookStructure> list;

            list = new List<CLS_BookStructure>
            {
                (new CLS_Solicitud_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_Verificacion_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_Descarga_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_MetadatosSAT_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_SatCfdiDiario_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_BitacoraCanceladosSAT_BAL("").GetBookStructure(m_AssemblyName)),

                (new CLS_Analysis_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_AnalysisDetail_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_Incidents_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_AnalysisLog_BAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_MetadatosHistoricos_BAL("").GetBookStructure(m_AssemblyName)),
                (new ConstanciaSituacionFiscalBAL().GetBookStructure(m_AssemblyName)),
                (new OpinionCumplimientoBAL().GetBookStructure(m_AssemblyName)),
                (new BitacoraBAL().GetBookStructure(m_AssemblyName)),
                (new BitacoraOpinionCumplimientoBAL(EBookConnectionString).GetBookStructure(m_AssemblyName)),
                (new BitacoraSituacionFiscalBAL(EBookConnectionString).GetBookStructure(m_AssemblyName)),
                (new BitacoraVisoresBAL(EBookConnectionString).GetBookStructure(m_AssemblyName)),
                (new ThirdPartyLicensesBAL().GetBookStructure(m_AssemblyName)),
                (new CLS_CuadresDiariosBAL("").GetBookStructure(m_AssemblyName)),
                (new CLS_CFDIsFaltantesBAL("").GetBookStructure(m_AssemblyName)),
            };

            return list;
        }

        public override int ExecuteAssemblyBookStructure()
        {
            // Stays 0 unless the base step runs, and 0 is what the method returns when the
            // connection check below fails.
            int record;
            record = 0;
            CLS_CHKConnections m_CHKConnections;
            // The eBook and password strings go in through the initializer and the Estuder string
            // right after, all before any connection or transaction is opened.
            m_CHKConnections = new CLS_CHKConnections
            {
                SystemConnectionString = EBookConnectionString,
                PassConnectionString = PasswordConnectionString
            };
            m_CHKConnections.EstuderConnectionString = EstuderConnectionString;
            try
            {
                // Opens the connections and transactions that every later step shares. It sits
                // inside the try, so a failure here also reaches the catch.
                m_CHKConnections.StartConnectionsAndTransactions();
                // Reflection reads every public property of the connections object. The block runs
                // when at least one value is non-null. When all are null, nothing runs, no commit
                // or rollback happens and 0 is returned.
                if (!m_CHKConnections.GetType().GetProperties().All(p => p.GetValue(m_CHKConnections) == null))
                {
                    // Publishes the open connections through the static SqlHelper.CHKConnections
                    // before any other step runs. The catch checks this same static before rolling
                    // back.
                    SqlHelper.CHKConnections = m_CHKConnections;
                    // The base implementation runs first, so the book structures exist before the
                    // reports, subset and stored procedures below are set up.
                    record = base.ExecuteAssemblyBookStructure();

                    // This is the first of four 500 ms pauses in the block, which together add a
                    // fixed delay of about 2 seconds to the setup.
                    Thread.Sleep(500);
                    // Creates a global squaring report through CLS_CuadresGlobales_BAL, or reuses
                    // the existing one; the next call does the same for a second report.
                    new CLS_CuadresGlobales_BAL("").GetOrCreateReportMetadatosVSCFDI2();

                    Thread.Sleep(500);
                    new CLS_CuadresGlobales_BAL("").GetOrCreateReportSATDiarioVSCFDI();

                    Thread.Sleep(500);
                    //Se verifica que exista el SubSet para la bitacora
                    new CLS_BitacoraCanceladosSAT_BAL("").GetOrCreateDefaultSubsetBitacora();

                    Thread.Sleep(500);
                    // Stored procedures come after the books and reports. Column changes,
                    // blob-storage tables and indexes follow in that order.
                    VerifyStoredProcedures();

                    // AddColumnToAdditionalBooks and the methods it calls run on
                    // CONFIG.SystemConnectionString. The calls after it receive
                    // EBookConnectionString explicitly.
                    AddColumnToAdditionalBooks();
                    AlterTableFields(EBookConnectionString);
                    AlterTableFieldsSize(EBookConnectionString);
                    AlterFieldsOnIncidents();
                    AlterFieldTextAliasOnImpuestosTrasladosLocalesSAT(EBookConnectionString);
                    AlterFieldTextAliasOnImpuestosRetencionesLocalesSAT(EBookConnectionString);
                    //Creando tablas
                    CreateTables(EBookConnectionString);
                    //Validando la creación de los índices
                    VerifyIndexTable(EBookConnectionString);
                    // Commit happens only after every step has returned; an exception from any
                    // step skips it and goes to the catch.
                    m_CHKConnections.CloseWithCommit();
                }
                return record;
            }
            catch (Exception ex)
            {
                // The guard reads the static SqlHelper.CHKConnections, while the rollback is
                // called on the local object.
                if (SqlHelper.CHKConnections != null)
                {
                    m_CHKConnections.CloseWithRollBack();
                }
                // The new exception's message is the method name followed by the original message,
                // for example "ExecuteAssemblyBookStructure: Timeout expired".
                throw new Exception(string.Format("ExecuteAssemblyBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds a menu tree in the Estuder database. It creates a root AuditaNET item, an
        /// Operación group with a Diaria subgroup holding one EXE option, and a Reportes group
        /// holding an EXE option and a SUBSET option. Each CreateMenuItem returns an id that
        /// becomes the parent of the next level.
        /// </summary>
        void verifyAuditaNETMenu()
        {
            CLS_MenuInfo m_MenuInfoResult = new CLS_MenuInfo();
            // ParentId 0 and the program code form the search criteria for the root level.
            m_MenuInfoResult.ParentId = 0;
            m_MenuInfoResult.ProgramCode = m_AssemblyNameAuditaNet;
            CLS_MENU m_MenuResultsBLL = new CLS_MENU()
            {
                ConnectionString = EstuderConnectionString
            };
            m_MenuResultsBLL.FindBy(m_MenuInfoResult);

            CLS_BitacoraCanceladosSAT_BAL m_BitacoraCanceladosSAT_BAL = new CLS_BitacoraCanceladosSAT_BAL("");
            //Consulta el subconjunto DEFAULT_BITACORA_CANCELADOS_SAT, si no existe lo crea.
            CLS_SubsetInfo SubsetBitacora = m_BitacoraCanceladosSAT_BAL.GetOrCreateDefaultSubsetBitacora();

            // Parent 0 places this item at the root; its returned id is the parent for both the
            // Operación and Reportes groups.
            int nMenuAuditaNet = m_MenuResultsBLL.CreateMenuItem(0, m_AssemblyNameAuditaNet, "", m_AssemblyNameAuditaNet);
            int nMenuGroup = m_MenuResultsBLL.CreateMenuItem(nMenuAuditaNet, "Operación", "", m_AssemblyNameAuditaNet);
            int nMenuSubGroupConfig = m_MenuResultsBLL.CreateMenuItem(nMenuGroup, "Diaria", "", m_AssemblyNameAuditaNet);
            // The arguments go through string.Format, so ProjectID 7 yields "&USR &PASS ANRI 7".
            // The icon resource is converted to PNG bytes for storage with the option.
            m_MenuResultsBLL.CreateMenuOption("6104020001", nMenuSubGroupConfig, "Solicitud Usuario", "", "EXE", string.Format("{0}", m_DefaultAuditaNETExe), string.Format("&USR &PASS ANRI {0}", ProjectID), LORVAVEX.PROCNASA.BusinessLayer.CLS_Image.ConvertImageToByteArray(Resources.reviewallowuserstoeditranges_32x32, ImageFormat.Png), "", m_AssemblyNameAuditaNet);

            int nMenuReportsGroup = m_MenuResultsBLL.CreateMenuItem(nMenuAuditaNet, "Reportes", "", m_AssemblyNameAuditaNet);
            // Same launch pattern as the daily option, with a different argument code and the
            // reports icon.
            m_MenuResultsBLL.CreateMenuOption("6102020002", nMenuReportsGroup, "Cuadres Globales", "", "EXE", string.Format("{0}", m_DefaultAuditaNETExe), string.Format("&USR &PASS ANRQ {0}", ProjectID), LORVAVEX.PROCNASA.BusinessLayer.CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png), "", m_AssemblyNameAuditaNet);
            // This option points at the subset fetched above, so GetOrCreateDefaultSubsetBitacora
            // must run before it to supply SubsetBitacora.Id.
            m_MenuResultsBLL.CreateMenuOption("6102020003", nMenuReportsGroup, "Cancelados Nuevos", "", "SUBSET", SubsetBitacora.Id, LORVAVEX.PROCNASA.BusinessLayer.CLS_Image.ConvertImageToByteArray(Resources.Reports_icon, ImageFormat.Png), "", m_AssemblyNameAuditaNet);
        }

        private void VerifyAuditaNetRibbon()
        {
        }

        /// <summary>
        /// Creates stored procedures through thirteen BAL calls. Each call is followed by a 250 ms
        /// pause, which adds about 3.25 seconds. A new BAL instance is built for every call, even
        /// when the class repeats.
        /// </summary>
        private void VerifyStoredProcedures()
        {
            CLS_BitacoraCanceladosSAT_BAL m_BitacoraCanceladosSAT_BAL = new CLS_BitacoraCanceladosSAT_BAL("");
            m_BitacoraCanceladosSAT_BAL.CreateStoredProcedure_SP_INSERTINTO_BITACORACANCELADOS();
            System.Threading.Thread.Sleep(250);
            CLS_MetadatosSAT_BAL m_MetadatosSAT_BLL = new CLS_MetadatosSAT_BAL("");
            // This call and the historic one below are the only procedure creators here that
            // receive ProjectID.
            m_MetadatosSAT_BLL.CreateSPToBulkMetadata(ProjectID);
            System.Threading.Thread.Sleep(250);
            CLS_MetadatosHistoricos_BAL m_MetadatosHistoricos_BAL = new CLS_MetadatosHistoricos_BAL("");
            m_MetadatosHistoricos_BAL.CreateSPToBulkHistoricMetadata(ProjectID);
            System.Threading.Thread.Sleep(250);
            CLS_CuadresDiariosBAL m_CLS_CuadresDiariosBAL = new CLS_CuadresDiariosBAL("");
            // CLS_CuadresDiariosBAL creates two procedures, this one and the one four calls later,
            // each through its own instance.
            m_CLS_CuadresDiariosBAL.CreateStoredProcedure_usp_CuadresDiariosMetadatosVsCFDIs();
            System.Threading.Thread.Sleep(250);
            CLS_CFDIsFaltantesBAL m_CLS_CFDIsFaltantesBAL = new CLS_CFDIsFaltantesBAL("");
            m_CLS_CFDIsFaltantesBAL.CreateStoredProcedure_usp_CFDIsFaltantes();
            System.Threading.Thread.Sleep(250);
            CLS_CuadresDiariosBAL m_CLS_CuadresDiariosBAL2 = new CLS_CuadresDiariosBAL("");
            m_CLS_CuadresDiariosBAL2.CreateStoredProcedure_SP_DailySquaringByTypeOfReceipt();
            System.Threading.Thread.Sleep(250);
            CLS_CFDIsFaltantesBAL m_CLS_CFDIsFaltantesBAL2 = new CLS_CFDIsFaltantesBAL("");
            m_CLS_CFDIsFaltantesBAL2.CreateStoredProcedure_SP_MissingCFDIsByTypeOfReceipt();
            System.Threading.Thread.Sleep(250);
            CLS_Solicitud_BAL m_CLS_CLS_Solicitud_BAL = new CLS_Solicitud_BAL("");
            m_CLS_CLS_Solicitud_BAL.CreateStoredProcedure_SP_GetSolicitudMultiEmpresabyIdsGenerico();
            System.Threading.Thread.Sleep(250);
            CLS_MetadatosSAT_BAL m_CLS_tempCLS_MetadatosSAT_BAL = new CLS_MetadatosSAT_BAL("");
            // CLS_MetadatosSAT_BAL is used for five more procedures from here on, each from a
            // fresh instance.
            m_CLS_tempCLS_MetadatosSAT_BAL.CreateInsertCanceledInvoicesStoredProcedure();
            System.Threading.Thread.Sleep(250);
            CLS_MetadatosSAT_BAL m_CLS_tempCLS_MetadatosSAT_BAL2 = new CLS_MetadatosSAT_BAL("");
            m_CLS_tempCLS_MetadatosSAT_BAL2.CreateSatMetadataStoredProcedureVsCfids();
            System.Threading.Thread.Sleep(250);

            CLS_MetadatosSAT_BAL m_CLS_C_MetadatosSAT_BAL = new CLS_MetadatosSAT_BAL("");
            m_CLS_C_MetadatosSAT_BAL.CreateGetMissingCfdis();
            System.Threading.Thread.Sleep(250);
            CLS_MetadatosSAT_BAL m_CLS_tempCLS_MetadatosSAT_BAL3 = new CLS_MetadatosSAT_BAL("");
            m_CLS_tempCLS_MetadatosSAT_BAL3.CreateUpdateRecordsOfAdditionalBooks();
            System.Threading.Thread.Sleep(250);
            CLS_MetadatosSAT_BAL m_CLS_tempCLS_MetadatosSAT_BAL4 = new CLS_MetadatosSAT_BAL("");
            m_CLS_tempCLS_MetadatosSAT_BAL4.CreateUpdateChangeFieldsSize();
            System.Threading.Thread.Sleep(250);
        }

        /// <summary>
        /// Delegates the column changes on the incidents book to CLS_Incidents_BAL.UpdateColumns.
        /// The bare rethrow keeps the original stack trace.
        /// </summary>
        private void AlterFieldsOnIncidents()
        {
            try
            {
                CLS_Incidents_BAL m_CLS_Incidents_BAL = new CLS_Incidents_BAL("");
                m_CLS_Incidents_BAL.UpdateColumns();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Widens the TextAlias column of the header table registered for
        /// ImpuestosTrasladosLocalesSAT to nvarchar(500).
        /// </summary>
        private void AlterFieldTextAliasOnImpuestosTrasladosLocalesSAT(string ConnectionString)
        {
            try
            {
                string assemblyStructure = @"ImpuestosTrasladosLocalesSAT";
                CLS_MAESTRA dataLayerMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // The header table name comes from the metadata layer. A structure with no header
                // table yields a blank name, and the method returns without touching the database.
                string headerTableName = dataLayerMaestra.GetHeaderTableName(assemblyStructure);

                if (String.IsNullOrWhiteSpace(headerTableName))
                    return;

                StringBuilder m_Query = new StringBuilder();
                // The table name is used twice with different escaping: as a string literal in the
                // INFORMATION_SCHEMA test and as a bracketed identifier in the ALTER. A column of
                // length 200 passes the test (200 < 500) and is widened; one already at 500 is
                // left alone.
                m_Query.AppendFormat("if exists(select * from information_schema.columns where table_name = '{0}' and column_name = 'TextAlias' and character_maximum_length < 500) begin ", EscapeSqlLiteral(headerTableName));
                m_Query.AppendFormat(" alter table [{0}] alter column [TextAlias] nvarchar(500);", EscapeSqlIdentifier(headerTableName));
                m_Query.AppendLine("end");
                
                // The query runs on the given connection string, with 120 as the last argument,
                // matching the other ad hoc schema queries.
                SqlHelper.ExecuteNonQuery(m_Query.ToString(), ConnectionString, 120);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same steps as the previous method for ImpuestosRetencionesLocalesSAT; the two differ
        /// only in the structure name.
        /// </summary>
        private void AlterFieldTextAliasOnImpuestosRetencionesLocalesSAT(string ConnectionString)
        {
            try
            {
                string assemblyStructure = @"ImpuestosRetencionesLocalesSAT";
                CLS_MAESTRA dataLayerMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string headerTableName = dataLayerMaestra.GetHeaderTableName(assemblyStructure);

                if (String.IsNullOrWhiteSpace(headerTableName))
                    return;

                StringBuilder m_Query = new StringBuilder();
                m_Query.AppendFormat("if exists(select * from information_schema.columns where table_name = '{0}' and column_name = 'TextAlias' and character_maximum_length < 500) begin ", EscapeSqlLiteral(headerTableName));
                m_Query.AppendFormat(" alter table [{0}] alter column [TextAlias] nvarchar(500);", EscapeSqlIdentifier(headerTableName));
                m_Query.AppendLine("end");

                SqlHelper.ExecuteNonQuery(m_Query.ToString(), ConnectionString, 120);
            }
            catch (Exception)
            {
                throw;
            }


        }

        /// <summary>
        /// Doubles single quotes so a name can sit inside a T-SQL string literal: a'b becomes a''b.
        /// A null input is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles closing brackets so a name stays inside [ ] quoting: a]b becomes a]]b. Opening
        /// brackets need no escaping there.
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// 06/09/2019
        /// Se altera el tamaño de los campos NUM_DOC y CVE_ENC de las tablas de cabecera y detalle.
        /// </summary>
        /// <param name="connectionString"></param>
        private void AlterTableFields(string connectionString)
        {
            // Fixed list of structures whose header tables are checked, in this order. A structure
            // with no registered header table is skipped.
            List<string> assemblyStructuresToVerify = new List<string>
            {
                "gMaestraSAT",
                "gRecibosSAT",
                "Aud_ImpuestoProducto",
                "gComprobanteSATENC"
            };

            // One data-layer instance serves every lookup in the loop.
            CLS_MAESTRA dataLayerMaestra = new CLS_MAESTRA() { ConnectionString = connectionString };

            foreach (var assemblyStructure in assemblyStructuresToVerify)
            {
                try
                {
                    // Stays empty for header tables, so the batch compares the table name with ''
                    // and takes the header branch.
                    string headerDetailTableName = "";
                    string headerTableName = dataLayerMaestra.GetHeaderTableName(assemblyStructure);

                    if (String.IsNullOrWhiteSpace(headerTableName))
                        continue;

                    //Alter the size of the Num_Doc and Cve_Enc field
                    AlterFieldSizeNumDocAndCveEnc(headerTableName, headerDetailTableName, connectionString);
                    //Validamos gComprobanteSATENC para modificar la tabla de detalle
                    if (assemblyStructure == "gComprobanteSATENC")
                    {
                        //Obtenemos los datos de la tabla detalle
                        headerDetailTableName = dataLayerMaestra.GetDetailTableName("gComprobanteSATENC");

                        // A gComprobanteSATENC with no detail table ends this iteration here,
                        // after its header table has already been handled.
                        if (String.IsNullOrWhiteSpace(headerDetailTableName))
                            continue;

                        //Alter the size of the Num_Doc and Cve_Enc field
                        AlterFieldSizeNumDocAndCveEnc(headerDetailTableName, headerDetailTableName, connectionString);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure leaves the loop, so structures later in the list are not
                    // processed.
                    throw ex;
                }


            }
        }

        /// <summary>
        /// Sends one T-SQL batch that widens the key column and NUM_DOC from numeric(9,0) to
        /// numeric(18,0), raising the largest value from 999,999,999 to 999,999,999,999,999,999.
        /// Passing the same name for both parameters selects the detail branch.
        /// </summary>
        private void AlterFieldSizeNumDocAndCveEnc(string headerTableName, string headerDetailTableName, string connectionString)
        {
            StringBuilder m_Query = new StringBuilder();
            // The table name enters the batch only as an escaped literal. Every DDL statement
            // below builds its text from @tableName inside EXEC.
            m_Query.AppendLine("DECLARE @tableName NVARCHAR(100) = '" + EscapeSqlLiteral(headerTableName) + "';");
            m_Query.AppendLine("DECLARE @pkColumnName NVARCHAR(100);");

            //Retornará true si es menor a 10MIL
            m_Query.AppendLine("DECLARE @rowCount INT = (SELECT COUNT(*) FROM gMaestraSAT);");
            // The whole batch is gated on gMaestraSAT having fewer than 10000 rows, whichever
            // table @tableName names. With exactly 10000 rows nothing runs.
            m_Query.AppendLine("IF @rowCount < 10000 BEGIN");
            // A header call (T, '') compares 'T' with '', which is false, so CVE_ENC is the key
            // column. A detail call (D, D) compares equal, so idDet is the key and CVE_ENC is
            // altered directly.
            m_Query.AppendLine("    IF @tableName = '" + EscapeSqlLiteral(headerDetailTableName) + "' BEGIN");
            m_Query.AppendLine("        SET @pkColumnName = 'idDet';");
            m_Query.AppendLine("        EXEC('ALTER TABLE ' + @tableName + ' ALTER COLUMN CVE_ENC numeric(18,0)');");
            m_Query.AppendLine("    END");
            m_Query.AppendLine("    ELSE BEGIN");
            m_Query.AppendLine("        SET @pkColumnName = 'CVE_ENC';");
            m_Query.AppendLine("    END");

            //Actualizar CVE_ENC
            m_Query.AppendLine("    IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName AND COLUMN_NAME = @pkColumnName AND DATA_TYPE = 'numeric' AND NUMERIC_PRECISION = 9 AND NUMERIC_SCALE = 0) BEGIN");
            m_Query.AppendLine("        DECLARE @PKConstraintName NVARCHAR(128);");
            // SQL Server refuses to alter a column that belongs to a primary key. The constraint
            // name is saved, the constraint is dropped, the column is altered, and a primary key
            // is added back under the same name over that single column.
            m_Query.AppendLine("        SELECT @PKConstraintName = name FROM sys.key_constraints WHERE parent_object_id = OBJECT_ID(@tableName) AND type = 'PK';");
            m_Query.AppendLine("        EXEC('ALTER TABLE ' + @tableName + ' DROP CONSTRAINT ' + @PKConstraintName);");
            m_Query.AppendLine("        EXEC('ALTER TABLE ' + @tableName + ' ALTER COLUMN ' + @pkColumnName + ' numeric(18,0)');");
            m_Query.AppendLine("        EXEC('ALTER TABLE ' + @tableName + ' ADD CONSTRAINT ' + @PKConstraintName + ' PRIMARY KEY (' + @pkColumnName + ')');");
            m_Query.AppendLine("    END");

            //Actualizar NUM_DOC
            m_Query.AppendLine("    IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName AND COLUMN_NAME = 'NUM_DOC' AND DATA_TYPE = 'numeric' AND NUMERIC_PRECISION = 9 AND NUMERIC_SCALE = 0) BEGIN");
            m_Query.AppendLine("        DECLARE @IndexName NVARCHAR(128);");

            m_Query.AppendLine("        DECLARE @Indexes TABLE (IndexName NVARCHAR(128), IndexDef NVARCHAR(MAX));");
            m_Query.AppendLine("        DECLARE @CurrentIndexDef NVARCHAR(MAX);");
            m_Query.AppendLine("        INSERT INTO @Indexes");
            // Saves a CREATE statement for each index on the table that contains NUM_DOC. The join
            // on sys.index_columns has no is_included_column filter, so both key and included uses
            // are captured before the drop.
            m_Query.AppendLine("        SELECT i.name, 'CREATE ' + CASE WHEN i.is_unique = 1 THEN 'UNIQUE ' ELSE '' END + i.type_desc + ' INDEX ' + QUOTENAME(i.name) + ' ON ' + QUOTENAME(OBJECT_SCHEMA_NAME(i.object_id)) + '.' + QUOTENAME(OBJECT_NAME(i.object_id))");
            // STUFF(...,1,2,'') removes the leading ", " that FOR XML PATH leaves before the first
            // column, so "[NUM_DOC] ASC, [X] ASC" stays inside the parentheses.
            m_Query.AppendLine("            + ' (' + STUFF((SELECT ', ' + QUOTENAME(c.name) + CASE WHEN k.is_descending_key = 1 THEN ' DESC' ELSE ' ASC' END FROM sys.index_columns k INNER JOIN sys.columns c ON c.object_id = k.object_id AND c.column_id = k.column_id WHERE k.object_id = i.object_id AND k.index_id = i.index_id AND k.is_included_column = 0 ORDER BY k.key_ordinal FOR XML PATH('')), 1, 2, '') + ')'");
            // When an index has no included columns, the subquery gives NULL and the whole INCLUDE
            // text becomes NULL, which ISNULL turns into ''. An index on NUM_DOC with FECHA
            // included yields "CREATE NONCLUSTERED INDEX [IX] ON [dbo].[T] ([NUM_DOC] ASC) INCLUDE
            // ([FECHA])".
            m_Query.AppendLine("            + ISNULL(' INCLUDE (' + STUFF((SELECT ', ' + QUOTENAME(c.name) FROM sys.index_columns k INNER JOIN sys.columns c ON c.object_id = k.object_id AND c.column_id = k.column_id WHERE k.object_id = i.object_id AND k.index_id = i.index_id AND k.is_included_column = 1 FOR XML PATH('')), 1, 2, '') + ')', '')");
            m_Query.AppendLine("            + ISNULL(' WHERE ' + i.filter_definition, '')");
            m_Query.AppendLine("        FROM sys.indexes i");
            m_Query.AppendLine("        INNER JOIN sys.index_columns ic ON i.object_id = ic.object_id AND i.index_id = ic.index_id");
            // COLUMNPROPERTY turns the NUM_DOC name into its column id for this table, which is
            // how index_columns identifies it.
            m_Query.AppendLine("        WHERE ic.column_id = COLUMNPROPERTY(OBJECT_ID(@tableName), 'NUM_DOC', 'ColumnId')");
            m_Query.AppendLine("        AND i.object_id = OBJECT_ID(@tableName);");

            m_Query.AppendLine("        DECLARE @CurrentIndex NVARCHAR(128);");
            m_Query.AppendLine("        DECLARE @IndexCursor CURSOR;");
            // The first cursor drops every saved index, because SQL Server refuses ALTER COLUMN on
            // a column used by an index.
            m_Query.AppendLine("        SET @IndexCursor = CURSOR FOR SELECT IndexName FROM @Indexes;");
            m_Query.AppendLine("        OPEN @IndexCursor;");

            m_Query.AppendLine("        FETCH NEXT FROM @IndexCursor INTO @CurrentIndex;");
            m_Query.AppendLine("        WHILE @@FETCH_STATUS = 0 BEGIN");
            m_Query.AppendLine("            EXEC('DROP INDEX ' + @CurrentIndex + ' ON ' + @tableName);");
            m_Query.AppendLine("            FETCH NEXT FROM @IndexCursor INTO @CurrentIndex;");
            m_Query.AppendLine("        END");

            m_Query.AppendLine("        CLOSE @IndexCursor;");
            m_Query.AppendLine("        DEALLOCATE @IndexCursor;");

            //Al final CREAR los índices
            m_Query.AppendLine("        EXEC('ALTER TABLE ' + @tableName + ' ALTER COLUMN NUM_DOC numeric(18,0);');");

            // NUM_DOC has just been altered, between the two loops. The saved definitions hold
            // column names, not types, so they still apply to the widened column.
            m_Query.AppendLine("        SET @IndexCursor = CURSOR FOR SELECT IndexDef FROM @Indexes;");
            m_Query.AppendLine("        OPEN @IndexCursor;");

            m_Query.AppendLine("        FETCH NEXT FROM @IndexCursor INTO @CurrentIndexDef;");
            m_Query.AppendLine("        WHILE @@FETCH_STATUS = 0 BEGIN");            
            m_Query.AppendLine("            EXEC(@CurrentIndexDef);");
            // Every index found on NUM_DOC is recreated from the definition saved before the drop,
            // keeping its key columns, included columns, filter, uniqueness and clustering.
            m_Query.AppendLine("            FETCH NEXT FROM @IndexCursor INTO @CurrentIndexDef;");
            m_Query.AppendLine("        END");

            m_Query.AppendLine("        CLOSE @IndexCursor;");
            m_Query.AppendLine("        DEALLOCATE @IndexCursor;");
            m_Query.AppendLine("    END");

            m_Query.AppendLine("END");
            m_Query.ToString();
            // The batch runs on the given connection string, with 120 as the last argument.
            SqlHelper.ExecuteNonQuery(m_Query.ToString(), connectionString, 120);
        }

        /// <summary>
        /// Este método calcula de acuerdo a la base de datos si la validación para modificar el size se ejecuta o no.
        /// </summary>
        /// <param name="connectionString"></param>
        private void AlterTableFieldsSize(string connectionString)
        {
            try
            {
                StringBuilder m_Query = new StringBuilder();
                m_Query.AppendLine("SELECT COUNT(1) FROM gMaestraSAT WHERE NUM_DOC > 0;");
                // COUNT returns int, so the scalar unboxes directly. With 10000 such rows the
                // method continues; with 10001 it returns before any change.
                int count = (int)SqlHelper.ExecuteScalar(m_Query.ToString(), connectionString, 120);

                //Si el número de registros es menor a 10MIL se ejecuta el query (Junio2020)
                if(count > 10000)
                    return;

                CLS_MAESTRA dataLayerMaestra = new CLS_MAESTRA() { ConnectionString = connectionString };
                string headerTableName = "";

                headerTableName = dataLayerMaestra.GetHeaderTableName("gMaestraSAT");
                // Column names travel as one comma-separated string, "CVE_ENC,NUM_DOC". Each
                // looked-up table name is passed on as returned.
                AlterFieldSize(headerTableName, "CVE_ENC,NUM_DOC", connectionString);

                headerTableName = dataLayerMaestra.GetHeaderTableName("gRecibosSAT");
                AlterFieldSize(headerTableName, "CVE_ENC,NUM_DOC", connectionString);

                headerTableName = dataLayerMaestra.GetHeaderTableName("Aud_ImpuestoProducto");
                AlterFieldSize(headerTableName, "CVE_ENC,NUM_DOC", connectionString);

                headerTableName = dataLayerMaestra.GetHeaderTableName("gComprobanteSATENC");
                AlterFieldSize(headerTableName, "CVE_ENC,NUM_DOC", connectionString);

                string headerTableName2 = dataLayerMaestra.GetDetailTableName("gComprobanteSATENC");
                // The detail table adds IdDet to the list, matching the idDet key used by the
                // detail branch of AlterFieldSizeNumDocAndCveEnc.
                AlterFieldSize(headerTableName2, "CVE_ENC,NUM_DOC,IdDet", connectionString);

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Parameter names in the Hashtable carry the "@" prefix. The last argument is 9999, where
        /// the inline queries in this class pass 120 or 900.
        /// </summary>
        private void AlterFieldSize(string tableName, string fieldsName, string connectionString)
        {

            Hashtable Attribs = new System.Collections.Hashtable();
            Attribs.Add("@TableName", tableName);
            Attribs.Add("@ColumnList", fieldsName);

            SqlHelper.ExecuteStoredProcedure("SP_ChangeFieldSize", Attribs, connectionString, 9999);
        }

        /// <summary>
        /// 17/09/2019
        /// Este método verifica y crea las tablas necesarias para la descarga a los contenedores de Azure
        /// </summary>
        /// <param name="ConnectionString"></param>
        private void CreateTables(string ConnectionString)
        {
            try
            {

                //Crea la tabla DESCARGA_CFDIS que permite almacenar registros para subirlo a Azure
                CLS_StorageFileConfigurations_BAL m_CLS_StorageFileConfigurations_BAL = new CLS_StorageFileConfigurations_BAL(ConnectionString);
                if (m_CLS_StorageFileConfigurations_BAL.IsThereConnectionAzureBlobGMaestraSAT())
                {
                    CLS_DocumentsToImportInBlobStorage_BAL dataLayerDocumentsToImportInBlobStorage = new CLS_DocumentsToImportInBlobStorage_BAL(ConnectionString);
                    // Create runs before alter, so the alter step always finds the table when it
                    // runs.
                    dataLayerDocumentsToImportInBlobStorage.CreateTableDocumentsToImportInBlobStorage();
                    dataLayerDocumentsToImportInBlobStorage.AlterTableDocumentsToImportInBlobStorage();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 04/12/2020
        /// Creacion de indices en la tabla de gMaestra, con la finalidad de optimizar los actuales reportes sobretodo el Estado de Cuenta Resumido (Procedure: usp_GetResumenMovimientosSAT3)
        /// </summary>
        /// <param name="connectionString"></param>
        private void VerifyIndexTable(string connectionString)
        {
            try
            {
                StringBuilder m_Query = new StringBuilder();
                m_Query.AppendLine("SELECT COUNT(CVE_ENC) FROM gMaestraSAT WHERE NUM_DOC > 0;");
                // COUNT(CVE_ENC) skips rows whose CVE_ENC is NULL. A count of 10000 still
                // proceeds; 10001 returns before the wait form is shown.
                int count = (int)SqlHelper.ExecuteScalar(m_Query.ToString(), connectionString, 120);

                //Se cuentan todos los registros y se verifica que SOLO si son menos de 10 Mil registros se ejecutara el SP
                if (count > 10000)
                    return;

                // The wait form is shown over a new, unshown Form, so it does not depend on any
                // open window of the application.
                SplashScreenManager.ShowForm(new Form(), typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), true, true, false);

                // Default can be null after ShowForm; the description is set only when a form
                // manager exists.
                if (SplashScreenManager.Default != null)
                {
                    if (!SplashScreenManager.Default.IsSplashFormVisible)
                        SplashScreenManager.Default.ShowWaitForm();
                    SplashScreenManager.Default.SetWaitFormDescription("Creando los índices para las tablas...");
                }

                CLS_MetadatosSAT_BAL m_metadatosSat = new CLS_MetadatosSAT_BAL("");
                // Index creation runs on a BAL built with an empty string, unlike the connection
                // string passed into this method.
                m_metadatosSat.CreateIndexgMetadatosSAT();

                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible)
                    SplashScreenManager.Default.SetWaitFormDescription("Creando índices para gMetadatosSAT...");
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally closes the wait form on success, on an exception, and after the
                // early return, but only when a form is actually visible.
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible)
                    SplashScreenManager.Default.CloseWaitForm();
            }
        }

        /// <summary>
        /// MAIL 21
        /// Este metodo verifica la existencia de las columnas nuevas, en caso de no existir las crea.
        /// </summary>
        private void AddColumnToAdditionalBooks()
        {
            try
            {
                AddClientsColumns();
                AddSupplierColumns();
                AddEmployeeColumns();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Agrega la columna FechaFacturacion en la cabecera de la tabla de eClient
        /// </summary>
        private void AddClientsColumns()
        {

            try
            {
                StringBuilder m_Query = new StringBuilder();

                m_Query.AppendLine("DECLARE @HeaderName NVARCHAR(200);");
                m_Query.AppendLine("DECLARE @CveDoc NVARCHAR(200);");

                // Reads the header table and template code of the active eClient block. With no
                // matching row, @HeaderName stays NULL, and the ISNULL test below skips
                // everything.
                m_Query.AppendLine("SELECT @HeaderName = m.TAB_ENC, @CveDoc = b.CVE_DOC");
                m_Query.AppendLine("FROM dbMaestra m");
                m_Query.AppendLine("INNER JOIN dbconf_bloq b ON m.cve_bloq = b.cve_bloq");
                m_Query.AppendLine("WHERE b.estatus = 'A' AND b.des_bloq = 'eClient';");

                m_Query.AppendLine("IF ISNULL(@HeaderName, '') != ''");
                m_Query.AppendLine("BEGIN");
                m_Query.AppendLine("	IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @HeaderName AND COLUMN_NAME = 'FechaFacturacion')");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		DECLARE @CreateHeaderQuery NVARCHAR(MAX);");
                // The table name is in a variable, so the ALTER is built as dynamic SQL and run
                // through sp_executesql, with the name wrapped in brackets under dbo.
                m_Query.AppendLine("		SET @CreateHeaderQuery = N'ALTER TABLE [dbo].[' + @HeaderName + '] ADD FechaFacturacion datetime NULL;';");
                m_Query.AppendLine("		EXEC sp_executesql @CreateHeaderQuery;");
                m_Query.AppendLine("	END");

                m_Query.AppendLine("	DECLARE @Field NVARCHAR(200) = 'FechaFacturacion';");
                // The field is registered only when the template has no row with that NOMBRE.
                // Together with the column test above, this makes a rerun change nothing.
                m_Query.AppendLine("	IF NOT EXISTS (SELECT ID_DATO01 FROM dbDOC_GRL01 WHERE PLANTILLA = @CveDoc AND NOMBRE = @Field)");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		INSERT INTO dbDOC_GRL01");
                m_Query.AppendLine("			(CVE_DOC, PLANTILLA, DATO_GEN, NOMBRE, NOM_COL, TIPO_SEC, COORD_X, COORD_Y, IDX_TAB, WIDTH,");
                m_Query.AppendLine("			LLAVE, OCULTO, SOLOLECTURA, UNICO, CMPBASE, REL_DEF,");
                m_Query.AppendLine("			ACTUALIZACHECKA, FUNCIONAUTOMATICA, CMP_PADRE, CMP_FILTRO, CMP_BINDING, DOCUMENTACION,");
                m_Query.AppendLine("			VALIDACIONESP, FUNCIONESP, DEFVALUE, DISPLAYFORMAT, FUNCTIONINPARAMETERS, FUNCTIONOUTPARAMETERS,");
                m_Query.AppendLine("			PAGE_INDEX, ENVIRONMENTVARIABLE, TAB_BNG, F_OBS, C_DATO, O_DATO, LONGITUD, MULTIPLE)");
                m_Query.AppendLine("		VALUES");
                // Fixed layout values for the new field. The same set is inserted for suppliers
                // and for the employee FechaFacturacion field.
                m_Query.AppendLine("			(@CveDoc, @CveDoc, 'FechaFacturacion', @Field, @Field, 'E', 5, 360, 390, 112,");
                m_Query.AppendLine("			'No', 'No', 'No', '0', '0', '0',");
                m_Query.AppendLine("			'Si', 'No', '', '', '', '',");
                m_Query.AppendLine("			'', '', '', '', '', '',");
                m_Query.AppendLine("			0, 0, 0, 1, 0, 0, 300, 0);");
                m_Query.AppendLine("	END");
                m_Query.AppendLine("END");

                // Runs on CONFIG.SystemConnectionString, not on EBookConnectionString, with 900 as
                // the last argument.
                SqlHelper.ExecuteNonQuery(m_Query.ToString(), CONFIG.SystemConnectionString, 900);
            }
            catch (Exception ex)
            {
                // Wraps the error with the method name and keeps the original as the inner
                // exception.
                throw new Exception("AddClientsColumns: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Agrega la columna FechaFacturacion en la cabecera de la tabla de eSupplier
        /// </summary>
        private void AddSupplierColumns()
        {
            try
            {
                StringBuilder m_Query = new StringBuilder();

                m_Query.AppendLine("DECLARE @HeaderName NVARCHAR(200);");
                m_Query.AppendLine("DECLARE @CveDoc NVARCHAR(200);");

                m_Query.AppendLine("SELECT @HeaderName = m.TAB_ENC, @CveDoc = b.CVE_DOC");
                m_Query.AppendLine("FROM dbMaestra m");
                m_Query.AppendLine("INNER JOIN dbconf_bloq b ON m.cve_bloq = b.cve_bloq");
                m_Query.AppendLine("WHERE b.estatus = 'A' AND b.des_bloq = 'eSupplier';");

                m_Query.AppendLine("IF ISNULL(@HeaderName, '') != ''");
                m_Query.AppendLine("BEGIN");
                m_Query.AppendLine("	IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @HeaderName AND COLUMN_NAME = 'FechaFacturacion')");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		DECLARE @CreateHeaderQuery NVARCHAR(MAX);");
                m_Query.AppendLine("		SET @CreateHeaderQuery = N'ALTER TABLE [dbo].[' + @HeaderName + '] ADD FechaFacturacion datetime NULL;';");
                m_Query.AppendLine("		EXEC sp_executesql @CreateHeaderQuery;");
                m_Query.AppendLine("	END");

                m_Query.AppendLine("	DECLARE @Field NVARCHAR(200) = 'FechaFacturacion';");
                m_Query.AppendLine("	IF NOT EXISTS (SELECT ID_DATO01 FROM dbDOC_GRL01 WHERE PLANTILLA = @CveDoc AND NOMBRE = @Field)");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		INSERT INTO dbDOC_GRL01");
                m_Query.AppendLine("			(CVE_DOC, PLANTILLA, DATO_GEN, NOMBRE, NOM_COL, TIPO_SEC, COORD_X, COORD_Y, IDX_TAB, WIDTH,");
                m_Query.AppendLine("			LLAVE, OCULTO, SOLOLECTURA, UNICO, CMPBASE, REL_DEF,");
                m_Query.AppendLine("			ACTUALIZACHECKA, FUNCIONAUTOMATICA, CMP_PADRE, CMP_FILTRO, CMP_BINDING, DOCUMENTACION,");
                m_Query.AppendLine("			VALIDACIONESP, FUNCIONESP, DEFVALUE, DISPLAYFORMAT, FUNCTIONINPARAMETERS, FUNCTIONOUTPARAMETERS,");
                m_Query.AppendLine("			PAGE_INDEX, ENVIRONMENTVARIABLE, TAB_BNG, F_OBS, C_DATO, O_DATO, LONGITUD, MULTIPLE)");
                m_Query.AppendLine("		VALUES");
                m_Query.AppendLine("			(@CveDoc, @CveDoc, 'FechaFacturacion', @Field, @Field, 'E', 5, 360, 390, 112,");
                m_Query.AppendLine("			'No', 'No', 'No', '0', '0', '0',");
                m_Query.AppendLine("			'Si', 'No', '', '', '', '',");
                m_Query.AppendLine("			'', '', '', '', '', '',");
                m_Query.AppendLine("			0, 0, 0, 1, 0, 0, 300, 0);");
                m_Query.AppendLine("	END");
                m_Query.AppendLine("END");

                SqlHelper.ExecuteNonQuery(m_Query.ToString(), CONFIG.SystemConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception("AddSupplierColumns: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Este método agrega las columnas FechaFacturacion, CodigoPostal, RegimenFiscalReceptor, a los empleados
        /// </summary>
        private void AddEmployeeColumns()
        {
            try
            {
                StringBuilder m_Query = new StringBuilder();

                m_Query.AppendLine("DECLARE @HeaderName NVARCHAR(200);");
                m_Query.AppendLine("DECLARE @CveDoc NVARCHAR(200);");

                m_Query.AppendLine("SELECT @HeaderName = m.TAB_ENC, @CveDoc = b.CVE_DOC");
                m_Query.AppendLine("FROM dbMaestra m");
                m_Query.AppendLine("INNER JOIN dbconf_bloq b ON m.cve_bloq = b.cve_bloq");
                m_Query.AppendLine("WHERE b.estatus = 'A' AND b.des_bloq = 'eEmployee';");

                m_Query.AppendLine("IF ISNULL(@HeaderName, '') != ''");
                m_Query.AppendLine("BEGIN");

                m_Query.AppendLine("	IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @HeaderName AND COLUMN_NAME = 'CodigoPostal')");
                m_Query.AppendLine("	BEGIN");
                // T-SQL variables are scoped to the whole batch, so the later SET statements can
                // use @CreateHeaderQuery even when this first IF branch is skipped.
                m_Query.AppendLine("		DECLARE @CreateHeaderQuery NVARCHAR(MAX);");
                m_Query.AppendLine("		SET @CreateHeaderQuery = N'ALTER TABLE [dbo].[' + @HeaderName + '] ADD CodigoPostal NVARCHAR(100) NULL;';");
                m_Query.AppendLine("		EXEC sp_executesql @CreateHeaderQuery;");
                m_Query.AppendLine("	END");

                m_Query.AppendLine("	IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @HeaderName AND COLUMN_NAME = 'RegimenFiscalReceptor')");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		SET @CreateHeaderQuery = N'ALTER TABLE [dbo].[' + @HeaderName + '] ADD RegimenFiscalReceptor NVARCHAR(100) NULL;';");
                m_Query.AppendLine("		EXEC sp_executesql @CreateHeaderQuery;");
                m_Query.AppendLine("	END");

                m_Query.AppendLine("	IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @HeaderName AND COLUMN_NAME = 'FechaFacturacion')");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		SET @CreateHeaderQuery = N'ALTER TABLE [dbo].[' + @HeaderName + '] ADD FechaFacturacion datetime NULL;';");
                m_Query.AppendLine("		EXEC sp_executesql @CreateHeaderQuery;");
                m_Query.AppendLine("	END");

                m_Query.AppendLine("	DECLARE @Field NVARCHAR(200) = 'CodigoPostal';");
                // The two text fields are registered in dbDOC_CVE02 with its own column set, while
                // the date field goes to dbDOC_GRL01 as it does for clients and suppliers.
                m_Query.AppendLine("	IF NOT EXISTS (SELECT ID_CVE02 FROM dbDOC_CVE02 WHERE PLANTILLA = @CveDoc AND NOMBRE = @Field)");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		INSERT INTO dbDOC_CVE02");
                m_Query.AppendLine("		(CVE_DOC, PLANTILLA, CLAVE, NOMBRE, NOM_COL, TIPO_SEC, COORD_X, COORD_Y, IDX_TAB, WIDTH,");
                m_Query.AppendLine("		LLAVE, PASSWORD, OCULTO, SOLOLECTURA, O_CLAVE, UNICO, CMPBASE, REL_DEF,");
                m_Query.AppendLine("		ACTUALIZACHECKA, FUNCIONAUTOMATICA, CMP_PADRE, CMP_FILTRO, CMP_BINDING, WEBSERVICE, DOCUMENTACION,");
                m_Query.AppendLine("		VALIDACIONESP, FUNCIONESP, DEFVALUE, DISPLAYFORMAT, FUNCTIONINPARAMETERS, FUNCTIONOUTPARAMETERS,");
                m_Query.AppendLine("		PAGE_INDEX, ENVIRONMENTVARIABLE, C_CLAVE, TAB_BNG, TABPASSWORD)");
                m_Query.AppendLine("		VALUES");
                m_Query.AppendLine("		(@CveDoc, @CveDoc, 'CodigoPostal', @Field, @Field, 'E', 5, 360, 390, 112,");
                m_Query.AppendLine("		'No', 'No', 'No', 'No', '0', '0', '0', '0',");
                m_Query.AppendLine("		'Si', 'No', '', '', '', '', '',");
                m_Query.AppendLine("		'', '', '', '', '', '',");
                m_Query.AppendLine("		0, 0, 0, 0, 0);");
                m_Query.AppendLine("	END");

                // @Field is declared once and reassigned with SET; declaring it again in the same
                // batch would be an error.
                m_Query.AppendLine("	SET @Field = 'RegimenFiscalReceptor';");
                m_Query.AppendLine("	IF NOT EXISTS (SELECT ID_CVE02 FROM dbDOC_CVE02 WHERE PLANTILLA = @CveDoc AND NOMBRE = @Field)");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		INSERT INTO dbDOC_CVE02");
                m_Query.AppendLine("		(CVE_DOC, PLANTILLA, CLAVE, NOMBRE, NOM_COL, TIPO_SEC, COORD_X, COORD_Y, IDX_TAB, WIDTH,");
                m_Query.AppendLine("		LLAVE, PASSWORD, OCULTO, SOLOLECTURA, O_CLAVE, UNICO, CMPBASE, REL_DEF,");
                m_Query.AppendLine("		ACTUALIZACHECKA, FUNCIONAUTOMATICA, CMP_PADRE, CMP_FILTRO, CMP_BINDING, WEBSERVICE, DOCUMENTACION,");
                m_Query.AppendLine("		VALIDACIONESP, FUNCIONESP, DEFVALUE, DISPLAYFORMAT, FUNCTIONINPARAMETERS, FUNCTIONOUTPARAMETERS,");
                m_Query.AppendLine("		PAGE_INDEX, ENVIRONMENTVARIABLE, C_CLAVE, TAB_BNG, TABPASSWORD)");
                m_Query.AppendLine("		VALUES");
                m_Query.AppendLine("		(@CveDoc, @CveDoc, 'RegimenFiscalReceptor', @Field, @Field, 'E', 5, 360, 390, 112,");
                m_Query.AppendLine("		'No', 'No', 'No', 'No', '0', '0', '0', '0',");
                m_Query.AppendLine("		'Si', 'No', '', '', '', '', '',");
                m_Query.AppendLine("		'', '', '', '', '', '',");
                m_Query.AppendLine("		0, 0, 0, 0, 0);");
                m_Query.AppendLine("	END");

                m_Query.AppendLine("	SET @Field = 'FechaFacturacion';");
                m_Query.AppendLine("	IF NOT EXISTS (SELECT ID_DATO01 FROM dbDOC_GRL01 WHERE PLANTILLA = @CveDoc AND NOMBRE = @Field)");
                m_Query.AppendLine("	BEGIN");
                m_Query.AppendLine("		INSERT INTO dbDOC_GRL01");
                m_Query.AppendLine("			(CVE_DOC, PLANTILLA, DATO_GEN, NOMBRE, NOM_COL, TIPO_SEC, COORD_X, COORD_Y, IDX_TAB, WIDTH,");
                m_Query.AppendLine("			LLAVE, OCULTO, SOLOLECTURA, UNICO, CMPBASE, REL_DEF,");
                m_Query.AppendLine("			ACTUALIZACHECKA, FUNCIONAUTOMATICA, CMP_PADRE, CMP_FILTRO, CMP_BINDING, DOCUMENTACION,");
                m_Query.AppendLine("			VALIDACIONESP, FUNCIONESP, DEFVALUE, DISPLAYFORMAT, FUNCTIONINPARAMETERS, FUNCTIONOUTPARAMETERS,");
                m_Query.AppendLine("			PAGE_INDEX, ENVIRONMENTVARIABLE, TAB_BNG, F_OBS, C_DATO, O_DATO, LONGITUD, MULTIPLE)");
                m_Query.AppendLine("		VALUES");
                m_Query.AppendLine("			(@CveDoc, @CveDoc, 'FechaFacturacion', @Field, @Field, 'E', 5, 360, 390, 112,");
                m_Query.AppendLine("			'No', 'No', 'No', '0', '0', '0',");
                m_Query.AppendLine("			'Si', 'No', '', '', '', '',");
                m_Query.AppendLine("			'', '', '', '', '', '',");
                m_Query.AppendLine("			0, 0, 0, 1, 0, 0, 300, 0);");
                m_Query.AppendLine("	END");

                m_Query.AppendLine("END");

                // Runs the batch through ExecuteDatatable, on the same system connection with 900
                // as the last argument.
                SqlHelper.ExecuteDatatable(m_Query.ToString(), CONFIG.SystemConnectionString, 900);
            }
            catch (Exception ex)
            {
                // The message prefix here is "AgregarColumnasEmpleados: ", not the method name,
                // and the original exception is kept as the inner one.
                throw new Exception("AgregarColumnasEmpleados: " + ex.Message, ex);
            }
        }
    }
}
