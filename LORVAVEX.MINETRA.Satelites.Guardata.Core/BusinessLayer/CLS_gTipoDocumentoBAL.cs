using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The kinds of document the ERP's web service is asked for (book gTipoDocumentos:
    /// TypeDocument, Description); ALL stands for every kind and is not sent as such.
    /// </summary>
    public class CLS_gTipoDocumentoBAL
    {
        public const string BookName = "gTipoDocumentos";

        public string ConnectionString { get; set; }

        public CLS_gTipoDocumentoBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Tipos de documento del servicio web", "TypeDocument:TEXTO:20", "Description:TEXTO:255");
        }

        /// <summary>
        /// Adds the kinds the book lacks: ALL and the kinds of CFDI (I, E, T, N, P).
        /// </summary>
        public void InsertDefaultRegisters()
        {
            CLS_AdditionalComponentsDAL DAL = new CLS_AdditionalComponentsDAL { ConnectionString = ConnectionString };
            foreach (string[] Tipo in new[] { new[] { "ALL", "Todos" }, new[] { "I", "Ingreso" }, new[] { "E", "Egreso" }, new[] { "T", "Traslado" }, new[] { "N", "Nómina" }, new[] { "P", "Pago" } })
                DAL.AddIfMissing(BookName, new Dictionary<string, string> { { "TypeDocument", Tipo[0] }, { "Description", Tipo[1] } });
        }
    }
}
