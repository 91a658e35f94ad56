/*
 * Holds one global audit row per project and month: Metadatos and CFDI counts and totals, their
 * Cancelados and Vigentes splits, percentages, the Cuadra flags and a Cerrado flag. There is a
 * FieldNames string for each property, with Id mapped to NUM_DOC.
 */
namespace SATProcessCore.EntityObjects.SATProcess
{
    public class CLS_CuadresGlobales_AUD_Info
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string ProjectId = "ProjectId";
            public const string Proyecto = "Proyecto";
            public const string Anio = "Anio";
            public const string NumeroMes = "NumeroMes";
            public const string Mes = "Mes";
            public const string Porcentaje = "Porcentaje";
            public const string MetaDatosCompletos = "MetaDatosCompletos";
            public const string PorcentajeMetadatos = "PorcentajeMetadatos";
            public const string Metadatos = "Metadatos";
            public const string TotalMetadatos = "TotalMetadatos";
            public const string CFDI = "CFDI";
            public const string TotalCFDI = "TotalCFDI";
            public const string MetadatosCancelados = "MetadatosCancelados";
            public const string CFDICancelados = "CFDICancelados";
            public const string MetadatosVigentes = "MetadatosVigentes";
            public const string CFDIVigentes = "CFDIVigentes";
            public const string CuadraCantidad = "CuadraCantidad";
            public const string CuadraTotal = "CuadraTotal";
            public const string CuadraCancelados = "CuadraCancelados";
            public const string CuadraVigentes = "CuadraVigentes";
            public const string Cerrado = "Cerrado";
        }
        public int Id { get; set; }
        public int ProjectId { get; set; }
        public string Proyecto { get; set; }
        /// <summary>
        /// Anio and NumeroMes are doubles, so whole year and month numbers are stored as
        /// floating-point values, and comparing them against ints needs a conversion.
        /// </summary>
        public double Anio { get; set; }
        public double NumeroMes { get; set; }
        public string Mes { get; set; }
        public double Porcentaje { get; set; }
        public bool MetaDatosCompletos { get; set; }
        public double PorcentajeMetadatos { get; set; }
        public int Metadatos { get; set; }
        /// <summary>
        /// Counts such as Metadatos and CFDI are ints, while TotalMetadatos and TotalCFDI are
        /// doubles, so the totals can carry fractions.
        /// </summary>
        public double TotalMetadatos { get; set; }
        public int CFDI { get; set; }
        public double TotalCFDI { get; set; }
        public int MetadatosCancelados { get; set; }
        public int CFDICancelados { get; set; }
        public int MetadatosVigentes { get; set; }
        public int CFDIVigentes { get; set; }
        /// <summary>
        /// The Cuadra flags are stored as given; nothing here sets them from the counts or totals,
        /// so keeping them consistent is up to whoever fills the row.
        /// </summary>
        public bool CuadraCantidad { get; set; }
        public bool CuadraTotal { get; set; }
        public bool CuadraCancelados { get; set; }
        public bool CuadraVigentes { get; set; }
        public bool Cerrado { get; set; }
    }
}
