namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A CFDI related to an operation (book gCFDIRelacionado): the operation and the related
    /// invoice's UUID.
    /// </summary>
    public class CLS_gCFDIRelacionadoInfo
    {
        /// <summary>
        /// Physical columns of the book; the data layer reads them through an instance.
        /// </summary>
        public class FieldNames
        {
            /// <summary>Id maps to column NUM_DOC.</summary>
            public string Id { get; } = "NUM_DOC";
            public string UUID { get; } = "UUID";
            public string OperacionId { get; } = "OperacionId";
        }

        public int Id { get; set; }

        public string UUID { get; set; }

        public int OperacionId { get; set; }
    }
}
