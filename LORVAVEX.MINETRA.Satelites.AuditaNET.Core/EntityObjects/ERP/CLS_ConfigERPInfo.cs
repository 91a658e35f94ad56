namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    /// <summary>
    /// The project's ERP payments configuration (book ConfiguracionERP): the folder the payment
    /// layouts are read from and the folders the read files are moved to, with or without errors.
    /// </summary>
    public class CLS_ConfigERPInfo
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string TxtPath = "TxtPath";
            public const string ExitososPath = "ExitososPath";
            public const string ErroresPath = "ErroresPath";
        }

        public int Id { get; set; }
        public string TxtPath { get; set; }
        public string ExitososPath { get; set; }
        public string ErroresPath { get; set; }
    }
}
