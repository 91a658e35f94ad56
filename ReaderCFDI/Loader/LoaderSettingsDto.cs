using System;
using ReaderCFDI.Import;

namespace ReaderCFDI.Loader
{
    /// <summary>
    /// How an import of CFDI files goes: whose invoices (company RFC, issued or received, dates),
    /// what to do with repeated and imported files, where failed files go, which catalogs the
    /// import also feeds, and which SAT request (if any) brought the files.
    /// </summary>
    public class LoaderSettingsDto
    {
        public TypesEnums.TypeImport ImportType { get; set; }
        /// <summary>
        /// An invoice already imported is written again instead of skipped.
        /// </summary>
        public bool Overwrite { get; set; }
        /// <summary>
        /// Imported files stay in their folder; otherwise they are deleted once imported.
        /// </summary>
        public bool KeepFiles { get; set; }
        public string IdSolicitud { get; set; }
        public int SolicitudId { get; set; }
        public bool Clients { get; set; }
        public bool Employees { get; set; }
        public bool Suppliers { get; set; }
        public bool Products { get; set; }
        public bool ProductEmployees { get; set; }
        public bool ProductSuppliers { get; set; }
        /// <summary>
        /// Which date places an invoice in a period: "Fecha de Timbrado" the stamp's, any other
        /// value the invoice's own.
        /// </summary>
        public string TipoFecha { get; set; }
        public string FolderErrorsDefault { get; set; }
        public string RFCCompany { get; set; }
        public string User { get; set; }
        /// <summary>
        /// Period of the invoices to import; DateTime.MinValue leaves that end open.
        /// </summary>
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        /// <summary>
        /// True for invoices the company issued (it is the issuer), false for those it received.
        /// </summary>
        public bool Emitidos { get; set; }
    }
}
