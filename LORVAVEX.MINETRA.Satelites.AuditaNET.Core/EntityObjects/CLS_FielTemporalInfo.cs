/*
 * Carries one temporary FIEL record: certificate and key paths, the private-key password, RFC,
 * validity range and a notify flag. CLS_FIEL_BAL.GetFiel uses Id, RFC and ClavePrivada, and passes
 * FieldNames.RutaCertificado and RutaKey as attachment field names.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_FielTemporalInfo
    {
        public class FieldNames
        {
            public const String Id = "Num_Doc";
            public const String RutaCertificado = "RutaCertificado";
            public const String RutaKey = "RutaKey";
            public const String RFC = "RFC";
            public const String ClavePrivada = "ClavePrivada";
            public const String ValidoDe = "ValidoDe";
            public const String ValidoHasta = "ValidoHasta";
            public const String Notificar = "Notificar";
        }


        /// <summary>
        /// Record number (column Num_Doc), used as the document id when its files are fetched.
        /// </summary>
        public int Id { get; set; }
        public string RutaCertificado { get; set; }
        public string RutaKey { get; set; }
        public string ClavePrivada { get; set; }
        public string RFC { get; set; }
        public DateTime ValidoDe { get; set; }
        public DateTime ValidoHasta { get; set; }
        public Boolean Notificar { get; set; }
    }
}
