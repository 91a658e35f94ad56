namespace SATProcessCore.Infraestructure.WebServices.Consumer
{
    /// <summary>
    /// Builds a signed-in client of a web service.
    /// </summary>
    public interface IConsumer<TClient>
    {
        TClient client();
    }
}
