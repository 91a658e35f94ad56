/*
 * Calls a remote products SOAP service to fetch the product list for a license and project.
 * GetProductos builds an auth header whose user name and password come from a
 * ProductsServiceCredential and are each passed through CLS_Encryption.AES256_Encrypt, then
 * disposes the service proxy after the call.
 */
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization;
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.ProductsService;
using System;

namespace SATProcessCore.BusinessLayer
{
    public class CLS_ProductsProcessService
    {
        public ClientCredentials Credentials { get; set; } = new ClientCredentials();

        public CLS_ProductsProcessService(string username, string password)
        {
            Credentials.Username = username;
            Credentials.Password = password;
        }

        public CLS_ProductsProcessService()
        {
        }

        public CLS_ProductoInfo[] GetProductos(string license, int projectId)
        {
            try
            {
                ProductsServiceCredential credential = new ProductsServiceCredential();
                // The using block disposes the proxy once GetProductos returns or throws.
                using (ProductsService.Service service = new ProductsService.Service
                {
                    AuthSoapHdValue = new AuthSoapHd
                    {
                        UserName = CLS_Encryption.AES256_Encrypt(credential.Username),
                        Password = CLS_Encryption.AES256_Encrypt(credential.Password)
                    }
                })
                    return service.GetProductos(license, projectId);
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception with only the message prefixed by "GetProductos:
                // "; the original exception type and stack are not kept as an inner exception.
                throw new Exception("GetProductos: " + ex.Message);
            }
        }

        public class ClientCredentials
        {
            public string Username { get; set; }

            public string Password { get; set; }

            public ClientCredentials()
            {
            }
        }
    }
}
