namespace SATProcessCore.Infraestructure.WebServices.Consumer
{
    /// <summary>
    /// The user name and password a web-service client signs in with.
    /// </summary>
    public interface ICredentialWS
    {
        string Username { get; set; }
        string Password { get; set; }
    }
}
