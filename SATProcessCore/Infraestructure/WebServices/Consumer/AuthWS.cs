/*
 * Reads the web service username and password from SATProcessWSCredentials and returns them as a
 * CredentialWS for the client consumer.
 */
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization;
using SATProcessCore.Exceptions.Errors;
using System;

namespace SATProcessCore.Infraestructure.WebServices.Consumer
{
    public class AuthWS : IAuthWS
    {
        public ICredentialWS login()
        {
            try
            {
                SATProcessWSCredentials credentialSATProcessWS = new SATProcessWSCredentials();

                return new CredentialWS
                {
                    Username = credentialSATProcessWS.Username,
                    Password = credentialSATProcessWS.Password
                };
            }
            catch (Exception ex)
            {
                Shared.Errors.HandlerError.Message(ex, "Ocurrió un error con las credenciales de autenticacion en WS");
                // Any failure while reading credentials is logged and then replaced by AuthWSError
                // with code 100, so callers only ever see that type.
                throw new AuthWSError(null, 100);
            }
        }
    }
}
