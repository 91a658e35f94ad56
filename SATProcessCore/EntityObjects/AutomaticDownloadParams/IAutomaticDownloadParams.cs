namespace SATProcessCore.EntityObjects.AutomaticDownloadParams
{
    /// <summary>
    /// A project's download limits and split settings without their key: the values written when
    /// they change.
    /// </summary>
    public interface IAutomaticDownloadParams
    {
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
