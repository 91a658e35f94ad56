/*
 * Describes one invoice incident tied to an analysis detail by AnalysisDetailID, with its UUID,
 * sender and receiver RFCs, dates, total, status, type, origin and raw Xml. FieldNames gives the
 * string for each stored value, with ID mapped to NUM_DOC; IsNullObject has no entry.
 */
using SATProcessCore.EntityObjects.Enums;
using System;

namespace SATProcessCore.EntityObjects.Historics
{
    public class CLS_Incidents_Info
    {
        public class FieldNames
        {
            public const string ID = "NUM_DOC";
            public const string AnalysisDetailID = "AnalysisDetailID";
            public const string IdentificationDate = "IdentificationDate";
            public const string UUID = "UUID";
            public const string RFCSender = "RFCSender";
            public const string RFCReceiver = "RFCReceiver";
            public const string BillingDate = "BillingDate";
            public const string CertificationDate = "CertificationDate";
            public const string CancellationDate = "CancellationDate";
            public const string Total = "Total";
            public const string InvoiceStatus = "InvoiceStatus";
            public const string InvoiceType = "InvoiceType";
            public const string InvoiceOrigin = "InvoiceOrigin";
            public const string Incorporated = "Incorporated";
            public const string Xml = "Xml";
            public const string ImportationMessage = "ImportationMessage";
        }
        public int ID { get; set; }
        public int AnalysisDetailID { get; set; }
        public DateTime IdentificationDate { get; set; }
        public string UUID { get; set; }
        public string RFCSender { get; set; }
        public string RFCReceiver { get; set; }
        public DateTime BillingDate { get; set; }
        public DateTime CertificationDate { get; set; }
        /// <summary>
        /// These dates are non-nullable, so an incident with no cancellation keeps
        /// DateTime.MinValue here unless something else is assigned.
        /// </summary>
        public DateTime CancellationDate { get; set; }
        public double Total { get; set; }
        public InvoiceStatus InvoiceStatus { get; set; }
        /// <summary>
        /// Uses the nested SolicitudSAT.InvoiceType, so the value is Emited (0) or Received (1), or
        /// one of their aliases.
        /// </summary>
        public Enums.SolicitudSAT.InvoiceType InvoiceType { get; set; }
        public string InvoiceOrigin { get; set; }
        public bool Incorporated { get; set; }
        public string Xml { get; set; }
        public string ImportationMessage { get; set; }
        public bool IsNullObject { get; set; }
    }
}
