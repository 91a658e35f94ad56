namespace SATProcessCore.EntityObjects.Configuration.Blobs
{
    /// <summary>
    /// Cómo se suben a la nube los XML exportados: con el cliente de almacenamiento o con AzCopy.
    /// </summary>
    public enum UploadMethods
    {
        ConsoftStorageClient,
        AzCopy
    }
}
