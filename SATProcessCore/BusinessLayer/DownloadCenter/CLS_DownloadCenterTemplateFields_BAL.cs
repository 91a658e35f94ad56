using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Clase de negocio de los campos de plantilla de los documentos programados.
    /// </summary>
    public class CLS_DownloadCenterTemplateFields_BAL : IDownloadCenterTemplateFields
    {
        private readonly CLS_DownloadCenterTemplateFields_DAL TemplateFieldsDAL;

        public CLS_DownloadCenterTemplateFields_BAL(string connectionString = "")
        {
            TemplateFieldsDAL = new CLS_DownloadCenterTemplateFields_DAL(connectionString);
        }

        public CLS_DownloadCenterTemplateFields_Info GetEntityObject(int Id)
        {
            return TemplateFieldsDAL.GetEntityObject(Id);
        }

        /// <summary>
        /// Null cuando el documento no tiene campos de plantilla.
        /// </summary>
        public CLS_DownloadCenterTemplateFields_Info GetEntityObjectByIdDocumentoProgramado(int IdDocumentoProgramado)
        {
            return TemplateFieldsDAL.GetEntityObjectByIdDocumentoProgramado(IdDocumentoProgramado);
        }

        /// <summary>
        /// Id 0 inserta los campos; cualquier otro Id los actualiza.
        /// </summary>
        public int Save(CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFieldsInfo)
        {
            // A null argument stops here with a plain Exception, before it reaches the DAL.
            if (DownloadCenterTemplateFieldsInfo == null)
                throw new Exception("El objeto DownloadCenterTemplateFieldsInfo es nulo");

            // Unlike CLS_DocumentType_BAL.Save, an update returns whatever the DAL's Update
            // returns, not the Id that was passed in.
            return DownloadCenterTemplateFieldsInfo.Id == 0 ? TemplateFieldsDAL.Insert(DownloadCenterTemplateFieldsInfo) : TemplateFieldsDAL.Update(DownloadCenterTemplateFieldsInfo);
        }

        /// <summary>
        /// LogicallyDelete and Delete are separate DAL operations on the same Id. This layer
        /// applies no rule about which one to use.
        /// </summary>
        public int LogicallyDelete(int Id)
        {
            return TemplateFieldsDAL.LogicallyDelete(Id);
        }

        public int Delete(int Id)
        {
            return TemplateFieldsDAL.Delete(Id);
        }

        /// <summary>
        /// The view name and the key CD_METADATOS go to the DAL verbatim. Renaming either one
        /// changes which view is found or created.
        /// </summary>
        public int GetOrCreateViewDowloadCenterMetadatos()
        {
            return TemplateFieldsDAL.GetOrCreateView("vw_DownloadCenter_Metadatos", "CD_METADATOS");
        }

        /// <summary>
        /// The view name is paired with the key CD_CFDI. Both strings go to the DAL verbatim.
        /// </summary>
        public int GetOrCreateViewDowloadCenterCFDI()
        {
            return TemplateFieldsDAL.GetOrCreateView("vw_DownloadCenter_CFDI", "CD_CFDI");
        }

        /// <summary>
        /// The view name is paired with the key CD_VERIFICACION_CANCELADOS. Both strings go to the
        /// DAL verbatim.
        /// </summary>
        public int GetOrCreateViewDowloadCenterVerificacionCancelados()
        {
            return TemplateFieldsDAL.GetOrCreateView("vw_DownloadCenter_VerificacionCancelados", "CD_VERIFICACION_CANCELADOS");
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Only IdDocumentoProgramado, the two dates and MetodoDescarga carry a type part
            // (NUMERO or FECHA). Every other entry gives just name and label, so its type is left
            // to the builder.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_DownloadCenterTemplateFields_DAL.BookName, "1.0.0",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.IdDocumentoProgramado + "|Documento programado|NUMERO",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.FechaInicial + "|Fecha inicial|FECHA",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.FechaFinal + "|Fecha final|FECHA",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.TipoComprobante + "|Tipo de comprobante",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.Estatus + "|Estatus",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.NumeroControl + "|Número de control",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.FolioAviso + "|Folio del aviso",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.Ejercicio + "|Ejercicio",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.MesInicio + "|Mes inicial",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.MesFinal + "|Mes final",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.Motivo + "|Motivo",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.TipoArchivo + "|Tipo de archivo",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.ConsultaFactura + "|Consulta de factura",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.Periodicidad + "|Periodicidad",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.Periodo + "|Periodo",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.TipoSolicitud + "|Tipo de solicitud",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.MostrarSolicitud + "|Mostrar solicitud",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.TipoDocumento + "|Tipo de documento",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.TipoComplemento + "|Tipo de complemento",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.CriterioDescarga + "|Criterio de descarga",
                CLS_DownloadCenterTemplateFields_Info.FieldNames.MetodoDescarga + "|Método de descarga|NUMERO");
        }
    }
}
