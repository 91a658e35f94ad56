/*
 * Looks up a default email record by alias through the SAT process WCF service, using the
 * credentials given to the constructor. Unlike the configuration service it makes a single attempt
 * with no retry, then closes the client if it opened.
 */
using System;
using SATProcessCore.SATProcessWS;
using LORVAVEX.PROCNASA.BusinessLayer;
using System.ServiceModel;

namespace SATProcessCore.BusinessLayer.Service
{
    public class CLS_DefaultEmailsService
    {
        public class ClientCredentials
        {
            public string Username { get; set; }
            public string Password { get; set; }
        }
        public ClientCredentials Credentials { get; private set; } = new ClientCredentials();
        public CLS_DefaultEmailsService(string username, string password)
        {
            Credentials.Username = username;
            Credentials.Password = password;
        }
        public CLS_DefaultEmails_Info GetDefaultEmailByAlias(string alias)
        {
            try
            {
                CLS_DefaultEmails_Info defaultEmail = null;
                CLS_CustomChannelFactory<ISATProcessService> factory = new CLS_CustomChannelFactory<ISATProcessService>();
                WSHttpBinding binding = factory.Endpoint.Binding as WSHttpBinding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                // Open timeout is 1 minute here against 10 in the configuration calls; send and
                // close timeouts match them.
                binding.OpenTimeout = TimeSpan.Parse("00:01:00");
                binding.MaxReceivedMessageSize = 5_242_880; //5 MB
                SATProcessServiceClient client = new SATProcessServiceClient(binding, factory.Endpoint.Address);
                client.ClientCredentials.UserName.UserName = Credentials.Username;
                client.ClientCredentials.UserName.Password = Credentials.Password;
                // There is no catch here: a failed call runs the finally and then reaches the
                // outer catch, which rethrows with the method-name prefix.
                try
                {
                    defaultEmail = client.GetDefaultEmailByAlias(alias);
                }
                finally
                {
                    if (client.State == CommunicationState.Opened)
                    {
                        client.Close();
                    }
                }
                return defaultEmail;
            }
            catch (Exception exc)
            {
                throw new Exception("GetDefaultEmailByAlias: " + exc.Message);
            }
        }
    }
}
