/*
 * Wraps a WCF statistical service that submits product checks and reads the last verification date
 * of a product. Each call builds a fresh channel factory from CLS_CustomChannelFactory, widens the
 * timeouts and message size on its WSHttpBinding, and creates a ServiceClient with the username
 * and password held in Credentials. Afterwards it closes the client, but only if the client ended
 * up Opened. The batch overload records per-item outcomes on the caller's list instead of failing
 * the whole batch, and any other error is rethrown as a plain Exception prefixed with the method
 * name.
 */
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.StatisticalService;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SATProcessCore.BusinessLayer
{
    public class CLS_StatisticalService
    {
        /// <summary>
        /// Private setter: the Credentials object can be set only here and in the constructor,
        /// though its Username and Password properties stay writable.
        /// </summary>
        public ClientCredentials Credentials { get; private set; } = new ClientCredentials();

        public CLS_StatisticalService(string username, string password)
        {
            Credentials.Username = username;
            Credentials.Password = password;
        }

        public int SubmitCheck(StatisticalService.CLS_ProductCheck_Info check_info)
        {
            try
            {
                var customChannelFactory = new CLS_CustomChannelFactory<IService>();
                // The cast assumes the configured endpoint uses WSHttpBinding; any other binding
                // type throws InvalidCastException, which the catch below rewraps.
                var binding = (WSHttpBinding) customChannelFactory.Endpoint.Binding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:01:00");
                // 5242880 bytes is 5 x 1024 x 1024, so the binding rejects replies above 5 MiB.
                binding.MaxReceivedMessageSize = 5242880L;
                var serviceClient = new ServiceClient(binding, customChannelFactory.Endpoint.Address);
                int num;
                try
                {
                    serviceClient.ClientCredentials.UserName.UserName = Credentials.Username;
                    serviceClient.ClientCredentials.UserName.Password = Credentials.Password;
                    num = serviceClient.SubmitCheck(check_info);
                }
                finally
                {
                    // Close is skipped unless the state is Opened, so a faulted or never-opened
                    // client is left as is; calling Close on a faulted channel throws and would
                    // replace the original error.
                    if (serviceClient.State == CommunicationState.Opened)
                        serviceClient.Close();
                }

                return num;
            }
            catch (Exception ex)
            {
                throw new Exception("SubmitCheck: " + ex.Message);
            }
        }

        /// <summary>
        /// Submits each item one at a time over a single client and returns the same list, changed
        /// in place. A positive reply becomes the item's Id. A reply of zero or less, or an
        /// exception for that item, adds one to Reintentos, and the loop goes on. For example, an
        /// item with Reintentos 2 that gets back 0 leaves with Reintentos 3 and its Id unchanged.
        /// </summary>
        public List<CLS_ProductCheck_Info> SubmitCheck(List<CLS_ProductCheck_Info> ListCheck_info)
        {
            try
            {
                LORVAVEX.PROCNASA.BusinessLayer.CLS_CustomChannelFactory<IService> customChannelFactory = new CLS_CustomChannelFactory<IService>();
                WSHttpBinding binding = (WSHttpBinding) customChannelFactory.Endpoint.Binding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:01:00");
                binding.MaxReceivedMessageSize = 5242880L;
                ServiceClient serviceClient = new ServiceClient(binding, customChannelFactory.Endpoint.Address);
                serviceClient.ClientCredentials.UserName.UserName = Credentials.Username;
                serviceClient.ClientCredentials.UserName.Password = Credentials.Password;
                try
                {
                    foreach (CLS_ProductCheck_Info listCheckInfo in ListCheck_info)
                    {
                        try
                        {
                            // Copies only the base-type fields into a new service object, so the
                            // extra Reintentos and isNew properties are not sent.
                            StatisticalService.CLS_ProductCheck_Info check_info = new StatisticalService.CLS_ProductCheck_Info()
                            {
                                Hash = listCheckInfo.Hash,
                                Producto = listCheckInfo.Producto,
                                LicenciaMinetra = listCheckInfo.LicenciaMinetra,
                                LicenciaProducto = listCheckInfo.LicenciaProducto,
                                FechaVerificacion = listCheckInfo.FechaVerificacion,
                                Referencia = listCheckInfo.Referencia
                            };
                            int num = serviceClient.SubmitCheck(check_info);
                            if (num > 0)
                                listCheckInfo.Id = num;
                            else
                                ++listCheckInfo.Reintentos;
                        }
                        catch
                        {
                            ++listCheckInfo.Reintentos;
                        }
                    }
                }
                finally
                {
                    if (serviceClient.State == CommunicationState.Opened)
                        serviceClient.Close();
                }

                return ListCheck_info;
            }
            catch (Exception ex)
            {
                throw new Exception("SubmitCheck: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same client setup as SubmitCheck and returns the date the service reports for
        /// the given product name and hash.
        /// </summary>
        public DateTime GetLastProductVerification(string product_name, string hash)
        {
            try
            {
                CLS_CustomChannelFactory<IService> customChannelFactory = new CLS_CustomChannelFactory<IService>();
                WSHttpBinding binding = (WSHttpBinding) customChannelFactory.Endpoint.Binding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:01:00");
                binding.MaxReceivedMessageSize = 5242880L;
                ServiceClient serviceClient = new ServiceClient(binding, customChannelFactory.Endpoint.Address);
                DateTime datetime;
                try
                {
                    serviceClient.ClientCredentials.UserName.UserName = Credentials.Username;
                    serviceClient.ClientCredentials.UserName.Password = Credentials.Password;
                    datetime = serviceClient.GetLastProductVerification(product_name, hash);
                }
                finally
                {
                    if (serviceClient.State == CommunicationState.Opened)
                        serviceClient.Close();
                }

                return datetime;
            }
            catch (Exception ex)
            {
                throw new Exception("GetLastProductVerification: " + ex.Message);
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

        /// <summary>
        /// Extends the service's check type with local bookkeeping; Reintentos counts failed
        /// submissions in the batch SubmitCheck.
        /// </summary>
        public class CLS_ProductCheck_Info : StatisticalService.CLS_ProductCheck_Info
        {
            public int Reintentos { get; set; }

            public bool isNew { get; set; }

            public CLS_ProductCheck_Info()
            {
            }
        }
    }
}
