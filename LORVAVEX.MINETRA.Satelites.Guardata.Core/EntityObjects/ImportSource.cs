namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// Where the imported CFDI files are kept: in the project's own resources, or in a storage
    /// outside it.
    /// </summary>
    public enum ImportSource
    {
        LocalResources = 0,
        Storage = 1
    }
}
