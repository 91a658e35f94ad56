/*
 * Builds authenticated WCF clients for the SATProcess service. Credentials are taken once in the
 * constructor and reused by every client() call. Each call creates a fresh channel factory, widens
 * the timeouts and message size of its WSHttpBinding, and returns a new client that carries the
 * username and password. Failures are logged and rethrown as AuthWSError or ConnectionWSError,
 * both with code 100.
 */
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.Exceptions.Errors;
using SATProcessCore.SATProcessWS;
using System;
using System.ServiceModel;

namespace SATProcessCore.Infraestructure.WebServices.Consumer
{
    public class ConsumerSATProcessWS : IConsumer<SATProcessServiceClient>
    {
        private ICredentialWS credentials;

        public ConsumerSATProcessWS(IAuthWS auth)
        {
            // Errors from login propagate out of the constructor, so no consumer exists without
            // credentials.
            this.credentials = auth.login();
        }

        public SATProcessServiceClient client()
        {
            try 
            {
                CLS_CustomChannelFactory<ISATProcessService> cls_CustomChannel = new CLS_CustomChannelFactory<ISATProcessService>();
                // If the endpoint binding is not a WSHttpBinding, the as cast yields null and the
                // next line throws, which ends in ConnectionWSError.
                WSHttpBinding wsHttpBinding = cls_CustomChannel.Endpoint.Binding as WSHttpBinding;

                // Send allows 30 minutes, close allows 10 minutes and open allows 1 minute.
                wsHttpBinding.SendTimeout = TimeSpan.Parse("00:30:00");
                wsHttpBinding.CloseTimeout = TimeSpan.Parse("00:10:00");
                wsHttpBinding.OpenTimeout = TimeSpan.Parse("00:01:00");
                // 1024 * 1024 * 5 = 5,242,880 bytes, so larger responses are rejected.
                wsHttpBinding.MaxReceivedMessageSize = 1024 * 1024 * 5;

                SATProcessServiceClient client = new SATProcessServiceClient(wsHttpBinding, cls_CustomChannel.Endpoint.Address);
                client.ClientCredentials.UserName.UserName = credentials.Username;
                client.ClientCredentials.UserName.Password = credentials.Password;
                return client;
            }
            catch(AuthWSError error)
            {
                Shared.Errors.HandlerError.Message(error, "Ocurrió de autenticacion");
                throw new AuthWSError(null, 100);
            }
            catch(Exception ex) 
            {
                Shared.Errors.HandlerError.Message(ex, "Ocurrió un error al conectarse con el cliente de WS");

                // The inner message is trimmed and upper-cased before comparing, so " Credenciales
                // no válidas. " matches. Any other failure gets a null message.
                if(ex.InnerException != null && ex.InnerException.Message.ToUpper().Trim() == "CREDENCIALES NO VÁLIDAS.")
                {
                    throw new ConnectionWSError("CREDENCIALES NO VÁLIDAS.", 100);
                }

                throw new ConnectionWSError(null, 100);
            }
        }
    }
}
