namespace SATProcessCore.EntityObjects.AutomaticDownloadParams
{
    /// <summary>
    /// A project's download limits and split settings with their key, whether read from the
    /// central book or from the SAT Process web service.
    /// </summary>
    public interface IAutomaticDownloadParamsInfo : IAutomaticDownloadParams
    {
        int Id { get; set; }
    }
}
