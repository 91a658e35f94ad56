/*
 * Carries the same ten download settings as AutomaticDownloadParamsInfo but has no Id property; it
 * is internal, so only code in this assembly can create it.
 */
namespace SATProcessCore.EntityObjects.AutomaticDownloadParams
{
    internal class AutomaticDownloadParamsUpdate : IAutomaticDownloadParams
    {
        public int LimiteCfdi { get; set; }
        public int LimiteSolicitud { get; set; }
        public int TotalDivisiones { get; set; }
        public int LicenseProjectId { get; set; }
        public int ProjectId { get; set; }
        public int HorasDeVidaMetadatos { get; set; }
        public int TotalDeDivisionesMetadatos { get; set; }
        public int TotalDeVerificaciones { get; set; }
        public int ContadorDeVerificaciones { get; set; }
        public bool SplitByDay { get; set; }
    }
}
