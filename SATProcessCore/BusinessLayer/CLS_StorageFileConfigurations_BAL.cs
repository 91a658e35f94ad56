using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using SATProcessCore.BusinessLayer.Configuration.Blobs;
using SATProcessCore.DataLayer;
using SATProcessCore.EntityObjects.Configuration.Blobs;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// Where a project keeps the files of its books; in particular whether the invoice XML of
    /// gMaestraSAT (book and field of BlobSettings.xml) goes to Azure Blob Storage.
    /// </summary>
    public class CLS_StorageFileConfigurations_BAL
    {
        private readonly CLS_StorageFileConfigurations_DAL StorageFileConfigurationsDAL;

        public string ConnectionString
        {
            get { return StorageFileConfigurationsDAL.ConnectionString; }
            set { StorageFileConfigurationsDAL.ConnectionString = value; }
        }

        public CLS_StorageFileConfigurations_BAL(string ConnectionString)
        {
            StorageFileConfigurationsDAL = new CLS_StorageFileConfigurations_DAL(ConnectionString);
        }

        public bool IsThereConnectionAzureBlobGMaestraSAT()
        {
            CLS_BlobConfiguration_Info Configuration = new CLS_BlobConfiguration_BAL().LoadFromFile();
            int BookId = new CLS_MAESTRA { ConnectionString = this.ConnectionString }.GetBookIdbyTableName(Configuration.BookName);
            return BookId > 0 && StorageFileConfigurationsDAL.IsThereConnectionAzureBlob(BookId, Configuration.FieldName);
        }
    }
}
