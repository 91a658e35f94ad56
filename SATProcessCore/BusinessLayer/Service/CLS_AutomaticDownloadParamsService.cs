/*
 * Fetches central custom configurations from a remote SAT process WCF service, either for an array
 * of project ids or for a single project. Each call builds its own channel factory and client,
 * sets long timeouts and a 5 MB message cap, then retries the remote call up to ten times with a
 * five-second pause between attempts. The credentials given to the constructor are applied to the
 * client before every attempt. If every attempt fails the method returns null instead of throwing;
 * failures outside the retried call, such as building the client, reach the outer catch.
 */
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.SATProcessWS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace SATProcessCore.BusinessLayer.Service
{
    public class CLS_AutomaticDownloadParamsService
    {
        /// <summary>
        /// Plain holder for the username and password, separate from the WCF client's own
        /// ClientCredentials property, which the methods fill from it.
        /// </summary>
        public class ClientCredentials
        {
            public string Username { get; set; }
            public string Password { get; set; }
        }
        public ClientCredentials Credentials { get; private set; } = new ClientCredentials();
        public CLS_AutomaticDownloadParamsService(string username, string password)
        {
            Credentials.Username = username;
            Credentials.Password = password;
        }
        public List<CLS_CentralCustomConfigurations_Info> GetConfigurationsByProjectsId(int LicenseProjectId, int[] ids)
        {
            try
            {
                CLS_CustomChannelFactory<ISATProcessService> factory = new CLS_CustomChannelFactory<ISATProcessService>();
                // The "as" cast yields null if the endpoint binding is not a WSHttpBinding, and
                // the next line would then throw into the outer catch.
                WSHttpBinding binding = factory.Endpoint.Binding as WSHttpBinding;
                // 30-minute send timeout and 10-minute close and open timeouts; 5_242_880 bytes is
                // 5 × 1024 × 1024.
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5_242_880; //5 MB
                SATProcessServiceClient client = new SATProcessServiceClient(binding, factory.Endpoint.Address);
                List<CLS_CentralCustomConfigurations_Info> result = null;
                // Worst case is 10 failed attempts with 9 waits of 5 seconds, about 45 seconds of
                // sleep on top of the call time, after which result is still null.
                int numberOfAttempts = 10;
                while (numberOfAttempts > 0)
                {
                    try
                    {
                        client.ClientCredentials.UserName.UserName = Credentials.Username;
                        client.ClientCredentials.UserName.Password = Credentials.Password;
                        // If the service returns a null array, ToList throws and the attempt
                        // counts as failed.
                        result = client.GetConfigurationsByProjectsId(LicenseProjectId, ids).ToList();
                        //Process succeeded, stop the loop
                        numberOfAttempts = 0;
                    }
                    catch
                    {
                        // The last failure skips the sleep, so the loop ends at once with result
                        // still null.
                        --numberOfAttempts;
                        if (numberOfAttempts > 0)
                        {
                            Thread.Sleep(5000); //Wait 5 seconds before next try.
                        }
                    }
                    finally
                    {
                        // Only a client in the Opened state is closed; a faulted one is left as it
                        // is.
                        if (client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }
                return result;
            }
            catch (Exception exc)
            {
                // Only the message is kept, prefixed with the method name; the original exception
                // type and stack are not attached.
                throw new Exception("GetConfigurationsByProjectsId: " + exc.Message);
            }
        }
        public CLS_CentralCustomConfigurations_Info GetConfigurationsByProjectId(int licenseProjectId, int projectId)
        {
            try
            {
                CLS_CustomChannelFactory<ISATProcessService> factory = new CLS_CustomChannelFactory<ISATProcessService>();
                WSHttpBinding binding = factory.Endpoint.Binding as WSHttpBinding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5_242_880; //5 MB
                SATProcessServiceClient client = new SATProcessServiceClient(binding, factory.Endpoint.Address);
                CLS_CentralCustomConfigurations_Info result = null;
                // Same retry scheme as the array version: ten attempts, five seconds apart, and
                // null when all fail.
                int numberOfAttempts = 10;
                while (numberOfAttempts > 0)
                {
                    try
                    {
                        client.ClientCredentials.UserName.UserName = Credentials.Username;
                        client.ClientCredentials.UserName.Password = Credentials.Password;
                        result = client.GetConfigurationsByProjectId(licenseProjectId, projectId);
                        //Process succeeded, stop the loop
                        numberOfAttempts = 0;
                    }
                    catch
                    {
                        --numberOfAttempts;
                        if (numberOfAttempts > 0)
                        {
                            Thread.Sleep(5000); //Wait 5 seconds before next try.
                        }
                    }
                    finally
                    {
                        if (client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception("GetConfigurationsByProjectId: " + exc.Message);
            }
        }
    }
}
