namespace SATProcessCore.EntityObjects.Enums
{
    /// <summary>
    /// Tipos de documento del centro de descargas; el nombre es la clave (DocumentKey) con la que
    /// se guardan los documentos programados.
    /// </summary>
    public enum eDocumentType
    {
        CD_CFDI,
        CD_METADATOS,
        CD_ACUSE_DE_CANCELACION,
        CD_CONTABILIDAD_ELECTRONICA,
        CD_DECLARACION_ANUAL,
        CD_DECLARACION_MENSUAL,
        CD_DECLARACION_PROVISIONAL,
        CD_DECLARACION_RIF,
        CD_DEVOLUCIONES,
        CD_OPINION_DE_CUMPLIMIENTO,
        CD_REPS,
        CD_RETENCIONES,
        CD_SITUACION_FISCAL,
        CD_VERIFICACION_CANCELADOS,
        CD_VISORES
    }
}
