using AZCopyStorage.ConfigBlob.Common;
using AZCopyStorage.ConfigBlob.Entities;

namespace SATProcessCore.DataLayer
{
    /// <summary>
    /// Storage configurations (StorageFileConfigurations) of a project's eBook database.
    /// </summary>
    public class CLS_StorageFileConfigurations_DAL
    {
        public string ConnectionString { get; set; }

        public CLS_StorageFileConfigurations_DAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// True when the files of the book field (or, without a configuration of their own, those
        /// of the general configuration) are kept in Azure Blob Storage.
        /// </summary>
        public bool IsThereConnectionAzureBlob(int BookId, string FieldName)
        {
            DocumentConnection Connection = new ConfigHelper(this.ConnectionString).GetOrDefaultConfiguration(new FilterConnection { BookId = BookId, FieldName = FieldName });
            return Connection.Type == ConnectionType.AzureBlob && !string.IsNullOrWhiteSpace(Connection.ConnectionString);
        }
    }
}
