/*
 * Holds the username and password passed from AuthWS to each client.
 */
namespace SATProcessCore.Infraestructure.WebServices.Consumer
{
    public class CredentialWS : ICredentialWS
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
