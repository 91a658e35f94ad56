namespace SATProcessCore.EntityObjects.Enums
{
    /// <summary>
    /// Acciones del motor de solicitudes SAT; se guardan como número en controlsolicitud.accion y en
    /// rutasolicitudes.accion (catálogo Accion.TAccion): agregar valores solo al final.
    /// </summary>
    public enum Acciones
    {
        Nada,
        Enviar,
        Verificar,
        Esperar,
        PrepararDescarga,
        Descargar,
        ValidarAvance,
        DeterminarFalla,
        ReintentarDescarga,
        MarcarDescargada,
        Extraer,
        ValidarAvanceExtraccion,
        DeterminarFallaExtraccion,
        ReintentarExtraccion,
        MarcarExtraido,
        Importar,
        ValidarImportacion,
        DeterminarFallaImportacion,
        ReintentarImportacion,
        MarcarImportado,
        Terminar,
        DeterminarError,
        IntentarNuevo,
        Reintentar,
        Dividir,
        MarcarDetenido,
        Detener,
        Recuperada,
        Descartar,
        Preparar,
        ErrorInterno
    }
}
