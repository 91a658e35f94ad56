using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess
{
    /// <summary>
    /// A search and download of CFDIs in the SAT portal (a process): the dates and types searched,
    /// the filters, what the import adds to the catalogs, and how it ended. Id is the process row,
    /// 0 until it is saved.
    /// </summary>
    public class CLS_SATProcess_Info
    {
        public int Id { get; set; }
        public DateTime InitialDate { get; set; }
        public DateTime FinalDate { get; set; }
        public bool SaveInvoice { get; set; }
        public bool SaveReceived { get; set; }
        /// <summary>
        /// The complement searched for; empty for all.
        /// </summary>
        public string Complement { get; set; }
        /// <summary>
        /// The CFDI status searched for (the portal's value); empty for all.
        /// </summary>
        public string CFDIStatus { get; set; }
        public string CancellationStatus { get; set; }
        public bool Overwrite { get; set; }
        /// <summary>
        /// Keep the downloaded files after they are imported.
        /// </summary>
        public bool KeepFiles { get; set; }
        public DateTime StartOn { get; set; }
        public DateTime EndOn { get; set; }
        /// <summary>
        /// Initials of the user who started it.
        /// </summary>
        public string ProcessUser { get; set; }
        /// <summary>
        /// How the search ended: empty when it finished, else the error or the stop.
        /// </summary>
        public string Comments { get; set; }
        public bool ImportClients { get; set; }
        public bool ImportSuppliers { get; set; }
        public bool ImportEmployes { get; set; }
        public bool ImportProducts { get; set; }
        public bool ImportSuplierProduct { get; set; }
        public bool ImportEmployesProduct { get; set; }
        /// <summary>
        /// Which screen can retry the import of the issued CFDIs (1 xANC210015, 2 xANC210016); 0
        /// when there is nothing to retry.
        /// </summary>
        public int RetryImport { get; set; }
        public int RetryImportReceived { get; set; }
    }
}
