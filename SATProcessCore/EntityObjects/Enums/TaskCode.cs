namespace SATProcessCore.EntityObjects.Enums
{
    /// <summary>
    /// Tareas del servicio con horario y pausa propios en TaskSettings.xml: las que revisa el
    /// monitor de solicitudes y las de los procesos automáticos.
    /// </summary>
    public enum TaskCode
    {
        /// <summary>
        /// Members take implicit values from 0 in order. Adding one in the middle shifts every
        /// later value, and ToString gives the names exactly as spelled here.
        /// </summary>
        CoreTasks,
        Monitor,
        Projects,
        Integrity,
        MetadataRequests,
        RequestFlags,
        ScheduledDocumentStatus,
        RequestCount,
        Progress,
        SATRequests,
        Downloads,
        Extractions,
        Importations,
        GlobalSquares,
        Statistics,
        AutomaticTasks,
        GlobalClosings,
        CanceledVerification,
        Notifications,
        DownloadCenter,
        BlobsImportation,
        CFDIRequests,
        Tray,
        PTTK,
        PTTK3,
        SincronizarCarpetas,
        EnviarXMLApartirDeRFCs,
        DescargarXMLApartirDeRFCs,
        DescargarXMLMetadada_Ext,
        ImportarXMLMetadadataPendientes_Ext,
        GenerarArchivosPendientesPorCaratulas,
        RecuperarDBFsQueNoSonGenerados,
        ObtenerDatosParaConciliacionFiscal_Lines,
        ObtenerDatosParaConciliacionFiscal_Binnacle,
        HerramientaRevisionXMLsPendientes_TimbradoPAC,
        HerramientaRevisionXMLsPendientes_TimbradoInterno,
        HerramientaRevisionXMLsPendientes_ImportacionBitacora,
        RelacionesFiscales_Exportar,
        RelacionesFiscales_Imporar,
        Limpieza,
        DBFBC_Empresa_Exportar,
        DBFBC_Empresa_Importar,
        DBFBC_Empresa_Conciliacion,
        DBFBC_Empresa_Notificacion,
        CertificadosPAC_Evaluar
    }
}
