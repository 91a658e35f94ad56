using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Los metadatos de los CFDI descargados del SAT (book gMetadatosSAT) y su cruce con los
    /// comprobantes importados (gMaestraSAT).
    /// </summary>
    public class CLS_MetadatosSAT_BAL
    {
        public const string TemplateVersion = "1.0.0.3";
        private readonly CLS_MetadatosSAT_DAL MetadatosDAL;

        public CLS_MetadatosSAT_BAL(string ConnectionString = "")
        {
            MetadatosDAL = new CLS_MetadatosSAT_DAL(ConnectionString);
        }

        public string ConnectionString
        {
            get { return MetadatosDAL.ConnectionString; }
            set { MetadatosDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Agrega al book los metadatos de la tabla (columnas de CLS_EnvioSolicitudUsuario.CargarEstructuraTabla)
        /// por medio de SP_BulkInsertMetadata. Una tabla vacía o nula no hace nada.
        /// </summary>
        public void ImportMetadata(DataTable Metadata, int ProjectId)
        {
            try
            {
                // Returns before any database call, so an empty or null table never reaches
                // SP_BulkInsertMetadata.
                if (Metadata == null || Metadata.Rows.Count == 0) return;
                MetadatosDAL.ImportMetadata(Metadata, ProjectId);
            }
            catch (Exception ex)
            {
                // Unlike the other wrappers here, this one keeps the original exception as the
                // inner exception.
                throw new Exception("ImportMetadata: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Pasa a gMaestraSAT los cancelados de los metadatos del periodo (instala antes el
        /// procedimiento si hace falta).
        /// </summary>
        public void ExecBulkInsertOfCanceled(DateTime StartDate, DateTime EndDate, string CompanyRfc, int ProjectId)
        {
            try
            {
                // The procedure is created on every call and always before it runs, because the
                // next step executes it. The bool it returns is not checked.
                MetadatosDAL.CreateInsertCanceledInvoicesStoredProcedure();
                MetadatosDAL.ExecBulkInsertOfCanceled(StartDate, EndDate, CompanyRfc);
            }
            catch (Exception ex)
            {
                // The message carries the project, for example "ExecBulkInsertOfCanceled [12]:
                // ..."; ProjectId is used for nothing else here.
                throw new Exception(string.Format("ExecBulkInsertOfCanceled [{0}]: {1}", ProjectId, ex.Message), ex);
            }
        }

        /// <summary>
        /// From here on, the methods do not wrap errors. DAL exceptions reach the caller as they
        /// are thrown.
        /// </summary>
        public DataTable GetCanceled(DateTime StartDate, DateTime EndDate, SolicitudSAT.InvoiceType Type, string Rfc)
        {
            // Every InvoiceType other than Emited is read as received. The same rule applies to
            // the two methods below.
            return Type == SolicitudSAT.InvoiceType.Emited ? MetadatosDAL.GetCanceledEmited(StartDate, EndDate, Rfc) : MetadatosDAL.GetCanceledReceived(StartDate, EndDate, Rfc);
        }

        public DataTable GetUUIDAndStatusMetadata(SolicitudSAT.InvoiceType Type, DateTime StartDate, DateTime EndDate, string Rfc, DataTable MetadataCanceledWS)
        {
            return Type == SolicitudSAT.InvoiceType.Emited
                ? MetadatosDAL.GetUUIDAndStatusMetadataEmited(StartDate, EndDate, Rfc, MetadataCanceledWS)
                : MetadatosDAL.GetUUIDAndStatusMetadataReceived(StartDate, EndDate, Rfc, MetadataCanceledWS);
        }

        public DataTable GetUUIDSatAndCanceledSatCFDI(SolicitudSAT.InvoiceType Type, string Rfc, DataTable MetadataCanceledWS)
        {
            return Type == SolicitudSAT.InvoiceType.Emited
                ? MetadatosDAL.GetUUIDSatAndCanceledSatCFDIEmited(Rfc, MetadataCanceledWS)
                : MetadatosDAL.GetUUIDSatAndCanceledSatCfdiReceived(Rfc, MetadataCanceledWS);
        }

        public int UpdateMetadataByUUID(string Uuid, string LastUser, object CancellationDate)
        {
            return MetadatosDAL.UpdateMetadataByUUID(Uuid, LastUser, CancellationDate);
        }

        public int UpdateGMaestraByUUID(string Uuid, string LastUser, object CancellationDate)
        {
            return MetadatosDAL.UpdateGMaestraByUUID(Uuid, LastUser, CancellationDate);
        }

        public DataTable GetTableEmitidos(DateTime StartDate, DateTime EndDate, string CompanyRfc, bool SpecifyHours)
        {
            return MetadatosDAL.GetTableEmitidos(StartDate, EndDate, CompanyRfc, SpecifyHours);
        }

        public DataTable GetTableRecibidos(DateTime StartDate, DateTime EndDate, string CompanyRfc, bool SpecifyHours)
        {
            return MetadatosDAL.GetTableRecibidos(StartDate, EndDate, CompanyRfc, SpecifyHours);
        }

        public List<CLS_MetadatoSAT_Info> GetEntityObjectByRankFechas(DateTime StartDate, DateTime EndDate)
        {
            return MetadatosDAL.GetEntityObjectByRankFechas(StartDate, EndDate);
        }

        /// <summary>
        /// Connection is passed apart from ConnectionString, so this query can use a different
        /// connection from the rest of the DAL.
        /// </summary>
        public DataTable ConsultarEmitidosBD(DateTime StartDate, DateTime EndDate, string Rfc, string Connection, bool SpecifyHours = false)
        {
            return MetadatosDAL.ConsultarEmitidosBD(StartDate, EndDate, Rfc, Connection, SpecifyHours);
        }

        public DataTable ConsultarRecibidosBD(DateTime StartDate, DateTime EndDate, string Rfc, string Connection, bool SpecifyHours = false)
        {
            return MetadatosDAL.ConsultarRecibidosBD(StartDate, EndDate, Rfc, Connection, SpecifyHours);
        }

        public DataTable GetMissingEmitedUUIDs(DateTime StartDate, DateTime EndDate, string CompanyRfc)
        {
            return MetadatosDAL.GetMissingEmitedUUIDs(StartDate, EndDate, CompanyRfc);
        }

        public DataTable GetMissingReceivedUUIDs(DateTime StartDate, DateTime EndDate, string CompanyRfc)
        {
            return MetadatosDAL.GetMissingReceivedUUIDs(StartDate, EndDate, CompanyRfc);
        }

        public DataTable GetEmitedMetadataByDates(DateTime StartDate, DateTime EndDate, string Rfc)
        {
            return MetadatosDAL.GetEmitedMetadataByDates(StartDate, EndDate, Rfc);
        }

        public DataTable GetReceivedMetadataByDate(DateTime StartDate, DateTime EndDate, string Rfc)
        {
            return MetadatosDAL.GetReceivedMetadataByDates(StartDate, EndDate, Rfc);
        }

        public List<CLS_SatCfdiDiarioInfo> GetDailyByMetadata(DateTime StartDate, DateTime EndDate, bool IsEmited)
        {
            return MetadatosDAL.GetDailyByMetadata(StartDate, EndDate, IsEmited);
        }

        public bool ExistUUID(string Uuid)
        {
            return MetadatosDAL.ExistUUID(Uuid);
        }

        public bool ExistUUIDInMetadatos(string Uuid)
        {
            return MetadatosDAL.ExistUUIDInMetadatos(Uuid);
        }

        public void CreateSPToBulkMetadata(int ProjectId)
        {
            MetadatosDAL.CreateSPToBulkMetadata(ProjectId);
        }

        public bool CreateInsertCanceledInvoicesStoredProcedure()
        {
            return MetadatosDAL.CreateInsertCanceledInvoicesStoredProcedure();
        }

        public void CreateSatMetadataStoredProcedureVsCfids()
        {
            MetadatosDAL.CreateSatMetadataStoredProcedureVsCfids();
        }

        public void CreateGetMissingCfdis()
        {
            MetadatosDAL.CreateGetMissingCfdis();
        }

        public void CreateUpdateRecordsOfAdditionalBooks()
        {
            MetadatosDAL.CreateUpdateRecordsOfAdditionalBooks();
        }

        public void CreateUpdateChangeFieldsSize()
        {
            MetadatosDAL.CreateUpdateChangeFieldsSize();
        }

        public bool CreateIndexgMetadatosSAT()
        {
            return MetadatosDAL.CreateIndexgMetadatosSAT();
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                string book = CLS_MetadatosSAT_DAL.BookName;
                // Status Clean is set here, where the control and action books set IsForModule
                // instead.
                CLS_BookInfo bookInfo = new CLS_BookInfo { Name = book, Description = book, HeaderTableName = book, DetailTableName = book + "DET", Status = CLS_BookInfo.eStatus.Clean };
                CLS_Template template = new CLS_Template
                {
                    Version = TemplateVersion,
                    Description = book,
                    Fields = CLS_SATWSBookFields.Header(
                        CLS_MetadatoSAT_Info.FieldNames.UUID + ",UUID,TEXTO,50",
                        CLS_MetadatoSAT_Info.FieldNames.RFCEmisor + ",RFC Emisor,TEXTO,15",
                        CLS_MetadatoSAT_Info.FieldNames.NombreEmisor + ",Nombre Emisor,TEXTO,300",
                        CLS_MetadatoSAT_Info.FieldNames.RfcReceptor + ",RFC Receptor,TEXTO,15",
                        CLS_MetadatoSAT_Info.FieldNames.NombreReceptor + ",Nombre Receptor,TEXTO,300",
                        CLS_MetadatoSAT_Info.FieldNames.RfcPac + ",RFC PAC,TEXTO,15",
                        CLS_MetadatoSAT_Info.FieldNames.FechaEmision + ",Fecha Emision,FECHA,0",
                        CLS_MetadatoSAT_Info.FieldNames.FechaCertificacionSat + ",Fecha Certificacion SAT,FECHA,0",
                        CLS_MetadatoSAT_Info.FieldNames.Monto + ",Monto,NUMERO,0",
                        CLS_MetadatoSAT_Info.FieldNames.EfectoComprobante + ",Efecto Comprobante,TEXTO,5",
                        CLS_MetadatoSAT_Info.FieldNames.Estatus + ",Estatus,TEXTO,5",
                        CLS_MetadatoSAT_Info.FieldNames.FechaCancelacion + ",Fecha Cancelacion,FECHA,0",
                        CLS_MetadatoSAT_Info.FieldNames.IdSolicitudUsuario + ",Id Solicitud Usuario,TEXTO,50")
                };
                return new CLS_BookStructure(AssemblyName, bookInfo, book, template);
            }
            catch (Exception ex)
            {
                throw new Exception("GetBookStructure: " + ex.Message);
            }
        }
    }
}
