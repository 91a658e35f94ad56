/*
 * Holds the settings for automatic downloads as a flat set of integer limits, counters and project
 * ids, plus one SplitByDay flag, together with the field-name string for each of them. Every value
 * is a plain auto-property with no checks, so zero, negative or unset values pass through
 * unchanged.
 */
namespace SATProcessCore.EntityObjects.AutomaticDownloadParams
{
    public class AutomaticDownloadParamsInfo : IAutomaticDownloadParamsInfo
    {
        public class FieldName
        {
            /// <summary>
            /// Id is the one entry whose field name, NUM_DOC, differs from its property name; every
            /// other constant repeats its property name exactly.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string LimiteCfdi = "LimiteCfdi";
            public const string LimiteSolicitud = "LimiteSolicitud";
            public const string TotalDivisiones = "TotalDivisiones";
            public const string LicenseProjectId = "LicenseProjectId";
            public const string ProjectId = "ProjectId";
            public const string HorasDeVidaMetadatos = "HorasDeVidaMetadatos";
            public const string TotalDeDivisionesMetadatos = "TotalDeDivisionesMetadatos";
            public const string TotalDeVerificaciones = "TotalDeVerificaciones";
            public const string ContadorDeVerificaciones = "ContadorDeVerificaciones";
            public const string SplitByDay = "SplitByDay";
        }
        public int Id { get; set; }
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
