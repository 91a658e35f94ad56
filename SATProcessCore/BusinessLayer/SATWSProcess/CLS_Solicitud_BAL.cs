/*
 * Business logic for SAT download requests: it defines the eBook template that stores them, saves
 * and queries them through CLS_Solicitud_DAL, and drives metadata requests through sending,
 * repeated verification, package download, import and daily-summary checks. StartDescargaMetadatos
 * is the main metadata path. It loads configuration, then VerificacionMetadatos calls
 * ExecuteVerificacionMetadatos and Download_Metadatos in that order, and over-limit or expired
 * requests are split into child requests that share one in-memory list. StartConteoComprobantes
 * and DescargarMetadatos turn counted metadata into one or more CFDI requests, split by date range
 * when the total passes _LimiteCFDIsSAT. RetrySatRequest restores stopped requests and can
 * reactivate their user request, and the status helpers map status names to display groups.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System;
using System.Collections.Generic;
using SATProcessCore.EntityObjects.SATWSProcess;
using System.Data;
using SATProcessCore.EntityObjects.Permissions;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using SATProcessCore.Global;
using SATProcessCore.EntityObjects.Enums;
using System.Linq;
using System.Threading;
using ConnectorSATCore.EntityObjects.Interfaces;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.DataLayer.SATWSProcess;
using static SATProcessCore.DataLayer.SATWSProcess.CLS_SatCfdiDiario_DAL;
using System.Reflection;
using System.IO;
using System.Security.Permissions;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.Historics;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATWSProcess;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using CoreFoundation = LORVAVEX.MINETRA.CoreFoundation;
using PROCNASA = LORVAVEX.PROCNASA;
using Status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Each instance wraps one CLS_Solicitud_DAL bound to the connection string given at
    /// construction. Progress on a request is written back through Save after each state change, so
    /// the stored row follows the in-memory object step by step. Configuration is loaded lazily by
    /// StartDescargaMetadatos and kept in fields for the verification loop.
    /// </summary>
    public class CLS_Solicitud_BAL
    {
        /// <summary>
        /// Reads and writes the data layer's connection string directly. Setting it does not change
        /// _ConnectionString, which keeps the constructor value, so SendAlert,
        /// SendAlertStopRequest, the download-record lookup in Download_Metadatos and
        /// CreateStoredProcedure keep using the original database after this property is changed.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return SolicitudDAL.ConnectionString;
            }
            set
            {
                SolicitudDAL.ConnectionString = value;
            }
        }
        
        /// <summary>
        /// Only Download_Metadatos passes this value on, to CLS_EnvioSolicitudUsuario. Other paths
        /// that build that class pass an empty central string.
        /// </summary>
        public string ConnectionStringCentral
        {
            get { return _ConnectionStringCentral; }
            set { _ConnectionStringCentral = value; }
        }


        /// <summary>
        /// Passed to CLS_AnalisisMetadatos in ExecuteVerificacionMetadatos. Download_Metadatos and
        /// DescargarMetadatos give their CLS_EnvioSolicitudUsuario the application base directory
        /// instead.
        /// </summary>
        public string ExecutionPath { get; set; }
        
        /// <summary>
        /// Set once by the constructor, either to the argument or to the global system connection
        /// string, and used where the code bypasses the ConnectionString property.
        /// </summary>
        private string _ConnectionString = "";

        /// <summary>
        /// Every query and write in this class goes through this one data-layer instance. Its
        /// connection string is what the ConnectionString property exposes.
        /// </summary>
        private SATProcessCore.DataLayer.SATWSProcess.CLS_Solicitud_DAL SolicitudDAL;
        private string _ConnectionStringCentral = "";
        /// <summary>
        /// Permission lookup created with the factory's default source. getSolicitudMultiEmpresa
        /// and GetProjectInfo use it, while the static getConneccion asks the factory for a
        /// separate instance backed by the File source.
        /// </summary>
        private SATProcessCore.DataLayer.Permissions.IPermissions permission;
        /// <summary>
        /// Both fields stay null until StartDescargaMetadatos runs. ConfigurationInfo supplies
        /// ExpirationHours to the verification loop when a project has no download parameters.
        /// </summary>
        private CLS_Configuration_BAL ConfigurationBAL;
        private CLS_Configuration_Info ConfigurationInfo;

        /// <summary>
        /// A null, empty or whitespace argument falls back to the global system connection string,
        /// so new CLS_Solicitud_BAL() always targets the system database. The data layer and the
        /// permission instance are created here and reused for the object's lifetime.
        /// </summary>
        public CLS_Solicitud_BAL(string ConnectionString = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                _ConnectionString = ConnectionString;
            }
            else
            {
                _ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
            SolicitudDAL = new DataLayer.SATWSProcess.CLS_Solicitud_DAL(_ConnectionString);
            permission = BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
        }

        public const string TemplateVersion = "1.0.1.5"; // solo modificar cuando se añadan campos mas no se remuevan
        /// <summary>
        /// Used as the book name, its description and its header table name. The detail table gets
        /// the "DET" suffix, giving SATProcessRequestDET, and Save passes this same name to
        /// UpdateNumDocByTableName.
        /// </summary>
        public const string BookName = "SATProcessRequest";

        /// <summary>
        /// Combines a book description marked External with a template whose version is
        /// TemplateVersion and whose fields come from GetTemplateFields. The caller's assembly name
        /// is passed through to CLS_BookStructure unchanged.
        /// </summary>
        public LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                var BookInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo()
                {
                    Name = BookName,
                    Description = BookName,
                    HeaderTableName = BookName,
                    DetailTableName = BookName + "DET",
                    Status = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo.eStatus.External
                };
                var TemplateInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template();
                TemplateInfo.Version = TemplateVersion;
                TemplateInfo.Description = BookName;
                TemplateInfo.Fields = GetTemplateFields();
                return new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(AssemblyName, BookInfo, BookName, TemplateInfo);
            }
            catch (Exception ex)
            {
                // Errors are rethrown as a plain Exception whose message starts with the method
                // name. The inner exception is not attached, so callers get only the text. The
                // other wrappers in this class follow the same pattern with their own prefixes.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds the header-section ('E') fields of the request form, in display order. Each entry
        /// sets the field type (FECHA, TEXTO, NUMERO or SINO), a column name, a caption, a fixed X
        /// of 5, a growing Y position and a tab index. New fields are appended at the end,
        /// consistent with the note on TemplateVersion.
        /// </summary>
        public LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Template_Field_Collection GetTemplateFields()
        {
            var Fields = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Template_Field_Collection();
            var FieldInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "FECHA";
            FieldInfo.FieldName = "FechaSolicitud";
            FieldInfo.Description = "Fecha Solicitud";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 5;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 4;
            Fields.Add(FieldInfo);

            // Vertical spacing is 20 units for the first block (5, 25, 45 …), then 21 from
            // ImportClients onward (256, 277, 298 …), then 30 from IdSolicitudUsuario on (510,
            // 540, 570 …).
            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "FECHA";
            FieldInfo.FieldName = "FechaInicial";
            FieldInfo.Description = "Fecha Inicial";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 25;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 8;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "FECHA";
            FieldInfo.FieldName = "FechaFinal";
            FieldInfo.Description = "Fecha Final";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 45;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 12;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "RFCSolicitante";
            FieldInfo.Description = "RFC Solicitante";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 65;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 16;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "RFCEmisor";
            FieldInfo.Description = "RFC Emisor";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 85;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 20;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "RFCReceptor";
            FieldInfo.Description = "RFC Receptor";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 105;
            FieldInfo.Width = 250;
            FieldInfo.TabIndex = 24;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "TipoSolicitud";
            FieldInfo.Description = "Tipo de Solicitud";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 125;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 28;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "IdSolicitud";
            FieldInfo.Description = "Id Solicitud";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 145;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 32;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "CodEstatus";
            FieldInfo.Description = "Estatus";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 165;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 36;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "Mensaje";
            FieldInfo.Description = "Mensaje";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 185;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 40;
            // Length 1000 matches the PROCNASA.Funciones.StringLimit(…, 1000) calls that cut every
            // message written to Mensaje in this class.
            FieldInfo.Length = 1000;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "NUMERO";
            FieldInfo.FieldName = "EstatusAuditaNET";
            FieldInfo.Description = "Estatus AuditaNET";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 215;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 44;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "NUMERO";
            FieldInfo.FieldName = "NumVerificaciones";
            FieldInfo.Description = "Número de Verificaciones";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 235;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 48;
            Fields.Add(FieldInfo);

            // The SINO fields hold yes/no flags for a request: which catalogs to register on
            // import, whether to overwrite or keep files, whether to show a report, and whether
            // the request came from web scraping or a metadata split.
            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "ImportClients";
            FieldInfo.Description = "Alta de Clientes";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 256;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 52;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "ImportEmployes";
            FieldInfo.Description = "Alta de Trabajadores";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 277;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 54;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "ImportProducts";
            FieldInfo.Description = "Alta de Productos";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 298;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 56;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "ImportSuppliers";
            FieldInfo.Description = "Alta de Proovedores";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 319;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 60;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "ImportEmployesProduct";
            FieldInfo.Description = "Alta de Productos Trabajador";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 340;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 64;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "ImportSuplierProduct";
            FieldInfo.Description = "Alta de Productos Proovedor";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 361;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 68;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "Overwrite";
            FieldInfo.Description = "Sobrescribir Comprobantes Existentes";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 382;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 72;
            Fields.Add(FieldInfo);
            
            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "KeepFiles";
            FieldInfo.Description = "Mantener XML Descargados";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 403;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 76;
            Fields.Add(FieldInfo);


            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "NUMERO";
            FieldInfo.FieldName = "NumeroCFDIs";
            FieldInfo.Description = "Numero CFDIs";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 424;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 80;
            Fields.Add(FieldInfo);

            
            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "NUMERO";
            FieldInfo.FieldName = "PrioridadEnCola";
            FieldInfo.Description = "Prioridad en Cola";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 464;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 84;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "VerReporte";
            FieldInfo.Description = "Ver Reporte";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 485;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 88;
            Fields.Add(FieldInfo);

            // Same properties as the blocks above, set through an object initializer. No Length is
            // given, so whatever default the template field class uses applies.
            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields
            {
                SectionType = 'E',
                FieldType = "TEXTO",
                FieldName = "IdSolicitudUsuario",
                Description = "IdSolicitudUsuario",
                Coord_X = 5,
                Coord_Y = 510,
                Width = 112,
                TabIndex = 95
            };
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields
            {
                SectionType = 'E',
                FieldType = "TEXTO",
                FieldName = "Padre",
                Description = "Padre",
                Coord_X = 5,
                Coord_Y = 540,
                Width = 112,
                TabIndex = 105
            };
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields
            {
                SectionType = 'E',
                FieldType = "NUMERO",
                FieldName = "NivelDivision",
                Description = "NivelDivision",
                Coord_X = 5,
                Coord_Y = 570,
                Width = 112,
                TabIndex = 115
            };
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "ByWebScraping";
            FieldInfo.Description = "Descargado por Web Scraping";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 600;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 115;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "SINO";
            FieldInfo.FieldName = "SplitByMetadata";
            FieldInfo.Description = "Dividido mediante metadatos";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 630;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 125;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "NUMERO";
            FieldInfo.FieldName = "DownloadMethod";
            FieldInfo.Description = "Metodo de descarga";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 660;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 135;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "NUMERO";
            FieldInfo.FieldName = "DownloadType";
            FieldInfo.Description = "Tipo de descarga";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 690;
            FieldInfo.Width = 112;
            FieldInfo.TabIndex = 145;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "ImportationPercentage";
            FieldInfo.Description = "Porcentaje de importacion";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 720;
            FieldInfo.Width = 112;
            // The four text fields from ImportationPercentage to DownloadedMetadata are capped at
            // 128 characters.
            FieldInfo.Length = 128;
            FieldInfo.TabIndex = 155;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "InvoicesVsMetadataValidation";
            FieldInfo.Description = "Validacion de Facturas VS Metadatos";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 750;
            FieldInfo.Width = 112;
            FieldInfo.Length = 128;
            FieldInfo.TabIndex = 165;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "DownloadedInvoices";
            FieldInfo.Description = "Facturas descargadas";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 780;
            FieldInfo.Width = 112;
            FieldInfo.Length = 128;
            FieldInfo.TabIndex = 175;
            Fields.Add(FieldInfo);

            FieldInfo = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            FieldInfo.SectionType = 'E';
            FieldInfo.FieldType = "TEXTO";
            FieldInfo.FieldName = "DownloadedMetadata";
            FieldInfo.Description = "Metadatos descargados";
            FieldInfo.Coord_X = 5;
            FieldInfo.Coord_Y = 810;
            FieldInfo.Width = 112;
            FieldInfo.Length = 128;
            FieldInfo.TabIndex = 185;
            Fields.Add(FieldInfo);

            // The collection is returned in insertion order. Coordinates and tab indexes are set
            // explicitly for each field rather than derived from that order.
            return Fields;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b. A null input returns null, and the concatenation then yields an empty
        /// literal ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// The loop retries forever on a timeout, waiting 5 seconds first, and any other error is
        /// rethrown to the caller. A timeout that keeps happening therefore blocks the calling
        /// thread indefinitely.
        /// </summary>
        public int Save(CLS_SolicitudInfo SolicitudInfo)
        {
            while (true)
            {
                try
                {
                    // A null request returns 0 without touching the database or entering the retry
                    // logic.
                    if (SolicitudInfo == null)
                        return 0;
                    int NumDoc = 0;
                    // Id 0 means a new row and goes to Insert, which yields the document number.
                    // Otherwise Update must touch at least one row for NumDoc to become the
                    // existing Id. If it touches none, NumDoc stays 0 and the num_doc refresh
                    // below is skipped, so Save returns 0.
                    if (SolicitudInfo.Id == 0)
                        NumDoc = SolicitudDAL.Insert(SolicitudInfo);
                    else
                        NumDoc = (SolicitudDAL.Update(SolicitudInfo) > 0 ? SolicitudInfo.Id : 0);

                    string Condicion = string.Empty;
                    // Without a SAT IdSolicitud, the row is found by request date, range dates,
                    // request type and user request id. Dates are formatted to whole seconds, so
                    // 10:15:30.750 matches as '…10:15:30'. Each line but the last ends in AND,
                    // which joins the predicates.
                    if (string.IsNullOrWhiteSpace(SolicitudInfo.IdSolicitud))
                    {
                        var sb = new System.Text.StringBuilder();
                        sb.AppendLine(string.Format("{0} = '{1:yyyy-MM-dd HH:mm:ss}' AND", "FechaSolicitud", SolicitudInfo.FechaSolicitud));
                        sb.AppendLine(string.Format("{0} = '{1:yyyy-MM-dd HH:mm:ss}' AND", "FechaInicial", SolicitudInfo.FechaInicial));
                        sb.AppendLine(string.Format("{0} = '{1:yyyy-MM-dd HH:mm:ss}' AND", "FechaFinal", SolicitudInfo.FechaFinal));
                        sb.AppendLine("TipoSolicitud = '" + EscapeSqlValue(SolicitudInfo.TipoSolicitud) + "' AND");
                        sb.AppendLine("IdSolicitudUsuario = '" + EscapeSqlValue(SolicitudInfo.IdSolicitudUsuario) + "'");
                        Condicion = sb.ToString();
                    }
                    else
                    {
                        // Once the SAT id is known, it alone identifies the row, so the date
                        // fields may change between saves without breaking the match.
                        Condicion = "IdSolicitud = '" + EscapeSqlValue(SolicitudInfo.IdSolicitud) + "'";
                    }
                    // The value returned to callers is the number from UpdateNumDocByTableName for
                    // the matched row, not the Insert/Update result. Callers such as
                    // StartDescargaMetadatos store it as the request's Id.
                    var _num_doc = NumDoc > 0 ? SolicitudDAL.SQLFunctions.UpdateNumDocByTableName(BookName, Condicion) : 0;
                    return _num_doc;
                }
                catch (Exception ex)
                {
                    // Timeouts are recognized from the exception message text only. A match reruns
                    // the whole body from the null check, including Insert or Update, after the
                    // pause.
                    if (SolicitudDAL.SQLFunctions.IsATimeOut(ex.Message))
                    {
                        System.Threading.Thread.Sleep(5000);
                        continue;
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Obtiene el numero de solicitudes del mes y el año para poder graficar
        /// </summary>
        public DataTable getEstatus(int anio, int numbermonth, string builderconnection)
        {
            try
            {
                DataTable dtSolicitud = new DataTable();
                // Builds the full calendar month: the first day and the last day from DaysInMonth,
                // both at 00:00. For February in a leap year the end is the 29th. A month outside
                // 1–12 throws in the DateTime constructor, and the wrapper turns that into a
                // "getEstatus:" message.
                DateTime fechaini = new DateTime(anio, numbermonth, 1);
                DateTime fechafin = new DateTime(anio, numbermonth, System.DateTime.DaysInMonth(anio, numbermonth));
                return SolicitudDAL.getEstatus(fechaini, fechafin, builderconnection);
            }
            catch (Exception ex)
            {
                throw new Exception("getEstatus:" + ex.Message);
            }
        }


        public DataTable getEstatusbyFechas(DateTime fechainicial, DateTime fechafinal, string builderconnection)
        {
            try
            {
                // Convert.ToDateTime on a DateTime returns the same value, so the dates reach the
                // data layer unchanged.
                DateTime fini = Convert.ToDateTime(fechainicial);
                DateTime ffin = Convert.ToDateTime(fechafinal);
                DataTable dtSolicitud = new DataTable();
                return SolicitudDAL.getEstatusbyfechas(fini, ffin, builderconnection);
            }
            catch (Exception ex)
            {
                throw new Exception("getEstatusbyFechas:" + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene el numero de solicitudes del mes y el año para poder graficar
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudMultiEmpresa(int anio, int numbermonth, int projectID)
        {
            try
            {
                string builderconnection = string.Empty;
                // The project comes from the instance-level permission object. A missing project
                // makes the property access throw, which is reported with the
                // "getSolicitudMultiEmpresa:" prefix.
                Project project = permission.GetProjectById(projectID);
                builderconnection = project.EbookConnectionString;
                return SolicitudDAL.getSolicitudMultiEmpresa(anio, numbermonth, builderconnection);
            }
            catch (Exception ex)
            {
                throw new Exception("getSolicitudMultiEmpresa:" + ex.Message);
            }
        }

        public string GetProjectInfo(int id)
        {
            try
            {
                string builderconnection = permission.GetProjectById(id).EbookConnectionString;

                CLS_CompaniaInfo companiaInfo;
                {
                    var dala_ = new CLS_CompaniaBAL()
                    {
                        ConnectionString = builderconnection
                    };
                    companiaInfo = dala_.GetCompaniaInfo();
                }
                // The legal name (RazonSocial) is preferred, and the trade name is used only when
                // it is null or empty. SendAlert applies the opposite preference.
                if (!string.IsNullOrEmpty(companiaInfo.RazonSocial))
                    return companiaInfo.RazonSocial;
                else
                    return companiaInfo.NombreComercial;
            }
            catch (Exception ex)
            {
                throw new Exception("GetProjectInfo: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene solicitudes multiempresa vía ID interno
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudMultiEmpresabyID(string idGenerico, int projectID)
        {
            try
            {
                // The project's eBook connection is resolved through getConneccion, meaning the
                // File permission source, not the instance's permission object.
                return SolicitudDAL.getSolicitudMultiEmpresabyID(idGenerico, getConneccion(projectID));
            }
            catch (Exception ex)
            {
                throw new Exception("getSolicitudMultiEmpresabyID:" + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene solicitudes multiempresa vía ID interno
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudMultiEmpresabyIdsGenerico(string idGenerico, int projectID)
        {
            try
            {
                return SolicitudDAL.getSolicitudMultiEmpresabyIdsGenerico(idGenerico, getConneccion(projectID));
            }
            catch (Exception ex)
            {
                throw new Exception("getSolicitudMultiEmpresabyID:" + ex.Message);
            }
        }


        /// <summary>
        /// Obtiene una solicitud usuario via ID INTERNO
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudUsuario(string idGenerico)
        {
            try
            {
                return SolicitudDAL.getSolicitudUsuario(idGenerico);
            }
            catch (Exception ex)
            {
                throw new Exception("getSolicitudUsuario:" + ex.Message);
            }
        }

        public CLS_SolicitudInfo getSolicitudInfobyID(string idGenerico)
        {
            try
            {
                return SolicitudDAL.getSolicitudInfobyID(idGenerico);
            }
            catch (Exception ex)
            {
                throw new Exception("getSolicitudInfobyID:" + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene las solicitudes de tipo Metadatos
        /// </summary>
        /// <param name="userRequestGuid">id de solicitud de usuario a consultar, vacio = todas</param>
        public List<CLS_SolicitudInfo> GetMetadataRequests(string userRequestGuid)
        {
            // Unlike its neighbours, this call is not wrapped, so data-layer exceptions reach the
            // caller with their original type.
            return SolicitudDAL.GetMetadataRequests(userRequestGuid);
        }

        /// <summary>
        /// Obtiene una solicitud usuario vía ID INTERNO, filtra por proyecto.
        /// </summary>
        public CLS_SolicitudInfo getSolicitudInfobyIDandProject(string idGenerico, int IdProject)
        {
            try
            {
                return SolicitudDAL.getSolicitudInfobyIDandProject(idGenerico, getConneccion(IdProject));
            }
            catch (Exception ex)
            {
                throw new Exception("getSolicitudInfobyIDandProject:" + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene la cadena de conexion manejada por el usuario
        /// </summary>
        public static string getConneccion(int projectID)
        {
            // Shorthand for the overload below with eSourceData.File.
            return getConneccion(projectID, SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.eSourceData.File);
        }

        /// <summary>
        /// Obtiene la cadena de conexion manejada por el usuario
        /// </summary>
        public static string getConneccion(int projectID, SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.eSourceData sourceData)
        {
            // A fresh permission instance is requested on each call for the given source. A
            // project id not found there fails when EbookConnectionString is read.
            return SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(sourceData).GetProjectById(projectID).EbookConnectionString;
        }




        public DataTable VerificarAuditaNet(DataTable dt)
        {

            // Returns the table it receives without reading or changing it.
            return dt;
        }

        /// <summary>
        /// Sumar el estatus de las solicitudes
        /// </summary>
        public int verificarauditaNET(int projectID)
        {
            int _pendientes = 0;
            // The project id is handed to the data layer, and its count is returned as is.
            _pendientes = SolicitudDAL.verificarAuditaNet(projectID);
            return _pendientes;
        }

        public CLS_SolicitudInfo GetEntityObject(long Id)
        {
            try
            {
                // The overloads below differ only in lookup key: row id, SAT id string, document
                // number with an explicit connection, or an existing DataRow. Each reports
                // failures with the "GetEntityObject:" prefix.
                return SolicitudDAL.GetEntityObject(Id);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public CLS_SolicitudInfo GetEntityObjectId(string IdSolicitud)
        {
            try
            {
                return SolicitudDAL.GetEntityObjectId(IdSolicitud);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public CLS_SolicitudInfo GetEntityObject(int num_doc, string _ConnectionStr)
        {
            try
            {
                return SolicitudDAL.GetEntityObject(num_doc, _ConnectionStr);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public CLS_SolicitudInfo GetEntityObject(DataRow Row)
        {
            try
            {
                return SolicitudDAL.GetEntityObject(Row);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public List<CLS_SolicitudInfo> GetEntityObjectByEstatus(int[] Estatus)
        {
            try
            {
                // The status values are passed as integers, so a caller using the Status enum must
                // cast each member.
                return SolicitudDAL.GetEntityObjectByEstatus(Estatus);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public List<CLS_SolicitudInfo02> GetEntityObjectByEstatus02(int[] Estatus)
        {
            try
            {
                return SolicitudDAL.GetEntityObjectByEstatus02(Estatus);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }


        public List<CLS_SolicitudInfo> GetEntityObjectByRank(DateTime FechaInicial, DateTime FechaFinal)
        {
            try
            {
                return SolicitudDAL.GetEntityObjectByRank(FechaInicial, FechaFinal);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public int SetPriority(CLS_SolicitudInfo _SolicitudInfo)
        {
            try
            {
                // Returns whatever count the data layer reports. RemovePriority below reports its
                // failures with the "SetPriority:" prefix.
                return SolicitudDAL.SetPriority(_SolicitudInfo);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("SetPriority: {0}", ex.Message));
            }
        }

        public void RemovePriority(int Num_Doc)
        {
            try
            {
                SolicitudDAL.RemovePriority(Num_Doc);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("SetPriority: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Verificar existencia de la solicitud en la Base de AuditaNet
        /// </summary>
        public int SolicitudExist(CLS_SolicitudInfo WSSolicitudInfo)
        {
            return SolicitudDAL.SolicitudExist(WSSolicitudInfo);
        }

        /// <summary>
        /// Obtiene el estatus de la solicitud
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudInfo()
        {
            return SolicitudDAL.GetSolicitudInfo();
        }

        /// <summary>
        /// Obtiene el estatus de la solicitud
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudes(int projectId, string centralConnectionString)
        {
            return SolicitudDAL.GetSolicitudes(projectId, centralConnectionString);
        }

        /// <summary>
        /// Obtiene el estatus de la solicitud
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesSinIdSolicitud()
        {
            return SolicitudDAL.GetSolicitudesSinIdSolicitud();
        }

        public void UpdateStatusToFinished()
        {
            SolicitudDAL.UpdateStatusToFinished();
        }

        /// <summary>
        /// Obtiene el estatus de la solicitud
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesByEstatusProcesando(string IdInterno)
        {
            return SolicitudDAL.GetSolicitudesByEstatusProcesando(IdInterno);
        }

        public List<CLS_SolicitudInfo> GetSolicitudesByProject(int ProjectId, string ConnectionString)
        {
            return SolicitudDAL.GetSolicitudesByProject(ProjectId,ConnectionString);
        }

        /// <summary>
        /// Solicitudes SAT por RangoMaximo de Solicitudes
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesSATByIdInterno(String IdInterno)
        {
            return SolicitudDAL.GetSolicitudesSATByIdInterno(IdInterno);
        }

        /// <summary>
        /// Verifica numero de solicitudes hechas por Web Service
        /// </summary>
        public List<CLS_SolicitudInfo> GetCantidadSolicitudes(string idSolicitudUsuario)
        {
            return SolicitudDAL.GetCantidadIntentos(idSolicitudUsuario);
        }

        /// <summary>
        /// Verifica que la solicitud haya terminado
        /// </summary>
        public int GetSolicitudesNoFinalizadas(string idSolicitudUsuario)
        {
            return SolicitudDAL.GetSolicitudesNoFinalizadas(idSolicitudUsuario);
        }

        /// <summary>
        /// Obtenemos el listado de solicitudes de SAT por empresa.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudSATByIdUsuario(int IdProject, string ConnectionString)
        {
            return SolicitudDAL.GetSolicitudSATByIdUsuario(IdProject, ConnectionString);
        }

        /// <summary>
        /// Descarga de Metadatos
        /// </summary>
        public int StartDescargaMetadatos(CLS_SolicitudUsuario_Info SolicitudUsuario, Progreso progreso = null)
        {
            try
            {
                // The configuration object is created once and reused, but the file is read again
                // on every call, so configuration edits take effect on the next metadata run.
                if (ConfigurationBAL == null)
                {
                    ConfigurationBAL = new CLS_Configuration_BAL();
                }
                // ExecuteVerificacionMetadatos reads ConfigurationInfo.ExpirationHours for
                // projects without download parameters, so this load must happen before
                // VerificacionMetadatos runs.
                ConfigurationInfo = ConfigurationBAL.LoadFromFile();
                MetadataStatus metadataStatus = new MetadataStatus();
                Funciones.Log("==================================DESCARGANDO METADATOS=============================", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                Funciones.Log($"Solicitud: {SolicitudUsuario.Id} | ProjectId: {SolicitudUsuario.IdProject} | Tipo: {SolicitudUsuario.TipoSolicitud}", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                var ListSolicitudesSAT = new List<CLS_SolicitudInfo>();
                var companiaInfo = new CLS_CompaniaBAL()
                {
                    ConnectionString = ConnectionString
                }.GetCompaniaInfo();
                // The company RFC is the requesting RFC and the emitter or receiver filter for
                // every metadata request, so the run stops here without it.
                if (companiaInfo == null)
                {
                    throw new Exception("No se encontraron datos de la Compania");
                }

                List<CLS_SolicitudInfo> Metadatos = GetMetadataRequests(SolicitudUsuario.IdInterno);
                // With no stored metadata requests for this user request, one is built for the
                // full user range, saved, and verified right away.
                if (Metadatos == null || Metadatos.Count <= 0)
                {
                    var SolicitudSAT = new CLS_SolicitudInfo();
                    SolicitudSAT = BuildSolicitudSAT(SolicitudUsuario, companiaInfo.Rfc, "Metadatos");
                    SolicitudSAT.ProjectId = SolicitudUsuario.IdProject;
                    // The value Save returns becomes the request's Id, which is how later saves
                    // and list lookups by Id find it again.
                    SolicitudSAT.Id = Save(SolicitudSAT);
                    ListSolicitudesSAT.Add(SolicitudSAT);
                    VerificacionMetadatos(ListSolicitudesSAT, companiaInfo.Rfc, SolicitudUsuario, progreso);
                }
                else
                {
                    foreach (CLS_SolicitudInfo metadatasat in Metadatos)
                    {
                        metadatasat.ProjectId = SolicitudUsuario.IdProject;
                        // Finalized requests join the list already marked Processed and are not
                        // verified again here.
                        if (metadatasat.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado)
                        {
                            metadatasat.Processed = true;
                            ListSolicitudesSAT.Add(metadatasat);
                        }
                        else
                        {
                            // The request is appended before verification, so each
                            // VerificacionMetadatos call receives every request gathered so far,
                            // including finalized ones and those handled in earlier iterations.
                            ListSolicitudesSAT.Add(metadatasat);
                            // A status file for this user request restores the per-request
                            // progress flags saved by an earlier run before verification starts.
                            if (metadataStatus.ExistFile(SolicitudUsuario.IdInterno))
                            {
                                metadataStatus.RestoreStatus(SolicitudUsuario.IdInterno, ListSolicitudesSAT);
                            }
                            VerificacionMetadatos(ListSolicitudesSAT, companiaInfo.Rfc, SolicitudUsuario, progreso);
                        }
                    }
                }

                // The old status file is deleted first, then a status is written for each request
                // in the final list, so the file reflects only this run.
                if (metadataStatus.ExistFile(SolicitudUsuario.IdInterno))
                {
                    metadataStatus.DropFile(SolicitudUsuario.IdInterno);
                }
                foreach (CLS_SolicitudInfo updateRequestSAT in ListSolicitudesSAT)
                {
                    MetadataStatus metadata = new MetadataStatus()
                    {
                        IDRequest = updateRequestSAT.IdSolicitud,
                        Total = updateRequestSAT.NumeroCFDIs,
                        Sent = updateRequestSAT.Sent,
                        Verified = updateRequestSAT.Verified,
                        Downloaded = updateRequestSAT.Downloaded,
                        Imported = updateRequestSAT.Imported,
                        Processed = updateRequestSAT.Processed,
                        IsValid = updateRequestSAT.IsValid
                    };
                    metadataStatus.WriteStatus(updateRequestSAT, metadata);
                }

                // The result is the sum of NumeroCFDIs over all requests in the list, including
                // requests created during verification or splitting. For example, 1200 and 800
                // give 2000.
                return ListSolicitudesSAT.Sum(x => x.NumeroCFDIs);
            }
            catch (Exception ex)
            {
                // The error goes to the project-specific log before being rethrown with the
                // "DescargarMetadatos:" prefix, which is the same log name DescargarMetadatos
                // uses.
                Funciones.Log("ERROR: " + ex.Message, $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                throw new Exception("DescargarMetadatos: " + ex.Message);
            }
        }
        
        private void ExecuteVerificacionMetadatos(CLS_SolicitudInfo SolicitudInfo,string RFC)
        {
            // Wraps a single request in a list so it runs through the same verification loop. The
            // split path uses this to verify one new child request.
            var Solicitudes = new List<CLS_SolicitudInfo>();
            Solicitudes.Add(SolicitudInfo);
            ExecuteVerificacionMetadatos(Solicitudes,RFC);
        }

        /// <summary>
        /// Ejecuta la verificacion de Metadatos
        /// </summary>
        private void ExecuteVerificacionMetadatos(List<CLS_SolicitudInfo> ListSolicitudInfo,string RFC)
        {
            try
            {
                // One verification store and one metadata analyzer are shared by all requests in
                // the list. The analyzer sends and verifies requests, and the store records each
                // verification result.
                CLS_Verificacion_BAL VerificacionBAL = new CLS_Verificacion_BAL(ConnectionString)
                {
                    ConnectionString = ConnectionString
                };
                CLS_AnalisisMetadatos AnalisisMetadatos = new CLS_AnalisisMetadatos(ConnectionString)
                {
                    ConnectionString = ConnectionString,
                    ExecutionPath = ExecutionPath
                };
                var ListSAT = new List<CLS_SolicitudInfo>();
                // The loop walks a copy because ExecuteDividirSolicitudSAT adds to and removes
                // from ListSolicitudInfo during iteration. Enumerating the original list while it
                // changes would throw InvalidOperationException.
                ListSolicitudInfo.ForEach(x => ListSAT.Add(x));
                // counter is incremented for each request handled, including skipped ones. It
                // reaches LastIndex only on the last request of the snapshot, which is the one
                // case where the split path verifies the new child requests.
                var LastIndex = ListSAT.Count - 1;
                int counter = 0;
                foreach (CLS_SolicitudInfo iSolicitud in ListSAT)
                {



                    try
                    {
                        
                        // The verification limit comes from the project's download parameters when
                        // present, otherwise from the MaxIntentsMetadata setting. The same
                        // parameters choose the expiry hours below.
                        IAutomaticDownloadParamsInfo DownloadParams = CLS_ServiceSettings.DownloadParametersByProjectId(iSolicitud.ProjectId);
                        int MaxVerifications = DownloadParams != null ? DownloadParams.TotalDeVerificaciones : Properties.Settings.Default.MaxIntentsMetadata;
                        // When no verification has been stored yet, an empty record is used so the
                        // status checks in the polling loop have an object to read.
                        CLS_VerificacionInfo verificacionInfo = VerificacionBAL.GetVerificacionbyIdSolicitudSAT(iSolicitud.IdSolicitud);
                        if (verificacionInfo == null)
                        {
                            verificacionInfo = new CLS_VerificacionInfo();
                        }
                        // A request already in Terminada status only gets its Sent and Verified
                        // flags set. Nothing is sent or polled for it.
                        if (iSolicitud.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada)
                        {
                            iSolicitud.Sent = true;
                            iSolicitud.Verified = true;
                            counter++;
                            continue;
                        }
                        else if (iSolicitud.NumVerificaciones >= MaxVerifications)
                        {
                            iSolicitud.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido;
                            iSolicitud.Mensaje = "Solicitud Detenida por maximo de reintentos";
                            Save(iSolicitud);

                            CLS_SolicitudUsuario_BAL SolicitudUsuarioBAL = CLS_ServiceSettings.ProjectsMonitored[iSolicitud.ProjectId].CentralSolicitudUsuario_BAL;
                            CLS_SolicitudUsuario_Info solicitudUsuario = SolicitudUsuarioBAL.getSolicitudUsuarioInfobyId(iSolicitud.IdSolicitudUsuario);
                            solicitudUsuario.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                            SolicitudUsuarioBAL.Save(solicitudUsuario);

                            SendAlert(iSolicitud,MaxVerifications);
                            counter++;
                            continue;
                        }
                        // An empty status code means the request has not been sent yet, so it is
                        // sent now. RetryMetadataSatRequest clears the code for this reason.
                        if (string.IsNullOrWhiteSpace(iSolicitud.CodEstatus)) //Es Envío (Desconocido)
                        {
                            AnalisisMetadatos.ExecEnviarSolicitud(iSolicitud);
                        }
                        // Any of the codes 300 to 305 after sending throws with the request's
                        // message. The catch below marks the request Detenido and rethrows, which
                        // ends the whole loop.
                        if (iSolicitud.CodEstatus == "300" || iSolicitud.CodEstatus == "301" || iSolicitud.CodEstatus == "302" || iSolicitud.CodEstatus == "303" || iSolicitud.CodEstatus == "304" || iSolicitud.CodEstatus == "305")
                        {
                            throw new Exception(iSolicitud.Mensaje ?? "");
                        }
                        iSolicitud.Sent = true;
                        if (!iSolicitud.Sent)
                        {
                            continue;
                        }

                        // Polls until the stored verification reports Terminada or Rechazada. Each
                        // round checks for expiry first, then verifies once. A round that throws
                        // still counts as an attempt.
                        while (verificacionInfo.EstatusAuditaNET != SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada && verificacionInfo.EstatusAuditaNET != SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Rechazada)
                        {
                            //VENCIMIENTO DE SOLICITUD
                            try
                            {
                                // Age is measured from FechaSolicitud. With a limit of 72 hours, a
                                // request made 73 hours ago becomes Vencida with code 1008 and
                                // leaves the loop. Vencida later sends it to the split path.
                                if ((DateTime.Now - (iSolicitud.FechaSolicitud)).TotalHours > (DownloadParams != null ? DownloadParams.LimiteSolicitud : ConfigurationInfo.ExpirationHours))
                                {
                                    iSolicitud.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Vencida;
                                    iSolicitud.CodEstatus = "1008";
                                    iSolicitud.Mensaje = "La solicitud se ha vencido";
                                    break;
                                }
                                // Each successful round stores the verification, copies its CFDI
                                // count to the request, adds one to NumVerificaciones and saves
                                // the request, so the attempt count survives a restart.
                                verificacionInfo = AnalisisMetadatos.ExecVerificarSolicitud(iSolicitud);
                                VerificacionBAL.SaveVerificacionInfo(verificacionInfo);
                                iSolicitud.NumeroCFDIs = verificacionInfo.NumeroCFDIs;
                                iSolicitud.NumVerificaciones += 1;

                                Save(iSolicitud);

                                // Detenido can only come from ExecVerificarSolicitud updating the
                                // request, and it ends polling without a verified result.
                                if (iSolicitud.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido)
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed round keeps the error on the verification record and
                                // counts the attempt, but the request is not saved here. The loop
                                // keeps polling while the status is still not Terminada or
                                // Rechazada.
                                verificacionInfo.Mensaje = PROCNASA.Funciones.StringLimit(ex.Message, 1000);
                                iSolicitud.NumVerificaciones += 1;
                            }
                            if (verificacionInfo.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada || verificacionInfo.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Rechazada)
                            {
                                break;
                            }
                        }

                        // Rechazada also counts as verified, so Download_Metadatos will look at
                        // it. It will find packages only if the service returned some.
                        if (verificacionInfo.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada || verificacionInfo.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Rechazada)
                        {
                            iSolicitud.Verified = true;
                        }
                        Save(iSolicitud);

                        // The request is split when it expired, got code 5003, reported more CFDIs
                        // than _LimiteCFDIsMetadatos, or its verification has no message.
                        // Otherwise a result with package ids and packages is kept in the list for
                        // download.
                        if (iSolicitud.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Vencida ||
                            verificacionInfo.CodEstatus == "5003" ||
                            verificacionInfo.NumeroCFDIs > CLS_EnvioSolicitudUsuario._LimiteCFDIsMetadatos ||
                            string.IsNullOrWhiteSpace(verificacionInfo.Mensaje))
                        {
                            // The split replaces this request in ListSolicitudInfo with its child
                            // ranges. The parent is then finalized, marked processed but not
                            // valid, and keeps any earlier message or gets "Solicitud Dividida".
                            ExecuteDividirSolicitudSAT(iSolicitud, ListSolicitudInfo,RFC);
                            iSolicitud.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado;
                            iSolicitud.Mensaje = string.IsNullOrWhiteSpace(iSolicitud.Mensaje) ? "Solicitud Dividida" : iSolicitud.Mensaje;
                            iSolicitud.Processed = true;
                            iSolicitud.IsValid = false;
                            Save(iSolicitud);
                            // Every request now in the list is saved, including ones handled
                            // earlier, so new children get their Id. The children are verified
                            // recursively only when the split request was the last one in the
                            // snapshot. A failure on one child stores its message and moves on to
                            // the next.
                            foreach (CLS_SolicitudInfo solicitudInfo in ListSolicitudInfo)
                            {
                                try
                                {
                                    solicitudInfo.Id = Save(solicitudInfo);
                                    if (counter == LastIndex)
                                    {
                                        ExecuteVerificacionMetadatos(solicitudInfo, RFC);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    solicitudInfo.Mensaje = PROCNASA.Funciones.StringLimit(ex.Message, 1000);
                                    Save(solicitudInfo);
                                }

                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(verificacionInfo.IdsPaquete) && verificacionInfo.Paquetes != null && verificacionInfo.Paquetes.Count > 0)
                        {
                            // Requests are matched by Id. A request with packages is appended only
                            // if the list no longer holds one with its Id.
                            var solicitud_OLD = ListSolicitudInfo.Find(x => x.Id == iSolicitud.Id);
                            if (solicitud_OLD == null)
                            {
                                ListSolicitudInfo.Add(iSolicitud);
                            }
                        }

                    }

                    catch (Exception ex)
                    {
                        // Any error for one request stops that request, saves it, and rethrows.
                        // The remaining requests in the snapshot are not processed, and the outer
                        // catch adds the "ExecuteVerificacionMetadatos:" prefix.
                        iSolicitud.Mensaje = PROCNASA.Funciones.StringLimit(ex.Message, 1000);
                        iSolicitud.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido;
                        Save(iSolicitud);
                        throw ex;
                    }
                    counter++;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ExecuteVerificacionMetadatos: " + ex.Message);
            }
        }

        /// <summary>
        /// Verifica el estatus de la solicitud y la descarga el archivo cuando es terminada
        /// </summary>
        private void VerificacionMetadatos(List<CLS_SolicitudInfo> ListSolicitudSAT, string RFC, CLS_SolicitudUsuario_Info SolicitudUsuario, Progreso progreso)
        {

            try
            {
                // Used only to expand an imported request's date range into a list of days for the
                // completeness check below.
                CLS_VerificacionCFDIBAL ImportarExcelBAL = new CLS_VerificacionCFDIBAL(ConnectionString);
                // Verification must finish before downloading, because Download_Metadatos skips
                // any request whose Verified flag is still false.
                ExecuteVerificacionMetadatos(ListSolicitudSAT,RFC);
                Download_Metadatos(ListSolicitudSAT, SolicitudUsuario, progreso);

                // A copy is iterated because missing days append new requests to ListSolicitudSAT
                // inside the loop.
                foreach (CLS_SolicitudInfo requestSAT in ListSolicitudSAT.ToList())
                {
                    if (requestSAT.Imported)
                    {
                        CLS_SatCfdiDiario_BAL SatCfdiDiario = new CLS_SatCfdiDiario_BAL(ConnectionString);
                        var DiaList = new List<Diario>();
                        // Whole days between the bounds are passed on. A range from the 1st at
                        // 00:00 to the 31st at 23:59:59 gives 30.
                        int cantidaddedias = (requestSAT.FechaFinal - requestSAT.FechaInicial).Days;
                        DiaList = ImportarExcelBAL.CargarListaDiario(requestSAT.FechaInicial, cantidaddedias, DiaList);
                        // The daily-summary rows already stored for the range are compared by date
                        // with the expected days. A null result leaves every day counted as
                        // present, so the request is marked valid.
                        List<CLS_SatCfdiDiarioInfo> satCfdiDiarioInfos = SatCfdiDiario.GetEntityObjectByRank(requestSAT.FechaInicial, requestSAT.FechaFinal);
                        bool IsValid = true;
                        foreach (Diario IDiario in DiaList)
                        {
                            // A day with no daily summary row adds a new metadata request, and
                            // this request is not marked valid.
                            if (satCfdiDiarioInfos != null && !satCfdiDiarioInfos.Exists(x => x.Fecha == IDiario.Fecha))
                            {
                                CLS_SolicitudInfo SolicitudSAT = new CLS_SolicitudInfo();
                                SolicitudSAT = BuildSolicitudSAT(SolicitudUsuario, RFC, "Metadatos");
                                SolicitudSAT.ProjectId = SolicitudUsuario.IdProject;
                                SolicitudSAT.Id = Save(SolicitudSAT);
                                ListSolicitudSAT.Add(SolicitudSAT);
                                IsValid = false;
                            }
                        }
                        // Only a request with every expected day present is finalized as processed
                        // and valid. A request with gaps stays imported but not finalized. Each
                        // new request built for a gap spans the full user range, so three missing
                        // days give three requests.
                        if (IsValid)
                        {
                            requestSAT.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado;
                            requestSAT.Processed = true;
                            requestSAT.IsValid = true;
                            Save(requestSAT);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        private void Download_Metadatos(List<CLS_SolicitudInfo> ListSolicitudSAT, CLS_SolicitudUsuario_Info SolicitudUsuario, Progreso progreso)
        {

            // Handles package download, file loading and the daily-summary writes. Its execution
            // path is the application base directory, not ExecutionPath.
            var EnvioSolicitud = new CLS_EnvioSolicitudUsuario(ConnectionString, ConnectionStringCentral)
            {
                ConnectionString = ConnectionString,
                ConnectionStringCentral = ConnectionStringCentral
            };
            EnvioSolicitud.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
            var MetadatosSAT = new CLS_MetadatosSAT_BAL(ConnectionString);
            int TotalCFDIs = 0;
            
            DataTable dtMetadatosSAT = null;
            CLS_Verificacion_BAL VerificarBAL = new CLS_Verificacion_BAL(ConnectionString) { ConnectionString = ConnectionString };
            double percent = 100 / (ListSolicitudSAT.Count * 3);
            foreach (CLS_SolicitudInfo RequestMetadata in ListSolicitudSAT)
            {
                try
                {
                    // Requests that ended verification without Terminada or Rechazada are skipped,
                    // and their status is left as it is.
                    if (!RequestMetadata.Verified)
                    {
                        continue;
                    }
                    Funciones.Log("Descargar paquetes... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                    CLS_VerificacionInfo verificacionBAL = VerificarBAL.GetVerificacionbyIdSolicitudSAT(RequestMetadata.IdSolicitud);
                    // The callback gets percent before each download attempt, then percent × 2,
                    // percent × 3 and finally 100 for each request that reaches the end of the
                    // loop body. The value therefore jumps back down when the next request starts.
                    if (progreso != null)
                    {
                        progreso(percent);
                    }
                    
                    if (verificacionBAL != null && verificacionBAL.Paquetes != null)
                    {
                        // A verification with zero CFDIs, zero packages and a zero count on the
                        // request is treated as complete. All four flags are set without
                        // downloading, and nothing is saved here.
                        if (verificacionBAL.NumeroCFDIs == 0 && RequestMetadata.NumeroCFDIs == 0 && verificacionBAL.Paquetes.Count == 0)
                        {
                            RequestMetadata.Downloaded = true;
                            RequestMetadata.Imported = true;
                            RequestMetadata.Processed = true;
                            RequestMetadata.IsValid = true;
                            continue;
                        }

                        string archivoZip = "";
                        // Only Terminada and DescargaFallida requests download now, so a failed
                        // download is tried again on the next run. An empty zip path counts as a
                        // failure.
                        if (RequestMetadata.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada || RequestMetadata.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.DescargaFallida)
                        {
                            try
                            {
                                archivoZip = EnvioSolicitud.DownloadPackage(RequestMetadata, verificacionBAL);
                                if (string.IsNullOrWhiteSpace(archivoZip))
                                {
                                    throw new Exception("Los metadatos no fueron descargados");
                                }
                                RequestMetadata.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Descargada;
                                Save(RequestMetadata);
                            }
                            catch (Exception ex)
                            {
                                // A failed download is stored as DescargaFallida, and the user
                                // request in the system database is set to Detenido. The loop
                                // still falls through to the stored-download lookup below.
                                RequestMetadata.Mensaje = PROCNASA.Funciones.StringLimit(ex.Message, 1000);
                                RequestMetadata.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.DescargaFallida;
                                Save(RequestMetadata);
                                CLS_SolicitudUsuario_BAL solicitudUsuarioBAL = new CLS_SolicitudUsuario_BAL(PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                                CLS_SolicitudUsuario_Info requestInfo = solicitudUsuarioBAL.GetEntityObjectByIdInterno(SolicitudUsuario.IdInterno);
                                requestInfo.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                                solicitudUsuarioBAL.Save(requestInfo);
                            }
                        }
                        if (progreso != null)
                        {
                            progreso(percent * 2);
                        }

                        string folder;
                        
                        // When nothing was downloaded in this pass, the first stored download
                        // record for the SAT id supplies the zip path. This lets an
                        // already-downloaded request reach import.
                        if (string.IsNullOrWhiteSpace(archivoZip))
                        {
                            List<CLS_DescargaInfo> descargas = new CLS_Descarga_BAL(_ConnectionString){ ConnectionString = _ConnectionString }.GetEntityObjectByFilter($"idsolicitud='{EscapeSqlValue(RequestMetadata.IdSolicitud)}'");
                            if (descargas.Count != 0)
                            {
                                archivoZip = descargas[0].RutaZip;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(archivoZip))
                        {
                            RequestMetadata.Downloaded = true;
                        }
                        
                        // Without a zip path from either source the request is left for a later
                        // run, and its status is not changed here.
                        if (!RequestMetadata.Downloaded) continue;

                        // Files are loaded from the folder that holds the zip, not from the zip
                        // path itself.
                        folder = Path.GetDirectoryName(archivoZip);
                        // Import runs only from Descargada or ImportacionFallida. A request
                        // already Importada still counts toward the totals and progress but is not
                        // imported again.
                        if (RequestMetadata.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Descargada || RequestMetadata.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ImportacionFallida)
                        {
                            try
                            {
                                dtMetadatosSAT = EnvioSolicitud.LoadFiles(folder, SolicitudUsuario.IdProject);
                                Funciones.Log($"Total Rows: {dtMetadatosSAT.Rows.Count} ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");

                                Funciones.Log("Importación Iniciada... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");

                                MetadatosSAT.ImportMetadata(dtMetadatosSAT, SolicitudUsuario.IdProject);
                                // After the metadata rows are imported, the same table feeds the
                                // daily summary that VerificacionMetadatos later checks day by
                                // day.
                                new CLS_EnvioSolicitudUsuario(ConnectionString,"").SaveCfdiDiario(dtMetadatosSAT, SolicitudUsuario, true);
                                RequestMetadata.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Importada;
                                RequestMetadata.Imported = true;
                                Save(RequestMetadata);
                            }
                            catch (Exception ex)
                            {
                                // A failed import is stored as ImportacionFallida with its
                                // message, which makes it eligible for import on the next pass.
                                RequestMetadata.Mensaje = PROCNASA.Funciones.StringLimit(ex.Message, 1000);
                                RequestMetadata.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ImportacionFallida;
                                Save(RequestMetadata);
                            }
                        }

                        
                        Funciones.Log("Importación completada... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");

                        TotalCFDIs += RequestMetadata.NumeroCFDIs;
                        if (progreso != null)
                        {
                            progreso(percent * 3);
                        }
                        if (progreso != null)
                        {
                            progreso(100);
                        }

                        // One-second pause between requests that have packages.
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        // With no verification record or no package list, the request is finalized
                        // with a message, and an empty table with the metadata structure is
                        // written to the daily summary for the user request.
                        RequestMetadata.Mensaje = PROCNASA.Funciones.StringLimit("No se encontraron paquetes a descargar", 1000);
                        RequestMetadata.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado;
                        Save(RequestMetadata);
                        CLS_EnvioSolicitudUsuario EnvioSolicitudUsuario = new CLS_EnvioSolicitudUsuario(ConnectionString, "");
                        DataTable EmptyMetadata = new DataTable("EmptyMetadata");
                        EnvioSolicitudUsuario?.CargarEstructuraTabla(EmptyMetadata);
                        EnvioSolicitudUsuario?.SaveCfdiDiario(EmptyMetadata, SolicitudUsuario, true);
                    }
                }
                catch (Exception ex)
                {
                    // An error in one request stops only that request. The loop moves on to the
                    // next one.
                    RequestMetadata.Mensaje = PROCNASA.Funciones.StringLimit(ex.Message, 1000);
                    RequestMetadata.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido;
                    Save(RequestMetadata);
                }

            }
        }

        /// <summary>
        /// Rompe la Solicitud SAT en dos solicitudes y la guarda en la Lista de Solicitudes
        /// </summary>
        private void ExecuteDividirSolicitudSAT(CLS_SolicitudInfo solicitudInfo, List<CLS_SolicitudInfo> ListSolictudInfo,string RFC)
        {
            try
            {
                // The range is cut into two parts. Each row of the returned table holds a start in
                // column 0 and an end in column 1, read back as text.
                DataTable dtRangos = PROCNASA.Funciones.SplitDate(solicitudInfo.FechaInicial, solicitudInfo.FechaFinal, 2, PROCNASA.Funciones.eSplitDateMode.AddTime);
                CLS_SolicitudInfo SolicitudInfo = solicitudInfo.Clone() as CLS_SolicitudInfo;
                DateTime FechaSolicitud = DateTime.Now;
                // One clone is reused for every row, which works because
                // BuildSolicitudSATbySolicitudSATExistente copies its fields into a new object
                // each time. All children share the parent's SAT id as Padre and one request
                // timestamp.
                foreach (DataRow dr in dtRangos.Rows)
                {
                    SolicitudInfo.FechaInicial = Convert.ToDateTime(dr[0].ToString());
                    SolicitudInfo.FechaFinal = Convert.ToDateTime(dr[1].ToString());
                    SolicitudInfo.Padre = solicitudInfo.IdSolicitud;
                    SolicitudInfo.FechaSolicitud = FechaSolicitud;
                    ListSolictudInfo.Add(BuildSolicitudSATbySolicitudSATExistente(SolicitudInfo));
                }
                // The parent is removed from the caller's list by reference or equality. The
                // caller iterates a copy, so its loop is not affected.
                ListSolictudInfo.Remove(solicitudInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("ExecuteDividirSolicitudSAT: " + ex.Message);
            }
        }
        

        /// <summary>
        /// Counts the CFDIs in the metadata stored for the user's range, which is historical or
        /// current depending on IsAHistoric. If the total is over _LimiteCFDIsSAT, the range is
        /// split into several CFDI requests; otherwise a single one is created. Any error is logged
        /// and passed on to the caller.
        /// </summary>
        public int StartConteoComprobantes(CLS_SolicitudUsuario_Info SolicitudUsuario)
        {
            try
            {
                // The result is 0 when no metadata rows exist, 1 for a single request, or the
                // number of ranges when the total is over the limit.
                int numSolicitudes = 1;
                DataTable dtMetadatosSAT = new DataTable();
                CLS_MetadatosSAT_BAL MetadatosSAT = new CLS_MetadatosSAT_BAL(ConnectionString);
                CLS_MetadatosHistoricos_BAL MetadatosGTx = new CLS_MetadatosHistoricos_BAL(ConnectionString);
                CLS_EnvioSolicitudUsuario EnvioSolicitudUsuario = new CLS_EnvioSolicitudUsuario(ConnectionString);
                //Build Solicitudes
                CLS_CompaniaInfo companiaInfo = new CLS_CompaniaBAL()
                {
                    ConnectionString = ConnectionString
                }.GetCompaniaInfo();
                if (companiaInfo == null || string.IsNullOrWhiteSpace(companiaInfo.Rfc))
                {
                    throw new Exception("No se ha configurado los datos de la empresa");
                }
                // Historic user requests count from the historic metadata store and current ones
                // from the SAT metadata table. The comprobante type picks emitted or received
                // rows, filtered by the company RFC.
                if (SolicitudUsuario.IsAHistoric)
                {
                    if (SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos)
                        dtMetadatosSAT = MetadatosGTx.GetTableEmitidos(SolicitudUsuario.FechaInicial, SolicitudUsuario.FechaFinal, companiaInfo.Rfc);
                    else
                        dtMetadatosSAT = MetadatosGTx.GetTableRecibidos(SolicitudUsuario.FechaInicial, SolicitudUsuario.FechaFinal, companiaInfo.Rfc);
                }
                else
                {
                    if (SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos)
                        dtMetadatosSAT = MetadatosSAT.GetTableEmitidos(SolicitudUsuario.FechaInicial, SolicitudUsuario.FechaFinal, companiaInfo.Rfc, true);
                    else
                        dtMetadatosSAT = MetadatosSAT.GetTableRecibidos(SolicitudUsuario.FechaInicial, SolicitudUsuario.FechaFinal, companiaInfo.Rfc, true);
                }
                if (dtMetadatosSAT.Rows.Count == 0)
                    return 0;
                // Sums the Cantidad column. Compute returns DBNull when every value is null, which
                // is treated as 0, so such a table still creates one CFDI request.
                var totalRegistros = dtMetadatosSAT.Compute("SUM(Cantidad)", string.Empty);
                int TotalCFDIs = Convert.ToInt32((totalRegistros == DBNull.Value) ? 0 : totalRegistros);
                // Only a total strictly above the limit is split, so a total exactly equal to
                // _LimiteCFDIsSAT produces one request.
                if (TotalCFDIs > CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT)
                {
                    numSolicitudes = BuildSolicitudSATByRango(SolicitudUsuario, companiaInfo.Rfc, dtMetadatosSAT);
                }
                else
                {
                    Save(BuildSolicitudSAT(SolicitudUsuario, companiaInfo.Rfc, "CFDI"));
                }
                return numSolicitudes;
            }
            catch (Exception ex)
            {
                Funciones.Log("StartConteoComprobantes: " + ex.Message, "CheckingConteoComprobantes");
                throw;
            }
        }

        /// <summary>
        /// Descarga de Metadatos
        /// </summary>
        public int DescargarMetadatos(CLS_SolicitudUsuario_Info SolicitudUsuario)
        {
            try
            {
                Funciones.Log("----------------------------------------------------------------------------------------------------", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                Funciones.Log($"Solicitud: {SolicitudUsuario.Id} | ProjectId: {SolicitudUsuario.IdProject} | Tipo: {SolicitudUsuario.TipoSolicitud}", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                int TotalCFDIs = 0;
                // This path sends, verifies once and downloads in a single pass, without the
                // retry, expiry or split logic of ExecuteVerificacionMetadatos.
                CLS_AnalisisMetadatos AnalisisMetadatos = new CLS_AnalisisMetadatos(string.Empty) { ConnectionString = ConnectionString };
                CLS_EnvioSolicitudUsuario EnvioSolicitud = new CLS_EnvioSolicitudUsuario(ConnectionString, "");
                CLS_MetadatosSAT_BAL MetadatosSAT = new CLS_MetadatosSAT_BAL(ConnectionString);
                EnvioSolicitud.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;

                CLS_CompaniaInfo companiaInfo = new CLS_CompaniaBAL()
                {
                    ConnectionString = ConnectionString
                }.GetCompaniaInfo();
                if (companiaInfo == null)
                {
                    throw new Exception("No se encontraron datos de la Compania");
                }
                Funciones.Log($"RFC_Solicitante: {companiaInfo.Rfc} ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                // The request built here has no user request id or request type. The RFC filters
                // follow the same emitted/received rule as BuildSolicitudSAT.
                CLS_SolicitudInfo SolicitudSAT = new CLS_SolicitudInfo()
                {
                    FechaSolicitud = SolicitudUsuario.Fecha,
                    FechaInicial = SolicitudUsuario.FechaInicial,
                    FechaFinal = SolicitudUsuario.FechaFinal,
                    RFCSolicitante = companiaInfo.Rfc,
                    RFCEmisor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? companiaInfo.Rfc : "",
                    RFCReceptor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? companiaInfo.Rfc : ""
                };
                Funciones.Log("Enviar Solicitud... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                // The request is saved right after sending, so its status code and message are
                // stored before the checks below can throw.
                AnalisisMetadatos.ExecEnviarSolicitud(SolicitudSAT);
                Save(SolicitudSAT);
                // A null status code means the send did not complete, and its message is thrown.
                // Code 5003 is reported as too many comprobantes for the range.
                if (SolicitudSAT.CodEstatus == null)
                    throw new Exception(SolicitudSAT.Mensaje);
                else if (SolicitudSAT.CodEstatus.Contains("5003"))
                    throw new Exception("La solicitud excede el limite de [comprobantes] comprobantes. Reduzca el rango de fechas.");
                Funciones.Log("Verificar Solicitud... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                // Only one verification is made. When the result has no packages, the method logs
                // that there is no metadata and returns 0.
                CLS_VerificacionInfo verificacionInfo = AnalisisMetadatos.ExecVerificarSolicitud(SolicitudSAT);
                DataTable dtMetadatosSAT = null;
                if (verificacionInfo != null && verificacionInfo.Paquetes.Count > 0)
                {
                    TotalCFDIs = verificacionInfo.NumeroCFDIs;
                    Funciones.Log("Descargar paquetes... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                    string archivoZip = EnvioSolicitud.DownloadPackage(SolicitudSAT, verificacionInfo);
                    if (string.IsNullOrEmpty(archivoZip))
                    {
                        throw new Exception("Los metadatos no fueron descargados");
                    }
                    string folder;
                    folder = Path.GetDirectoryName(archivoZip);
                    dtMetadatosSAT = EnvioSolicitud.LoadFiles(folder, SolicitudUsuario.IdProject);
                    Funciones.Log($"Total Rows: {dtMetadatosSAT.Rows.Count} ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                    Funciones.Log("Importación Iniciada... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");

                    MetadatosSAT.ImportMetadata(dtMetadatosSAT, SolicitudUsuario.IdProject);
                    Funciones.Log("Importación completada... ", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                    // Existing SAT requests for this user request decide whether new CFDI requests
                    // are created or old ones replaced.
                    List<CLS_SolicitudInfo> ListSolicitudSAT = GetSolicitudesSATByIdUsuario(SolicitudUsuario.IdInterno, ConnectionString);
                    // With no existing requests, a total under the limit gives one CFDI request
                    // and a total at or above it gives range requests. With existing requests and
                    // a total at or above the limit, those are finalized and replaced by ranges.
                    // Existing requests with a smaller total are left unchanged.
                    if (ListSolicitudSAT == null || ListSolicitudSAT.Count < 1 && TotalCFDIs < CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT)
                    {
                        Save(BuildSolicitudSAT(SolicitudUsuario, companiaInfo.Rfc, "CFDI"));
                    }
                    else if (ListSolicitudSAT == null || ListSolicitudSAT.Count < 1 && TotalCFDIs >= CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT)
                    {
                        BuildSolicitudSATByRango(SolicitudUsuario, companiaInfo.Rfc, dtMetadatosSAT);
                    }
                    else if (ListSolicitudSAT != null && ListSolicitudSAT.Count > 0 && TotalCFDIs >= CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT)
                    {
                        BuildSolicitudUsuarioBySolicitudSATExistente(SolicitudUsuario, ListSolicitudSAT, companiaInfo.Rfc, dtMetadatosSAT);
                    }
                    Funciones.Log($"TotalComprobantes: {TotalCFDIs}", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                }
                else
                {
                    Funciones.Log("Total Rows: 0 | SOLICITUD SIN METADATOS", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                }
                // Returns the CFDI count from the verification, not the number of imported rows.
                return TotalCFDIs;
            }
            catch (Exception ex)
            {
                Funciones.Log("ERROR: " + ex.Message, $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
                throw new Exception("DescargarMetadatos: " + ex.Message);
            }
            finally
            {
                Funciones.Log("----------------------------------------------------------------------------------------------------", $"DescargarMetadatos_{SolicitudUsuario.IdProject}");
            }

        }


        /// <summary>
        /// Obtenemos el listado de solicitudes de SAT por empresa.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesSATByIdUsuario(string IdSolicitudUsuario, string sConnectionString)
        {
            return SolicitudDAL.GetSolicitudesSATByIdUsuario(IdSolicitudUsuario,sConnectionString);
        }

        public List<CLS_SolicitudInfo> GetSolicitudesSATByIdUsuario(string IdSolicitudUsuario)
        {
            return SolicitudDAL.GetSolicitudesSATByIdUsuario(IdSolicitudUsuario);
        }

        /// <summary>
        /// Construye una Solicitud SAT entidad
        /// </summary>
        private static CLS_SolicitudInfo BuildSolicitudSAT(CLS_SolicitudUsuario_Info SolicitudUsuario, string RFC, string TipoSolicitud)
        {
            try
            {
                // The request covers the user request's full range and starts as Nueva with no
                // parent. Emitidos sets only RFCEmisor, Recibidos sets only RFCReceptor, and any
                // other type leaves both empty.
                CLS_SolicitudInfo SolicitudSAT = new CLS_SolicitudInfo()
                {
                    IdSolicitudUsuario = SolicitudUsuario.IdInterno,
                    FechaSolicitud = SolicitudUsuario.Fecha,
                    FechaInicial = SolicitudUsuario.FechaInicial,
                    FechaFinal = SolicitudUsuario.FechaFinal,
                    RFCSolicitante = RFC,
                    RFCEmisor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? RFC : "",
                    RFCReceptor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? RFC : "",
                    EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Nueva,
                    TipoSolicitud = TipoSolicitud,
                    Padre = ""
                };
                return SolicitudSAT;
            }
            catch (Exception ex)
            {
                // Any error in building the request returns null instead of throwing, so callers
                // receive null.
                return null;
            }
        }

        /// <summary>
        /// Construye una Solicitud SAT entidad desde una Solicitud SAT Existente
        /// </summary>
        CLS_SolicitudInfo BuildSolicitudSATbySolicitudSATExistente(CLS_SolicitudInfo SolicitudInfo)
        {
            // Only the identifying fields and the range are copied. The SAT id, status code,
            // message, counters and flags start empty, so the child is sent as a new request. A
            // null or blank parent becomes an empty string.
            CLS_SolicitudInfo SolicitudSAT = new CLS_SolicitudInfo()
            {
                IdSolicitudUsuario = SolicitudInfo.IdSolicitudUsuario,
                FechaSolicitud = SolicitudInfo.FechaSolicitud,
                FechaInicial = SolicitudInfo.FechaInicial,
                FechaFinal = SolicitudInfo.FechaFinal,
                RFCSolicitante = SolicitudInfo.RFCSolicitante,
                RFCEmisor = SolicitudInfo.RFCEmisor,
                RFCReceptor = SolicitudInfo.RFCReceptor,
                EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Nueva,
                TipoSolicitud = SolicitudInfo.TipoSolicitud,
                Padre = (string.IsNullOrWhiteSpace(SolicitudInfo.Padre) ? "" : SolicitudInfo.Padre)
            };

            return SolicitudSAT;

        }

        /// <summary>
        /// Construye el listado de solicitues SAT por Rango o divide en solicitudes
        /// </summary>
        private int BuildSolicitudSATByRango(CLS_SolicitudUsuario_Info SolicitudUsuario, string RFC, DataTable dtMetadatos)
        {
            try
            {
                // The date ranges come from CLS_EnvioSolicitudUsuario.GenerarRangosFechas applied
                // to the metadata table.
                List<CLS_EnvioSolicitudUsuario.Rango> ListRangos = new List<CLS_EnvioSolicitudUsuario.Rango>();
                ListRangos = new CLS_EnvioSolicitudUsuario(ConnectionString,"").GenerarRangosFechas(SolicitudUsuario, dtMetadatos);

                if (ListRangos == null || !ListRangos.Any())
                    throw new Exception("La lista de fechas esta vacia");

                foreach (CLS_EnvioSolicitudUsuario.Rango Rango in ListRangos)
                {
                    // Every range request is stamped with the current time rather than the user
                    // request's date. This timestamp is the one the expiry check in
                    // ExecuteVerificacionMetadatos measures from.
                    CLS_SolicitudInfo SolicitudSAT = new CLS_SolicitudInfo()
                    {
                        IdSolicitudUsuario = SolicitudUsuario.IdInterno,
                        FechaSolicitud = DateTime.Now,
                        FechaInicial = Rango.Inicial,
                        FechaFinal = Rango.Final,
                        RFCSolicitante = RFC,
                        RFCEmisor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? RFC : "",
                        RFCReceptor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? RFC : "",
                        EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Nueva,
                        TipoSolicitud = "CFDI",
                        Padre = ""
                    };
                    Save(SolicitudSAT);
                }
                // Returns the number of date ranges, each saved as a new CFDI request. An empty
                // range list or a failed save throws, and the error is passed on to the caller.
                return ListRangos.Count;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildSolicitudSATByRango: " + ex.Message);
            }
        }

        /// <summary>
        /// Construye peticiones de solicitudes usuario hechas con Solicitudes SAT
        /// </summary>
        private int BuildSolicitudUsuarioBySolicitudSATExistente(CLS_SolicitudUsuario_Info SolicitudUsuario, List<CLS_SolicitudInfo> ListSolicitudesSAT, string RFC, DataTable dtMetadatos)
        {
            try
            {
                // Every existing request for the user request is finalized with the limit message,
                // whatever its type or status, before the new ranges are generated.
                foreach (CLS_SolicitudInfo SolicitudSAT in ListSolicitudesSAT)
                {
                    SolicitudSAT.Mensaje = "Solicitud finalizada por superar el limite de comprobantes";
                    SolicitudSAT.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado;
                    Save(SolicitudSAT);
                }
                List<CLS_EnvioSolicitudUsuario.Rango> ListRangos = new CLS_EnvioSolicitudUsuario().GenerarRangosFechas(SolicitudUsuario, dtMetadatos);

                if (ListRangos == null || ListRangos.Count < 1)
                    throw new Exception("Lista de rangos vacio");

                foreach (CLS_EnvioSolicitudUsuario.Rango Rango in ListRangos)
                {
                    // Each range is saved with its own Rango.Inicial and Rango.Final, so every
                    // request created here covers one part of the period.
                    CLS_SolicitudInfo SolicitudSAT = new CLS_SolicitudInfo()
                    {
                        IdSolicitudUsuario = SolicitudUsuario.IdInterno,
                        FechaSolicitud = SolicitudUsuario.Fecha,
                        FechaInicial = Rango.Inicial,
                        FechaFinal = Rango.Final,
                        RFCSolicitante = RFC,
                        RFCEmisor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? RFC : "",
                        RFCReceptor = SolicitudUsuario.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? RFC : "",
                        EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Nueva,
                        TipoSolicitud = "CFDI",
                        Padre = ""
                    };
                    Save(SolicitudSAT);
                }
                // Returns 1 on success; any failure is passed on to the caller. Existing requests
                // stay finalized even when building the new ones fails.
                return 1;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildSolicitudUsuarioBySolicitudSATExistente: " + ex.Message);
            }
        }

        /// <summary>
        /// Guardar en la entidad diaria los metadatos
        /// </summary>
        private void SaveinCFDIDiario(DataTable dtMetadatosSAT,CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                // An empty or null table throws an Exception with no custom text, so the caller
                // sees "SaveinCFDIDiario: " followed by the default message.
                if (dtMetadatosSAT == null || dtMetadatosSAT.Rows.Count < 1)
                {
                    throw new Exception();
                }
                // One entry is produced for each day of the request's range, and each is filled
                // and saved independently.
                List<CLS_SatCfdiDiarioInfo> ListDiario = CLS_SatCfdiDiario_BAL.GetDaysFromRank(SolicitudInfo.FechaInicial, SolicitudInfo.FechaFinal);
                var SatCfdiDiario = new CLS_SatCfdiDiario_BAL(ConnectionString);
                var CompaniaBAL = new CLS_CompaniaBAL() 
                { 
                    ConnectionString = ConnectionString 
                }.GetCompaniaInfo();

                foreach (CLS_SatCfdiDiarioInfo Diario in ListDiario)
                {
                    var Filtro = string.Empty;
                    var FechaInicial = Diario.Fecha;
                    // Each day covers 00:00:00 through 23:59:59, one second before the next
                    // midnight.
                    var FechaFinal = Diario.Fecha.AddDays(1).AddSeconds(-1);
                    // Emitted requests count rows the company issued. Received requests count rows
                    // addressed to the company, excluding rows it issued to itself.
                    if (!string.IsNullOrWhiteSpace(SolicitudInfo.RFCEmisor))
                    {
                        Filtro = $"FechaEmision>='{FechaInicial}' AND FechaEmision<='{FechaFinal}' AND RFCEmisor='{CompaniaBAL.Rfc}'";
                        Diario.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitidos;
                    }
                    else
                    {
                        Diario.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibidos;
                        Filtro = $"FechaEmision>='{FechaInicial}' AND FechaEmision<='{FechaFinal}' AND RFCReceptor='{CompaniaBAL.Rfc}' AND RFCEmisor<>'{CompaniaBAL.Rfc}'";
                    }
                    if (string.IsNullOrWhiteSpace(Filtro))
                    {
                        throw new Exception("Filtro vacio.");
                    }
                    DataRow[] Lista = dtMetadatosSAT.Select(Filtro);
                    // The day's count is the number of matching rows, e.g. 12 matching rows store
                    // 12. The flag below is always reset to false here.
                    Diario.Cantidad = (Lista != null && Lista.Length != 0 ? Lista.Length : 0);
                    Diario.MasQuinientos = false;
                    // Days with no matching rows are not saved, so they stay absent from the daily
                    // summary.
                    if (Diario.Cantidad > 0)
                        SatCfdiDiario.Save(Diario);

                }
            }
            catch (Exception ex)
            {
                throw new Exception("SaveinCFDIDiario: " + ex.Message);
            }

        }

        /// <summary>
        /// Obtiene la cantidad de solicitudes divididas por inicial de solicitud
        /// </summary>
        public int GetCantidadSolicitudesDivididasBySolicitud(CLS_SolicitudInfo SolicitudInfoSAT)
        {
            return SolicitudDAL.GetCantidadSolicitudesDivididasBySolicitud(SolicitudInfoSAT);
        }

        /// <summary>
        /// Obtiene las descargas realizadas agrupadas por Sucursal, cuando existe una SolicitudSAT divido 
        /// retorna la suma de todas las solicitudes generadas de la anterior
        /// </summary>
        public DataTable GetDescargasBySolicitudSAT(DateTime FechaInicial, DateTime FechaFinal, string TipoSolicitud)
        {

            return SolicitudDAL.GetDescargasBySolicitudSAT(FechaInicial, FechaFinal, TipoSolicitud);
        }

        public DataTable GetResultBySolicitud(CLS_SolicitudInfo SolicitudInfo)
        {
            return SolicitudDAL.GetResultBySolicitud(SolicitudInfo);
        }

        public DataTable GetSolicitudesSATCorp(string InicialesUsuario)
        {
            try
            {
                DataTable dtSolicitudesSAT = null;
                // Collects the projects visible to the given user initials and queries each
                // project's own eBook database.
                List<Project> listProjects = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(InicialesUsuario).Projects;
                foreach (Project SucursalInfo in listProjects)
                {
                    string _ConnectionString = SucursalInfo.EbookConnectionString;
                    // The first project's table becomes the result, and later tables are merged
                    // into it. With no projects the method returns null.
                    if (dtSolicitudesSAT == null)
                        dtSolicitudesSAT = SolicitudDAL.GetSolicitudesSATCorp(SucursalInfo, _ConnectionString);
                    else
                        dtSolicitudesSAT.Merge(SolicitudDAL.GetSolicitudesSATCorp(SucursalInfo, _ConnectionString));
                }

                return dtSolicitudesSAT;
            }
            catch (Exception ex)
            {
                // The stack trace is appended to the message text because the original exception
                // is not attached.
                throw new Exception("GetSolicitudesCorp: " + ex.Message + " | " + ex.StackTrace);
            }
        }

        public CLS_SolicitudInfo GetByIdGenerico(string guid)
        {
            return SolicitudDAL.GetByIdGenero(guid);
        }
        
        /// <summary>
        /// Obtiene listado de las solicitudes SAT (sub-solicitudes) realizadas a partir de una sola solicitud de usuario
        /// </summary>
        public List<CLS_SolicitudInfo> GetRequestsInfoByIDRequest(string IdSolicitudUsuario)
        {
            return SolicitudDAL.GetRequestsInfoByIDRequest(IdSolicitudUsuario);
        }
        
        public List<CLS_SolicitudInfo> GetSolicitudesMetadataByIdInterno(string idSolicitudUsuario)
        {
            return SolicitudDAL.GetSolicitudesMetadataByIdInterno(idSolicitudUsuario);
        }

        public List<CLS_SolicitudInfo> GetSATRequestsByParentID(CLS_SolicitudInfo SATRequest)
        {
            return SolicitudDAL.GetSATRequestsByParentID(SATRequest);
        }

        public List<CLS_SolicitudInfo> GetAllSATRequestsByIDRequest(string internalID)
        {
            return SolicitudDAL.GetAllSATRequestsByIDRequest(internalID);
        }

        public List<CLS_SolicitudInfo> GetChildSATRequests(CLS_SolicitudInfo SATRequest)
        {
            return SolicitudDAL.GetChildSATRequests(SATRequest);
        }
        
        public int GetMaxLevelOfDivision(CLS_SolicitudInfo satRequest) 
        { 
            return SolicitudDAL.GetMaxLevelOfDivision(satRequest); 
        }

        public int Delete(CLS_SolicitudInfo satRequest)
        {  
            return SolicitudDAL.Delete(satRequest);
        }

        public List<CLS_SolicitudInfo> GetAllSATRequestsByIDRequest(string internalID, string requestType)
        {
            return SolicitudDAL.GetAllSATRequestsByIDRequest(internalID, requestType);
        }

        public void CreateStoredProcedure_SP_GetSolicitudMultiEmpresabyIdsGenerico()
        {
            SolicitudDAL.CreateStoredProcedure_SP_GetSolicitudMultiEmpresabyIdsGenerico(_ConnectionString);
        }

        public int Purge(string requestId)
        {
            return SolicitudDAL.Purge(requestId);
        }

        /// <summary>
        /// Obtiene el valor de la columna validación de auditanetw-procesos
        /// </summary>
        public static string GetValidationMessage(int totalInvoices, int totalMetadata)
        {
            // A count of 0 prints "NA", so (5, 0) gives "5 / NA" and (0, 0) collapses to "NA".
            // Only when both counts are negative is "NA" returned early. (-1, 3) gives "-1 / 3".
            const string defaultMessage = "NA";

            if(totalInvoices < 0 && totalMetadata < 0)
            {
                return defaultMessage;
            }
            var invoicesToColumnText = totalInvoices == 0 ? $"{defaultMessage}" : $"{totalInvoices}";
            var metadatesToColumnText = totalMetadata == 0 ? $"{defaultMessage}" : $"{totalMetadata}";
            var separator = "/";
            var columnText = $"{invoicesToColumnText} {separator} {metadatesToColumnText}";

            if(columnText.Equals($"{defaultMessage} {separator} {defaultMessage}", StringComparison.OrdinalIgnoreCase))
            {
                return defaultMessage;
            }
            return columnText;
        }
        public string RetrySatRequest(string requestId, int projectId)
        {
            return RetrySatRequest(requestId, projectId, true);
        }

        public string RetrySatRequest(string requestId, int projectId, bool IsCentral)
        {
            try
            {
                // Central retries use the default permission source, others the ABCP source. The
                // project lookup below uses the user initials resolved next.
                var permission = IsCentral?SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(): SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.eSourceData.ABCP);

                // When there is no current user, the permission lookup uses the initials "LORVAVEX".
                string userInitials = PROCNASA.GLOBAL.gUsuario?.Iniciales ?? "LORVAVEX";
                var projectPermission = permission?.GetByUserInitials(userInitials);
                var selectedProject = projectPermission?.Projects?.Find(x => x.Id == projectId);
                var structureEBookConnection = string.Empty;
                
                // The user request is read from the system database for central retries, and from
                // the project's configured central connection otherwise.
                if (IsCentral)
                {
                    structureEBookConnection = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                }
                else
                {
                    structureEBookConnection = projectPermission?.ProjectConfig?.CentralConnectionString;
                }

                var result = string.Empty;
                // Only requests stopped as Detenido, ErrorInterno or Desconocido can be retried.
                // Any other status, or an unknown request id, throws.
                List<SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status> retryStatuses = new List<SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status>()
                {
                    SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido,
                    SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ErrorInterno,
                    SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Desconocido
                };
                var satRequest = GetEntityObjectId(requestId);
                if (satRequest == null || !retryStatuses.Contains(satRequest.EstatusAuditaNET))
                {
                    throw new Exception("No se puede reintentar la solicitud actual.");
                }
                
                var userRequestBAL = new CLS_SolicitudUsuario_BAL(structureEBookConnection);
                // The user request is looked up by the SAT request's IdSolicitudUsuario. When one
                // is found it must be Procesando or Detenido, otherwise the retry is refused.
                var satUserRequest = userRequestBAL.GetEntityObjectByIdInterno(satRequest.IdSolicitudUsuario);
                var userAllowedRetryStatuses = new List<CLS_SolicitudUsuario_Info.Estatus_Solicitud>()
                {
                    CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando,
                    CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido
                };
                if (satUserRequest != null && ! userAllowedRetryStatuses.Contains(satUserRequest.EstatusSolicitud))
                {
                    throw new Exception("Solo se permite reintentar solicitudes SAT en donde su solicitud de usuario este en proceso o detenida, use el reintento general para los demas casos");
                }

                // The user request's type chooses the internal status after a successful retry.
                // The SAT request's own type chooses which retry method runs.
                bool IsMetadataRequest = satUserRequest.TipoSolicitud.Equals("Metadatos", StringComparison.OrdinalIgnoreCase);
                

                if (satRequest.TipoSolicitud.Equals("Metadatos", StringComparison.OrdinalIgnoreCase))
                {
                    result = RetryMetadataSatRequest(satRequest);
                }
                else
                {
                    result = RetryInvoiceSatRequest(satRequest,structureEBookConnection);
                }
                //Reactivar solicitud de usuario
                if (Regex.IsMatch(result, @"Solicitud de (\[Metadatos\]|\[CFDI\]) restaurada\.", RegexOptions.IgnoreCase))
                {
                    // The user request is reactivated only when it was Detenido. A Procesando one
                    // is left unchanged. Metadata requests return to metadata download. CFDI
                    // requests go to processing when metadata was checked and downloaded, and to
                    // DownloadInvoicesFirst otherwise.
                    if (satUserRequest.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido)
                    {
                        satUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                        if (IsMetadataRequest)
                        {
                            satUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata;
                        }
                        else
                        {
                            if (satUserRequest.CheckMetadatos && satUserRequest.DownloadedMetadata)
                            {
                                satUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                            }
                            else
                            {
                                satUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.DownloadInvoicesFirst;
                            }
                        }
                        userRequestBAL.Save(satUserRequest);
                    }
                    return result;
                }
                // Any result that does not match the two restoration messages, such as the "cannot
                // be recovered" text from RetryInvoiceSatRequest, is thrown to the caller as an
                // error.
                throw new Exception(result);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private string RetryMetadataSatRequest(CLS_SolicitudInfo satRequest)
        {
            try
            {
                // Clearing IdSolicitud, CodEstatus and the verification count makes the next
                // verification pass send the request again, because an empty code triggers
                // sending. It also keeps the maximum-verification check from stopping it at once.
                satRequest.EstatusAuditaNET = Status.Nueva;
                satRequest.FechaSolicitud = Funciones.GetDateTimeNow();
                satRequest.IdSolicitud = string.Empty;
                satRequest.CodEstatus = string.Empty;
                satRequest.Mensaje = string.Empty;
                satRequest.NumVerificaciones = 0;
                Save(satRequest);
                return $"Solicitud de [Metadatos] restaurada.";
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private string RetryInvoiceSatRequest(CLS_SolicitudInfo satRequest,string centralConnectionString)
        {
            try
            {
                string returnedMessage = $"Solicitud de [CFDI] restaurada.";
                // Web-scraped requests are reset to Nueva with code 5000 and a fresh date, without
                // consulting control records.
                if (satRequest.ByWebScraping)
                {
                    satRequest.EstatusAuditaNET = Status.Nueva;
                    satRequest.FechaSolicitud = Funciones.GetDateTimeNow();
                    satRequest.Mensaje = string.Empty;
                    satRequest.CodEstatus = "5000";
                    Save(satRequest);
                    return returnedMessage;
                }
                var controlsolicitudBAL = new CLS_controlsolicitudBAL(centralConnectionString);
                // A request never assigned a SAT id has its control records for the user request
                // deleted and is restarted as Nueva with a fresh date.
                if (string.IsNullOrWhiteSpace(satRequest.IdSolicitud))
                {
                    controlsolicitudBAL.DeleteRegistersByUserRequestID(satRequest.IdSolicitudUsuario);
                    satRequest.EstatusAuditaNET = Status.Nueva;
                    satRequest.FechaSolicitud = Funciones.GetDateTimeNow();
                    Save(satRequest);
                    return returnedMessage;
                }

                var allControlSolicitudes = controlsolicitudBAL.GetAllByIdSolicitud(satRequest.IdSolicitud);
                var totalControlSolicitudes = allControlSolicitudes.Count;
                // Only control entries whose trimmed Codigo is 5000 are considered, newest Id
                // first.
                var acceptedControlSolicitudes = allControlSolicitudes.FindAll(x => x.Codigo.Trim().Equals("5000")).OrderByDescending(x => x.Id);
                CLS_controlsolicitudInfo selectedControlSolicitud = null;
                var found = false;
                foreach (var item in acceptedControlSolicitudes)
                {
                    // The break inside the switch leaves only the switch. The found check below
                    // leaves the loop at the newest entry whose action is Verificar, Esperar,
                    // MarcarDescargada or MarcarExtraido.
                    switch (item.Accion)
                    {
                        case SATProcessCore.EntityObjects.Enums.Acciones.Verificar:
                        case SATProcessCore.EntityObjects.Enums.Acciones.Esperar:
                        case SATProcessCore.EntityObjects.Enums.Acciones.MarcarDescargada:
                        case SATProcessCore.EntityObjects.Enums.Acciones.MarcarExtraido:
                            selectedControlSolicitud = item;
                            found = true;
                            break;
                    }
                    if (found)
                    {
                        // A MarcarExtraido entry is used only when the extracted files can be
                        // verified. Otherwise the newest MarcarDescargada entry is used, and First
                        // throws if there is none.
                        if (selectedControlSolicitud.Accion == SATProcessCore.EntityObjects.Enums.Acciones.MarcarExtraido && !CanRestoreImportation(satRequest))
                        {
                            selectedControlSolicitud = acceptedControlSolicitudes.First(x => x.Accion == SATProcessCore.EntityObjects.Enums.Acciones.MarcarDescargada);
                        }
                        break;
                    }
                }
                // With no usable control entry the request stays Detenido, and the returned
                // message is not a restoration message, so RetrySatRequest throws it.
                if (selectedControlSolicitud == null)
                {
                    satRequest.EstatusAuditaNET = Status.Detenido;
                    satRequest.Mensaje = "La solicitud no se puede recuperar, realice una nueva solicitud";
                    Save(satRequest);
                    return satRequest.Mensaje;
                }
                
                // The chosen entry is saved again with Id reset to 0, a manual-retry message and
                // the current date. The request then takes the entry's status and code, and
                // "Reintento manual" as its message.
                selectedControlSolicitud.Id = 0;
                selectedControlSolicitud.Mensaje = "Reintento manual";
                selectedControlSolicitud.InsertDate = Funciones.GetDateTimeNow();
                controlsolicitudBAL.Save(selectedControlSolicitud);
                satRequest.EstatusAuditaNET = selectedControlSolicitud.EstatusA;
                satRequest.CodEstatus = selectedControlSolicitud.Codigo;
                satRequest.Mensaje = selectedControlSolicitud.Mensaje;
                Save(satRequest);
                return returnedMessage;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private bool CanRestoreImportation(CLS_SolicitudInfo satRequest)
        {
            try
            {
                // Import can resume from extraction only when a verification record exists,
                // download records exist, and both list the same number of packages.
                string filter = $"IdSolicitud = '{EscapeSqlValue(satRequest.IdSolicitud)}'";
                var verificationBAL = new CLS_Verificacion_BAL(ConnectionString);
                var packageBAL = new CLS_Descarga_BAL(ConnectionString);
                var verificationInfo = verificationBAL.GetVerificacionbyIdSolicitudSAT(satRequest.IdSolicitud);
                var packages = packageBAL.GetEntityObjectByFilter(filter);
                if (verificationInfo == null || packages == null || ! verificationInfo.Paquetes.Any() || ! packages.Any() || verificationInfo.Paquetes.Count != packages.Count)
                {
                    return false;
                }
                int totalCfdis = 0;
                string folder = Path.GetDirectoryName(packages.First().RutaZip);
                // When every download record has a positive Xmls count, those counts are summed.
                // Otherwise each verified package must have a record and an existing zip, and the
                // entries of any zip with no count are counted.
                if (packages.All(x => x.Xmls > 0))
                {
                    totalCfdis = packages.Sum(x => x.Xmls);
                }
                else
                {
                    var validatedPackages = new List<bool>();
                    foreach(CLS_PaqueteInfo package in verificationInfo.Paquetes)
                    {
                        var packageInfo = packages?.Find(x => x.IdPaquete.Equals(package.IdPaquete, StringComparison.OrdinalIgnoreCase));
                        if (packageInfo == null)
                        {
                            validatedPackages.Add(false);
                            continue;
                        }
                        bool isValid = File.Exists(packageInfo.RutaZip);
                        validatedPackages.Add(isValid);
                        if (isValid)
                        {
                            if (packageInfo.Xmls <= 0)
                            {
                                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(packageInfo.RutaZip))
                                {
                                    totalCfdis += zip.Entries.Count;
                                    zip.Dispose();
                                }
                            }
                            else
                            {
                                totalCfdis += packageInfo.Xmls;
                            }
                            
                        }
                    }
                    // If any package is missing or its zip file is absent, the expected total
                    // becomes 0, which makes the final check fail.
                    totalCfdis = (validatedPackages.Any() && validatedPackages.All(x => x)) ? totalCfdis : 0;
                }
                // The XML files are counted recursively under the first package's zip folder.
                bool isValidFolder = !string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder);
                int totalXmlFiles = 0;
                if (isValidFolder)
                {
                    var folderInfo = new DirectoryInfo(folder);
                    var files = folderInfo.GetFiles("*.xml", SearchOption.AllDirectories);
                    totalXmlFiles = files != null && files.Length != 0 ? files.Length : 0;
                }
                // Two packages with 300 and 200 XMLs need exactly 500 .xml files in the folder.
                // 499 or 501 return false, and any exception also returns false.
                return isValidFolder && totalCfdis > 0 && totalXmlFiles > 0 && totalCfdis == totalXmlFiles;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Collapses detailed statuses into three labels: Aceptada for download, extraction and
        /// recovery states, Descargada for import states, and Importada for imported or recovered
        /// ones. Every other status returns an empty string.
        /// </summary>
        public static string GetEstatusEquivalent(Status _Status)
        {
            switch (_Status)
            {
                case Status.Aceptada:
                case Status.Descargando:
                case Status.Extrayendo:
                case Status.EsperaDescarga:
                case Status.DescargaFallida:
                case Status.ExtraccionFallida:
                case Status.Recuperacion:
                case Status.EsperaRecuperacion:
                case Status.RecuperacionFallida:
                    return "Aceptada";

                case Status.Importando:
                case Status.ImportacionFallida:
                    return "Descargada";
                case Status.Importada:
                case Status.Recuperada:
                    return "Importada";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Groups status names, matched case-sensitively, into display groups. Unknown names return
        /// an empty string.
        /// </summary>
        public string GetProcessByStatus(string status)
        {
            switch (status)
            {
                case "Nueva":
                case "Aceptada":
                case "EnProceso":
                    return "Pendientes";
                case "Terminada":
                case "Descargando":
                case "Extrayendo":
                case "Importando":
                case "EsperaDescarga":
                case "Recuperacion":
                case "Recuperando":
                case "EsperaRecuperacion":
                case "Descargada":
                case "EnColaDescarga":
                case "PorDescargar":
                case "PorImportar":
                case "PorExtraer":
                case "Extraido":
                case "Importada":
                case "aFinalizar":
                    return "Procesando";
                // Dividida and Expirada count as Vencidas here, while Vencida itself falls into No
                // Terminadas.
                case "Dividida":
                case "Expirada":
                    return "Vencidas";
                case "Error":
                case "Rechazada":
                case "Vencida":

                case "DescargaFallida":
                case "ExtraccionFallida":
                case "ImportacionFallida":
                case "RecuperacionFallida":

                case "NoRespondida":
                case "Detenido":
                case "NoLogrado":
                case "PorDividir":
                case "Desconocido":
                case "DetenidoPorEntorno":
                case "DetenidoPorSAT":
                case "ExtraccionDetenidaPorEntorno":
                case "ImportacionDetenidaPorEntorno":
                case "PaqueteIcompleto":
                case "NoEncontrada":
                case "ErrorInterno":
                case "Descartada":
                case "DivisionMaximaAlcanzada":
                    return "No Terminadas";
                case "Recuperada":
                case "Finalizado":
                case "TerminadaSinVerificar":
                    return "Terminadas";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same grouping as GetProcessByStatus, with different labels, except that
        /// Dividida, Expirada, ErrorInterno, Detenido and Error are reported as Error. The other
        /// failures are reported as Reagendar.
        /// </summary>
        public string GetShortDownloadStatus(string status)
        {
            switch (status)
            {
                case "Nueva":
                case "Aceptada":
                case "EnProceso":
                    return "Por iniciar";
                case "Terminada":
                case "Descargando":
                case "Extrayendo":
                case "Importando":
                case "EsperaDescarga":
                case "Recuperacion":
                case "Recuperando":
                case "EsperaRecuperacion":
                case "Descargada":
                case "EnColaDescarga":
                case "PorDescargar":
                case "PorImportar":
                case "PorExtraer":
                case "Extraido":
                case "Importada":
                case "aFinalizar":
                    return "En proceso";
                case "Dividida":
                case "Expirada":
                case "ErrorInterno":
                case "Detenido":
                case "Error":
                    return "Error";

                case "Rechazada":
                case "Vencida":

                case "DescargaFallida":
                case "ExtraccionFallida":
                case "ImportacionFallida":
                case "RecuperacionFallida":

                case "NoRespondida":
                case "NoLogrado":
                case "PorDividir":
                case "Desconocido":
                case "DetenidoPorEntorno":
                case "DetenidoPorSAT":
                case "ExtraccionDetenidaPorEntorno":
                case "ImportacionDetenidaPorEntorno":
                case "PaqueteIcompleto":
                case "NoEncontrada":
                case "Descartada":
                case "DivisionMaximaAlcanzada":
                    return "Reagendar";
                case "Recuperada":
                case "Finalizado":
                case "TerminadaSinVerificar":
                    return "Finalizado";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Builds a notification for a request stopped at the verification limit and sends it
        /// through a StartProcess/EndProcess pair using the SATPROCESS_RESOURCES_VERIFICATION
        /// resource. The company is read through _ConnectionString.
        /// </summary>
        public void SendAlert(CLS_SolicitudInfo solicitudSAT, int totalVerifications)
        {
            try
            {
                CLS_CompaniaInfo companiaInfo = new CLS_CompaniaBAL()
                {
                    ConnectionString = _ConnectionString
                }.GetCompaniaInfo();
                // The trade name is preferred, and the legal name is used when the trade name is
                // blank.
                string CompaniaName = string.IsNullOrWhiteSpace(companiaInfo.NombreComercial) ? companiaInfo.RazonSocial : companiaInfo.NombreComercial;
                CLS_Notifications_BAL NotificationsBAL = new CLS_Notifications_BAL();
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_StartProcess_Info _SatProcessInfo = NotificationsBAL.StartProcess();
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ResultadoProceso_Info ResultadoProcesoInfo = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ResultadoProceso_Info("SATPROCESS_RESOURCES_VERIFICATION");
                var tipocomprobante = solicitudSAT.InvoiceType == SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Emited ? "Emitidos" : "Recibidos";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine($"La solicitud de {solicitudSAT.TipoSolicitud} con el ID: {solicitudSAT.IdSolicitud} de {tipocomprobante} en [{CompaniaName}]");
                sb.AppendLine($"del {solicitudSAT.FechaInicial.ToShortDateString()} al {solicitudSAT.FechaFinal.ToShortDateString()}");
                // The hour figure is attempts divided by 2 in integer math, so 48 attempts read as
                // 24 hours and 5 attempts as 2.
                sb.AppendLine($"se ha detenido, ya que alcanzó la verificación máxima de {totalVerifications/2} horas ({totalVerifications} intentos).");
                ResultadoProcesoInfo.Description = "Solicitud Detenida";
                ResultadoProcesoInfo.Data0 = "Solicitud de Descarga Detenida";
                ResultadoProcesoInfo.Data1 = sb.ToString();
                NotificationsBAL.EndProcess(_SatProcessInfo, ResultadoProcesoInfo);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Same notification flow as SendAlert, but for a stopped user request. The message uses
        /// its internal id and gives no attempt count.
        /// </summary>
        public void SendAlertStopRequest(CLS_SolicitudUsuario_Info solicitudSAT)
        {
            try
            {
                CLS_CompaniaInfo companiaInfo = new CLS_CompaniaBAL()
                {
                    ConnectionString = _ConnectionString
                }.GetCompaniaInfo();
                string CompaniaName = string.IsNullOrWhiteSpace(companiaInfo.NombreComercial) ? companiaInfo.RazonSocial : companiaInfo.NombreComercial;
                CLS_Notifications_BAL NotificationsBAL = new CLS_Notifications_BAL();
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_StartProcess_Info _SatProcessInfo = NotificationsBAL.StartProcess();
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ResultadoProceso_Info ResultadoProcesoInfo = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ResultadoProceso_Info("SATPROCESS_RESOURCES_VERIFICATION");
                var tipocomprobante = solicitudSAT.TipoComprobante == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? "Emitidos" : "Recibidos";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine($"La solicitud de usuario {solicitudSAT.TipoSolicitud} con el ID: {solicitudSAT.IdInterno} de {tipocomprobante} en [{CompaniaName}]");
                sb.AppendLine($"del {solicitudSAT.FechaInicial.ToShortDateString()} al {solicitudSAT.FechaFinal.ToShortDateString()}");
               sb.AppendLine("se ha detenido.");
                
                ResultadoProcesoInfo.Description = "Solicitud Detenida";
                ResultadoProcesoInfo.Data0 = "Solicitud de Descarga Detenida";
                ResultadoProcesoInfo.Data1 = sb.ToString();
                NotificationsBAL.EndProcess(_SatProcessInfo, ResultadoProcesoInfo);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Callback for progress values. Download_Metadatos calls it with percentages ending at 100
        /// for each request.
        /// </summary>
        public delegate void Progreso(Double value);

    }
}
