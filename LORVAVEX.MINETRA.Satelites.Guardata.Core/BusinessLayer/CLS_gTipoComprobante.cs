/*
 * Describes the book of CFDI kinds and seeds it with five single-letter SAT codes. The constructor
 * takes the system connection string when one is configured, and FillDefaulDataBase hands each
 * (Nombre, Descripcion) pair to CLS_AdditionalComponentsDAL.AddIfMissing on that connection.
 */
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The catalog of the kinds of CFDI (book gTipoComprobante: Nombre, Descripcion), SAT's
    /// c_TipoDeComprobante, which the reports' helps filter on (AYUDA-gTipoComprobanteFiltradoIEP).
    /// </summary>
    public class CLS_gTipoComprobante
    {
        public const string BookName = "gTipoComprobante";

        public string ConnectionString { get; set; }

        public CLS_gTipoComprobante()
        {
            // When the configuration is absent or its string empty, ConnectionString stays null
            // unless a caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Nombre allows up to 10 characters, room for the one-letter codes seeded below.
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Tipos de comprobante", "Nombre:TEXTO:10", "Descripcion:TEXTO:100");
        }

        /// <summary>
        /// Adds the kinds the catalog lacks.
        /// </summary>
        public void FillDefaulDataBase()
        {
            CLS_AdditionalComponentsDAL DAL = new CLS_AdditionalComponentsDAL { ConnectionString = ConnectionString };
            // Index 0 feeds Nombre and index 1 feeds Descripcion, so {"N", "Nómina"} becomes
            // Nombre=N, Descripcion=Nómina.
            foreach (string[] Tipo in new[] { new[] { "I", "Ingreso" }, new[] { "E", "Egreso" }, new[] { "T", "Traslado" }, new[] { "N", "Nómina" }, new[] { "P", "Pago" } })
                DAL.AddIfMissing(BookName, new Dictionary<string, string> { { "Nombre", Tipo[0] }, { "Descripcion", Tipo[1] } });
        }
    }
}
