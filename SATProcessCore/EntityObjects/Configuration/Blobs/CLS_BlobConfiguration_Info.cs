using System;

namespace SATProcessCore.EntityObjects.Configuration.Blobs
{
    /// <summary>
    /// Configuración de la exportación de XML a la nube (BlobSettings.xml): el usuario con el que
    /// se sube, la ventana horaria de la exportación, los reintentos, cuántos registros se leen a
    /// la vez, el libro y campo de donde salen los XML y el método de subida.
    /// </summary>
    public class CLS_BlobConfiguration_Info
    {
        public string ConsoftUserInitials { get; set; }
        public DateTime StartTimeOfExport { get; set; }
        public DateTime EndTimeOfExport { get; set; }
        public int MaxRetries { get; set; }
        public int MaxHours { get; set; }
        public int NumberOfRows { get; set; }
        public string BookName { get; set; }
        public string FieldName { get; set; }
        public UploadMethods UploadMethod { get; set; }
        public string AzCopyPath { get; set; }
        public string FilesToUploadPath { get; set; }
    }
}
