using System;
using Azure.Storage.Blobs;
using Azure.Storage.Sas;
using AZCopyStorage.Entities;

namespace AZCopyStorage.ConfigBlob.Common
{
    /// <summary>
    /// Shared-access tokens for a blob container, signed with the account key of its connection
    /// string.
    /// </summary>
    public static class BlobSasTokenGenerator
    {
        public const int ValidHours = 8;

        /// <summary>
        /// A token (query string without '?') that lets its holder create, write, read and list
        /// the container's blobs for ValidHours hours. The container is created when missing.
        /// </summary>
        public static string GenerateSasToken(BlobConfig Config)
        {
            BlobContainerClient Container = new BlobContainerClient(Config.Connection, Config.ContainerName);
            Container.CreateIfNotExists();
            if (!Container.CanGenerateSasUri)
            {
                throw new InvalidOperationException("La cadena de conexión del almacenamiento no trae la llave de la cuenta.");
            }
            BlobSasBuilder Builder = new BlobSasBuilder
            {
                BlobContainerName = Config.ContainerName,
                Resource = "c",
                ExpiresOn = DateTimeOffset.UtcNow.AddHours(ValidHours)
            };
            Builder.SetPermissions(BlobContainerSasPermissions.Create | BlobContainerSasPermissions.Write | BlobContainerSasPermissions.Read | BlobContainerSasPermissions.List);
            return Container.GenerateSasUri(Builder).Query.TrimStart('?');
        }
    }
}
