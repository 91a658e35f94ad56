/*
 * Summarizes one day's check of Meta counts against CFDI counts for emitted and received invoices.
 * It holds the differences, a status, what the check was validated with and which invoice types
 * are missing, plus the per-invoice Details. FormField gives the display labels and FieldNames the
 * field names, with Id shown as ID and named NUM_DOC.
 */
using SATProcessCore.EntityObjects.Enums.Historics;
using System;
using System.Collections.Generic;

namespace SATProcessCore.EntityObjects.SATProcess
{
    public class CLS_CuadresDiariosInfo
    {
        public class FormField
        {
            public const string Id = "ID";
            public const string Fecha = "Fecha";
            public const string EmitidasMeta = "Número Emitidos Meta";
            public const string RecibidasMeta = "Número Recibidos Meta";
            public const string EmitidasCFDI = "Número Emitidos CFDI";
            public const string RecibidasCFDI = "Número Recibidos CFDI";
            public const string DiferenciaEmitidasMetaVsCFDI = "Diferencia Emitidos MetadatosVsCFDI";
            public const string DiferenciaRecibidasMetaVsCFDI = "Diferencia Recibidos MetadatosVsCFDI";
            public const string Estatus = "Estado";
            public const string ValidadoCon = "Validado Con";
            public const string TipoComprobantesFaltantes = "Tipo Comprobantes Faltantes";
        }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string Fecha = "Fecha";
            public const string EmitidasMeta = "EmitidasMeta";
            public const string RecibidasMeta = "RecibidasMeta";
            public const string EmitidasCFDI = "EmitidasCFDI";
            public const string RecibidasCFDI = "RecibidasCFDI";
            public const string DiferenciaEmitidasMetaVsCFDI = "DiferenciaEmitidasMetaVsCFDI";
            public const string DiferenciaRecibidasMetaVsCFDI = "DiferenciaRecibidasMetaVsCFDI";
            public const string Estatus = "Estatus";
            public const string ValidadoCon = "ValidadoCon";
            public const string TipoComprobantesFaltantes = "TipoComprobantesFaltantes";
        }

        public int Id { get; set; }
        public DateTime Fecha { get; set; }
        public int EmitidasMeta { get; set; }
        public int RecibidasMeta { get; set; }
        public int EmitidasCFDI { get; set; }
        public int RecibidasCFDI { get; set; }
        /// <summary>
        /// Both Difference values are stored as given; nothing here computes them from the Meta and
        /// CFDI counts, so they can disagree with the counts if only one side is updated.
        /// </summary>
        public int DiferenciaEmitidasMetaVsCFDI { get; set; }
        public int DiferenciaRecibidasMetaVsCFDI { get; set; }
        public int Estatus { get; set; }
        public eValidationType ValidadoCon { get; set; }
        public eMissingInvoiceType TipoComprobantesFaltantes { get; set; }
        /// <summary>
        /// Details has no FieldNames entry and is not initialized, so it stays null until a caller
        /// assigns a list.
        /// </summary>
        public List<CLS_CFDIsFaltantesInfo> Details { get; set; }
    }
}
