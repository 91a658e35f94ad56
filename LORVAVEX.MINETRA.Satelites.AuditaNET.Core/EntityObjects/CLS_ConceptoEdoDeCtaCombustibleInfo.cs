/*
 * Holds one concept line of a fuel account statement. Each instance carries identifiers (UUID,
 * Identificador, FolioOperacion, IdOperacion), a date, an RFC, station and fuel descriptors, and
 * the numeric Cantidad, ValorUnitario and Importe. The nested FieldNames constants give the
 * physical column name for each property, so data-access code can map columns to properties by
 * name.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    using System;
    #region Clase CLS_ConceptoEdoDeCtaCombustibleInfo
    public class CLS_ConceptoEdoDeCtaCombustibleInfo
    {
        #region Variables y Propiedades

        /// <summary>Diccionario de Datos del Objeto, donde los nombres de los campos fisicos de la tabla, es igual al nombre de la propiedad pública</summary>
        public class FieldNames
        {
            /// <summary>
            /// Id is the exception to the same-name rule in the summary above: it maps to the
            /// column NUM_DOC, not to a column named Id.
            /// </summary>
            public const string Id = "NUM_DOC" ;
            public const string UUID = "UUID" ;
            public const string Identificador = "Identificador" ;
            public const string Fecha = "Fecha" ;
            public const string RFC = "RFC" ;
            public const string ClaveEstacion = "ClaveEstacion" ;
            public const string TAR = "TAR" ;
            public const string Cantidad = "Cantidad" ;
            public const string TipoCombustible = "TipoCombustible" ;
            public const string NoIdentificacion = "NoIdentificacion" ;
            public const string Unidad = "Unidad" ;
            public const string NombreCombustible = "NombreCombustible" ;
            public const string FolioOperacion = "FolioOperacion" ;
            public const string ValorUnitario = "ValorUnitario" ;
            public const string Importe = "Importe" ;
            public const string IdOperacion = "IdOperacion" ;
        }

        public int Id { get; set; }

        public string UUID { get; set; }

        public string Identificador { get; set; }

        public DateTime Fecha { get; set; }

        public string RFC { get; set; }

        public string ClaveEstacion { get; set; }

        public string TAR { get; set; }

        /// <summary>
        /// Cantidad, ValorUnitario and Importe are double, so they carry binary floating-point
        /// rounding. No relation between them is enforced here.
        /// </summary>
        public double Cantidad { get; set; }

        public string TipoCombustible { get; set; }

        public string NoIdentificacion { get; set; }

        public string Unidad { get; set; }

        public string NombreCombustible { get; set; }

        public string FolioOperacion { get; set; }

        public double ValorUnitario { get; set; }

        public double Importe { get; set; }

        public int IdOperacion { get; set; }
        #endregion
    }
    #endregion
}
