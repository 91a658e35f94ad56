/*
 * Logs one cancelled invoice: issuer and receiver RFCs and names, voucher type, Serie, Folio,
 * UUID, Total and the FechaEmision, FechaTimbrado and FechaCancelacion dates, plus Visto,
 * FechaVisto, VistoPor and a SchedulingDocumentId. FieldNames lists the string for each property,
 * mapping ID to NUM_DOC.
 */
using System;

namespace SATProcessCore.EntityObjects.SATProcess
{
    public class CLS_BitacoraCanceladosSAT_Info
    {
        public class FieldNames
        {
            public const string ID = "NUM_DOC";
            public const string RFCEmisor = "RFCEmisor";
            public const string RazonSocialEmisor = "RazonSocialEmisor";
            public const string RFCReceptor = "RFCReceptor";
            public const string RazonSocialReceptor = "RazonSocialReceptor";
            public const string TipoComprobante = "TipoComprobante";
            public const string Serie = "Serie";
            public const string Folio = "Folio";
            public const string UUID = "UUID";
            public const string Total = "Total";
            public const string FechaEmision = "FechaEmision";
            public const string FechaTimbrado = "FechaTimbrado";
            public const string FechaCancelacion = "FechaCancelacion";
            public const string Visto = "Visto";
            public const string FechaVisto = "FechaVisto";
            public const string VistoPor = "VistoPor";
            public const string SchedulingDocumentId = "SchedulingDocumentId";
        }
        public int ID { get; set; }
        public string RFCEmisor { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public string RazonSocialReceptor { get; set; }
        public string TipoComprobante { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public string UUID { get; set; }
        /// <summary>
        /// Total is a decimal here, whereas CLS_Incidents_Info keeps its Total as a double.
        /// </summary>
        public decimal Total { get; set; }
        public DateTime FechaEmision { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public DateTime FechaCancelacion { get; set; }
        public bool Visto { get; set; }
        /// <summary>
        /// Non-nullable, so a record not yet seen keeps DateTime.MinValue, with Visto false, until
        /// both are set.
        /// </summary>
        public DateTime FechaVisto { get; set; }
        public string VistoPor { get; set; }
        /// <summary>
        /// A plain int that is 0 when unset.
        /// </summary>
        public int SchedulingDocumentId { get; set; }
    }
}
