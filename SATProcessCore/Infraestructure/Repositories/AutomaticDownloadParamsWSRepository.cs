/*
 * Gets the automatic download parameters from the SATProcess web service and maps them to an
 * IAutomaticDownloadParamsInfo. The constructor logs in once through AuthWS and builds the
 * consumer, so credentials are read when the repository is created. Each findOne call asks the
 * consumer for a new client, calls findAutomaticDownloadParameters, copies the four fields and
 * then closes the client if it is still open.
 */
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.Infraestructure.WebServices.Consumer;
using SATProcessCore.SATProcessWS;
using SATProcessCore.Shared.Errors;
using System;
using System.ServiceModel;

namespace SATProcessCore.Infraestructure.Repositories
{
    public class AutomaticDownloadParamsWSRepository
    {
        private IAuthWS auth;
        private IConsumer<SATProcessServiceClient> consumerWS;
        /// <summary>
        /// Kept as a field so the finally block can reach the client that the try block created.
        /// </summary>
        private SATProcessServiceClient client;

        public AutomaticDownloadParamsWSRepository()
        {
            this.auth = new AuthWS();
            this.consumerWS = new ConsumerSATProcessWS(auth);
        }

        public IAutomaticDownloadParamsInfo findOne()
        {
            try
            {
                client = consumerWS.client();

                CLS_AutomaticDownloadParameters_Info automaticDownloadParameters_Info = client.findAutomaticDownloadParameters();

                // A null service response is returned as null rather than as an empty object, so
                // callers must check for it.
                if(automaticDownloadParameters_Info != null)
                {
                    return new AutomaticDownloadParamsInfo
                    {
                        Id = automaticDownloadParameters_Info.Id,
                        LimiteCfdi = automaticDownloadParameters_Info.LimiteCfdi,
                        LimiteSolicitud = automaticDownloadParameters_Info.LimiteSolicitud,
                        TotalDivisiones = automaticDownloadParameters_Info.TotalDivisiones
                    };
                }

                return null;
            }
            catch(Exception ex)
            {
                HandlerError.Message(ex, "AutomaticDownloadParamsRepository -> findOne");
                // After the error is logged, the original exception is rethrown unchanged with its
                // stack trace.
                throw;
            }
            finally
            {
                if (client != null && client.State == CommunicationState.Opened)
                {
                    client.Close();
                }
            }
        }
    }
}
