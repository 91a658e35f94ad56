namespace AZCopyStorage.ConfigBlob.Entities
{
    /// <summary>
    /// Where the files of a book field are kept: in the database's file log or in Azure Blob
    /// Storage.
    /// </summary>
    public enum ConnectionType
    {
        DataBase = 0,
        AzureBlob = 1
    }
}
