namespace SATProcessCore.EntityObjects
{
    /// <summary>
    /// The project's general configuration (book ConfiguracionGeneral): download and invoice
    /// folders, SAT password, backup type, demo mode and what each import brings in.
    /// </summary>
    public class CLS_GeneralConfig_Info
    {
        public enum TipoRespaldo
        {
            Ninguno = 0,
            Local = 1,
            Centralizada = 2,
            Ambas = 3
        }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string EsDemo = "EsDemo";
            public const string DownloadZipPath = "DownloadZipPath";
            public const string ContrasenaSAT = "ContrasenaSAT";
            public const string FolderFacturasEmitidas = "FolderFacturasEmitidas";
            public const string FolderFacturasRecibidas = "FolderFacturasRecibidas";
            public const string TypeBackupZip = "TypeBackupZip";
            public const string TipoFecha = "TipoFecha";
            public const string AutoImmportClient = "AutoImmportClient";
            public const string AutoImmportTrabajador = "AutoImmportTrabajador";
            public const string AutoImmportSupplier = "AutoImmportSupplier";
            public const string AutoImmportProduct = "AutoImmportProduct";
            public const string AutoImportTrabajadorProduct = "AutoImportTrabajadorProduct";
            public const string AutoImportSupplierProduct = "AutoImportSupplierProduct";
        }

        public int Id { get; set; }
        public bool EsDemo { get; set; }
        public string DownloadZipPath { get; set; }
        public string ContrasenaSAT { get; set; }
        public string FolderFacturasEmitidas { get; set; }
        public string FolderFacturasRecibidas { get; set; }
        public TipoRespaldo TypeBackupZip { get; set; }
        /// <summary>
        /// Which invoice date the imports use (for example "Fecha de Timbrado").
        /// </summary>
        public string TipoFecha { get; set; }
        public bool AutoImmportClient { get; set; }
        public bool AutoImmportTrabajador { get; set; }
        public bool AutoImmportSupplier { get; set; }
        public bool AutoImmportProduct { get; set; }
        public bool AutoImportTrabajadorProduct { get; set; }
        public bool AutoImportSupplierProduct { get; set; }
    }
}
