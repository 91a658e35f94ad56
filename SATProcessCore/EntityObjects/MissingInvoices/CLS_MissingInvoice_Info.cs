namespace SATProcessCore.EntityObjects.MissingInvoices
{
    /// <summary>
    /// An invoice SAT's metadata lists that the invoice master (gMaestraSAT) does not hold.
    /// </summary>
    public class CLS_MissingInvoice_Info
    {
        public class FieldNames
        {
            public const string UUID = "UUID";
            public const string Status = "Estatus";
        }

        public string UUID { get; set; }
        /// <summary>
        /// The metadata status: true when the invoice is current (Estatus 1), false when cancelled.
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// Set by the download when the invoice's XML was obtained.
        /// </summary>
        public bool Downloaded { get; set; }
    }
}
