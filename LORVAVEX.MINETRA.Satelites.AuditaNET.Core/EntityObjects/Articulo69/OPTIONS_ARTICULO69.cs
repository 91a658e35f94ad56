namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    /// <summary>
    /// La lista a la que pertenecen los documentos que se adjuntan a un RFC: Articulo (artículo 69)
    /// o Articulo69 (artículo 69-B).
    /// </summary>
    public enum OPTIONS_ARTICULO69
    {
        Articulo = 0,
        Articulo69 = 1
    }
}
