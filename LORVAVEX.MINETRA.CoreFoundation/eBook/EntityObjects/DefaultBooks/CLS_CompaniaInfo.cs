namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks
{
    /// <summary>
    /// The company of the project (default book Compania): its RFC and names.
    /// </summary>
    public class CLS_CompaniaInfo
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string Rfc = "Rfc";
            public const string RazonSocial = "RazonSocial";
            public const string NombreComercial = "NombreComercial";
        }

        public int Id { get; set; }
        public string Rfc { get; set; }
        public string RazonSocial { get; set; }
        public string NombreComercial { get; set; }
    }
}
