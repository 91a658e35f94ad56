/*
 * Describes one CFDI row of the kind held in CLS_CuadresDiariosInfo.Details: its Fecha, issuer and
 * receiver RFCs, UUID, Ubicacion, type and status. FormField holds the display labels and
 * FieldNames the field names, with Id labelled ID and named NUM_DOC.
 */
using SATProcessCore.EntityObjects.Enums.Historics;
using System;

namespace SATProcessCore.EntityObjects.SATProcess
{
    public class CLS_CFDIsFaltantesInfo
    {
        public class FormField
        {
            public const string Id = "ID";
            public const string Fecha = "Fecha";
            public const string RFCEmisor = "RFC Emisor";
            public const string RFCReceptor = "RFC Receptor";
            public const string UUID = "UUID";
            /// <summary>
            /// The label for Ubicacion is Origen rather than its own name, unlike the other labels.
            /// </summary>
            public const string Ubicacion = "Origen";
            public const string TipoComprobante = "TipoComprobante";
            public const string Estatus = "Estatus";
        }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string Fecha = "Fecha";
            public const string RFCEmisor = "RFCEmisor";
            public const string RFCReceptor = "RFCReceptor";
            public const string UUID = "UUID";
            public const string Ubicacion = "Ubicacion";
            public const string TipoComprobante = "TipoComprobante";
            public const string Estatus = "Estatus";
        }

        public int Id { get; set; }
        public DateTime Fecha { get; set; }
        public string RFCEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public string UUID { get; set; }
        public int Ubicacion { get; set; }
        /// <summary>
        /// TipoComprobante and Estatus use the eInvoiceType and eVoucherStatus enums rather than
        /// raw ints.
        /// </summary>
        public eInvoiceType TipoComprobante { get; set; }
        public eVoucherStatus Estatus { get; set; }
    }
}
