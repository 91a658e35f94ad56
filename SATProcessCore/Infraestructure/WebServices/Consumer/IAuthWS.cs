namespace SATProcessCore.Infraestructure.WebServices.Consumer
{
    /// <summary>
    /// Hands out the credentials of a web service.
    /// </summary>
    public interface IAuthWS
    {
        ICredentialWS login();
    }
}
