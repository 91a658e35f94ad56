namespace SATProcessCore.EntityObjects.AutomaticDownloadParams
{
    /// <summary>
    /// A project's download limits and split settings, whether read from the central book or
    /// from the SAT Process web service.
    /// </summary>
    public interface IAutomaticDownloadParamsInfo
    {
        int Id { get; set; }
        int LimiteCfdi { get; set; }
        int LimiteSolicitud { get; set; }
        int TotalDivisiones { get; set; }
        int LicenseProjectId { get; set; }
        int ProjectId { get; set; }
        int HorasDeVidaMetadatos { get; set; }
        int TotalDeDivisionesMetadatos { get; set; }
        int TotalDeVerificaciones { get; set; }
        int ContadorDeVerificaciones { get; set; }
        bool SplitByDay { get; set; }
    }
}
