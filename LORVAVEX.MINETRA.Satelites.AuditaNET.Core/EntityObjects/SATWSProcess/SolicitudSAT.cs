/*
 * Defines two shapes of a SAT download request. CLS_SolicitudInfo implements ISolicitud and
 * carries the request's dates, RFCs, SAT id and code, AuditaNET status, import options, progress
 * flags and "NA"-defaulted progress texts; its status lives in one int that EstatusAuditaNET reads
 * and writes as SolicitudSAT.Status, and InvoiceType follows from whether a receiver RFC is
 * present. CLS_SolicitudInfo02 repeats the core fields, keeps its own Estatus enum directly and
 * adds display fields. Each class nests a FieldNames class giving the database column behind each
 * stored property.
 */
using ConnectorSATCore.EntityObjects.Interfaces;
using SATProcessCore.EntityObjects.Enums;
using System;
using System.Diagnostics;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    /// <summary>
    /// Makes the debugger show IdSolicitud, CodEstatus and EstatusAuditaNET on one line instead of
    /// the type name.
    /// </summary>
    [DebuggerDisplay("Solicitud: {IdSolicitud} | CodeResult: {CodEstatus} | Status: {EstatusAuditaNET}")]
    public class CLS_SolicitudInfo : ICloneable, ISolicitud
    {
        #region Propiedades
        public int Id { get; set; }

        public DateTime FechaSolicitud { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        /// <summary>
        /// The three RFCs are plain strings with no format check here; only RFCReceptor feeds a
        /// derived value, through InvoiceType.
        /// </summary>
        public string RFCSolicitante { get; set; }
        public string RFCEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public string TipoSolicitud { get; set; }
        public string IdSolicitud { get; set; }
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
        public int NumVerificaciones { get; set; }
        /// <summary>
        /// Has no storage of its own: it casts Status both ways, so setting EstatusAuditaNET
        /// changes Status and the two always agree.
        /// </summary>
        public SolicitudSAT.Status EstatusAuditaNET
        {
            get
            {
                return (SolicitudSAT.Status)this.Status;
            }
            set
            {
                Status = (int)value;
            }
        }
        public string DescEstatusAuditaNET { get; set; }
        /// <summary>
        /// The single store for the AuditaNET status; FieldNames lists EstatusAuditaNET but no
        /// Status entry, and both names refer to this one int.
        /// </summary>
        public int Status { get; set; }
        public string DescripcionStatus { get; set; }
        public bool Overwrite { get; set; }
        public bool ImportClients { get; set; }
        public bool ImportSuppliers { get; set; }
        public bool ImportProducts { get; set; }
        public bool ImportEmployes { get; set; }
        public bool ImportSuplierProduct { get; set; }
        public bool ImportEmployesProduct { get; set; }
        public bool KeepFiles { get; set; }
        public int NumeroCFDIs { get; set; }
        public int PrioridadEnCola { get; set; }
        public bool VerReporte { get; set; }
        public int ProjectId { get; set; }
        public string IdSolicitudUsuario { get; set; }
        
        public string Padre { get; set; }
        public bool Procesando { get; set; }
        public bool ByWebScraping { get; set; }
        public bool SplitByMetadata { get; set; }
        public bool Sent { get; set; }
        public bool Verified { get; set; }
        public bool Downloaded { get; set; }
        public bool Imported { get; set; }
        public bool Processed { get; set; }
        public bool IsValid { get; set; }
        /// <summary>
        /// Received when RFCReceptor holds any non-blank text, otherwise Emited, with RFCEmisor
        /// ignored: a request with both RFCs set counts as Received, and one whose RFCReceptor is
        /// only spaces counts as Emited.
        /// </summary>
        public SolicitudSAT.InvoiceType InvoiceType
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(RFCReceptor))
                {
                    return SolicitudSAT.InvoiceType.Received;
                }
                else
                {
                    return SolicitudSAT.InvoiceType.Emited;
                }
            }
        }

        public int NivelDivision { get; set; }

        public GlobalEnums.DownloadMethod DownloadMethod { get; set; }
        public GlobalEnums.DownloadType DownloadType { get; set; }
        #endregion

        public String UUID { get; set; }
        /// <summary>
        /// These four progress texts start as "NA" rather than null, and each has a column in
        /// FieldNames.
        /// </summary>
        public string ImportationPercentage { get; set; } = "NA";
        public string InvoicesVsMetadataValidation { get; set; } = "NA";
        public string DownloadedInvoices { get; set; } = "NA";
        public string DownloadedMetadata { get; set; } = "NA";


        #region Nombres de los Campos
        // Nombres de los campos en la BBDD
        public class FieldNames
        {
            /// <summary>
            /// Id maps to NUM_DOC; every other constant here equals its property's name.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string FechaSolicitud = "FechaSolicitud";
            public const string FechaInicial = "FechaInicial";
            public const string FechaFinal = "FechaFinal";
            public const string RFCSolicitante = "RFCSolicitante";
            public const string RFCEmisor = "RFCEmisor";
            public const string RFCReceptor = "RFCReceptor";
            public const string TipoSolicitud = "TipoSolicitud";
            public const string IdSolicitud = "IdSolicitud";
            public const string CodEstatus = "CodEstatus";
            public const string Mensaje = "Mensaje";
            public const string EstatusAuditaNET = "EstatusAuditaNET";
            public const string NumVerificaciones = "NumVerificaciones";
            public const string ImportClients = "ImportClients";
            public const string ImportSuppliers = "ImportSuppliers";
            public const string ImportProducts = "ImportProducts";
            public const string ImportEmployes = "ImportEmployes";
            public const string ImportSuplierProduct = "ImportSuplierProduct";
            public const string ImportEmployesProduct = "ImportEmployesProduct";
            public const string Overwrite = "Overwrite";
            public const string KeepFiles = "KeepFiles";
            public const string NumeroCFDIs = "NumeroCFDIs";
            public const string PrioridadEnCola = "PrioridadEnCola";
            public const string VerReporte = "VerReporte";
            public const string IdSolicitudUsuario = "IdSolicitudUsuario";
            public const string Padre = "Padre";
            public const string NivelDivision = "NivelDivision";
            public const string ByWebScraping = "ByWebScraping";
            public const string SplitByMetadata = "SplitByMetadata";
            public const string DownloadMethod = "DownloadMethod";
            public const string DownloadType = "DownloadType";
            public const string ImportationPercentage = "ImportationPercentage";
            public const string InvoicesVsMetadataValidation = "InvoicesVsMetadataValidation";
            public const string DownloadedInvoices = "DownloadedInvoices";
            public const string DownloadedMetadata = "DownloadedMetadata";
        }
        #endregion
        /// <summary>
        /// MemberwiseClone copies fields directly without running property code, so Status, and
        /// with it EstatusAuditaNET, carries over unchanged; the result comes back typed as object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone() as CLS_SolicitudInfo;
        }
    }

    /// <summary>
    /// Unlike CLS_SolicitudInfo, it keeps EstatusAuditaNET directly as its own Estatus enum, has no
    /// Status int and no clone, and adds EstatusGeneral, TipoComprobanteSolicitud and ColorStatus,
    /// each with a column in its FieldNames.
    /// </summary>
    public class CLS_SolicitudInfo02
    {

        #region Propiedades
        public int Id { get; set; }
        public DateTime FechaSolicitud { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public string RFCSolicitante { get; set; }
        public string RFCEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public string TipoSolicitud { get; set; }
        public string IdSolicitud { get; set; }
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
        public int NumVerificaciones { get; set; }
        /// <summary>
        /// Defaults to Nueva (0) on a new instance until it is set.
        /// </summary>
        public CLS_SolicitudInfo02.Estatus EstatusAuditaNET { get; set; }
        public string DescEstatusAuditaNET { get; set; }
        public bool Overwrite { get; set; }
        public bool ImportClients { get; set; }
        public bool ImportSuppliers { get; set; }
        public bool ImportProducts { get; set; }
        public bool ImportEmployes { get; set; }
        public bool ImportSuplierProduct { get; set; }
        public bool ImportEmployesProduct { get; set; }
        public bool KeepFiles { get; set; }
        public int NumeroCFDIs { get; set; }
        public int PrioridadEnCola { get; set; }
        public bool VerReporte { get; set; }
        public int ProjectId { get; set; }
        public String EstatusGeneral { get; set; }
        public string TipoComprobanteSolicitud { get; set; }
        public String ColorStatus { get; set; }

        #endregion

        #region Nombres de los Campos
        // Nombres de los campos en la BBDD
        public class FieldNames
        {
            /// <summary>
            /// Id maps to NUM_DOC here as in CLS_SolicitudInfo; the other constants equal their
            /// property names, including the three display fields.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string FechaSolicitud = "FechaSolicitud";
            public const string FechaInicial = "FechaInicial";
            public const string FechaFinal = "FechaFinal";
            public const string RFCSolicitante = "RFCSolicitante";
            public const string RFCEmisor = "RFCEmisor";
            public const string RFCReceptor = "RFCReceptor";
            public const string TipoSolicitud = "TipoSolicitud";
            public const string IdSolicitud = "IdSolicitud";
            public const string CodEstatus = "CodEstatus";
            public const string Mensaje = "Mensaje";
            public const string EstatusAuditaNET = "EstatusAuditaNET";
            public const string NumVerificaciones = "NumVerificaciones";
            public const string ImportClients = "ImportClients";
            public const string ImportSuppliers = "ImportSuppliers";
            public const string ImportProducts = "ImportProducts";
            public const string ImportEmployes = "ImportEmployes";
            public const string ImportSuplierProduct = "ImportSuplierProduct";
            public const string ImportEmployesProduct = "ImportEmployesProduct";
            public const string Overwrite = "Overwrite";
            public const string KeepFiles = "KeepFiles";
            public const string NumeroCFDIs = "NumeroCFDIs";
            public const string PrioridadEnCola = "PrioridadEnCola";
            public const string VerReporte = "VerReporte";
            public const string EstatusGeneral = "EstatusGeneral";
            public const string TipoComprobanteSolicitud = "TipoComprobanteSolicitud";
            public const string ColorStatus = "ColorStatus";
        }
        #endregion
        /// <summary>
        /// Values run without gaps from Nueva 0 to NoRespondida 21, so a stored integer outside 0
        /// to 21 casts to an unnamed value rather than failing.
        /// </summary>
        public enum Estatus
        {
            Nueva = 0,
            Aceptada = 1,
            EnProceso = 2,
            Terminada = 3,
            Error = 4,
            Rechazada = 5,
            Vencida = 6,
            Descargando = 7,
            Extrayendo = 8,
            Importando = 9,
            EsperaDescarga = 10,
            Importada = 11,
            DescargaFallida = 12,
            ExtraccionFallida = 13,
            ImportacionFallida = 14,
            Recuperacion = 15,
            Recuperando = 16,
            EsperaRecuperacion = 17,
            RecuperacionFallida = 18,
            Recuperada = 19,
            Descargada = 20,
            NoRespondida = 21
        }
    }
}
